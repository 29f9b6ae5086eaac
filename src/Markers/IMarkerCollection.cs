using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Markers
{
    /// <summary>
    /// Manages the marker interfaces that are active on an instrument.
    /// </summary>
    public interface IMarkerCollection : IConfigurationExchange
    {
        /// <summary>
        /// Gets an enumeration of markers configured on an instrument.
        /// </summary>
        IEnumerable<IMarker> Markers { get; }

        /// <summary>
        /// Specifies if markers are enabled or disabled on the instrument.
        /// </summary>
        IBooleanAttribute MarkersEnabled { get; }

        /// <summary>
        /// Represents a peak search threshold selector.
        /// </summary>
        IBooleanAttribute PeakThresholdEnabled { get; }

        /// <summary>
        /// Represents a peak search threshold. A peak search threshold is a value that determines
        /// what is considered a peak. For example, a peak search threshold value of 2 dBm means that
        /// only peaks above 2 dBm are considered a peak.
        /// </summary>
        IDoubleAttribute PeakThreshold { get; }

        /// <summary>
        /// Represents a peak search excursion selector.
        /// </summary>
        IBooleanAttribute PeakExcursionEnabled { get; }

        /// <summary>
        /// Represents a peak search excursion. A peak search excursion determines what is considered a peak.
        /// </summary>
        IDoubleAttribute PeakExcursion { get; }

        /// <summary>
        /// Specifies a peak search type.
        /// </summary>
        IEnumAttribute<PeakSearch> PeakSearchAction { get; }

        /// <summary>
        /// Indicates the zero-based value of the index of the current active marker.
        /// </summary>
        IIntegerAttribute ActiveMarkerIndex { get; }

        /// <summary>
        /// Gets the actual instance of the active marker.
        /// </summary>
        IMarker ActiveMarker { get; }

        /// <summary>
        /// Indicates whether a peak search found no matching peak.
        /// </summary>
        IBooleanAttribute NoPeakFoundFlag { get; }

        /// <summary>
        /// Updates the marker collection configuration.
        /// </summary>
        /// <param name="configureDefaults">
        /// This flag is used to indicate apply the default settings on markers.
        /// </param>
        /// <param name="frequencyPerDivision">
        /// Provides the driver access to the frequency axis scaling at the time of this call.
        /// </param>
        /// <param name="changedDriverAttributes">
        /// Provides the driver access to driver attributes that have changed at the time of this
        /// call.
        /// </param>
        void UpdateConfiguration(bool configureDefaults, double frequencyPerDivision, IEnumerable<IAttribute> changedDriverAttributes);

        /// <summary>
        /// Queries the instrument for its configuration.
        /// </summary>
        /// <param name="attributeSetter">The batched attribute setter to use for changing attributes.</param>
        /// <param name="rmsRange">The RMS range of the instrument.</param>
        /// <param name="resistance">The impedance setting of the instrument.</param>
        /// <param name="rbw">The RBW setting of the instrument.</param>
        void QueryConfiguration(BatchedAttributeSetter attributeSetter, double rmsRange, double resistance, double rbw);

        /// <summary>
        /// Call when updating immediate attributes, to allow the marker plugin to update the model.
        /// Only used when the view model takes care of sending fully resolved attribute values.
        /// </summary>
        /// <param name="frequencyPerDivision">
        /// Provides the driver access to the frequency axis scaling at the time of this call.
        /// </param>
        /// <param name="changedDriverAttributes">
        /// Provides the driver access to driver attributes that have changed at the time of this
        /// call.
        /// </param>
        void UpdateImmediateAttributes(double frequencyPerDivision, IEnumerable<IAttribute> changedDriverAttributes);
        /// <summary>
        /// Updates all markers from the most recently read waveform; each IMarker has a method of
        /// the same name.
        /// </summary>
        void UpdateFromWaveform();
        /// <summary>
        /// Gathers the attributes to synchronize across the whole collection, in addition to those
        /// of the individual markers.
        /// </summary>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();
        /// <summary>
        /// Builds the delegate that creates the view model attribute list for the peak search
        /// settings of the given instrument. Those settings are PeakThresholdEnabled,
        /// PeakThreshold, PeakExcursionEnabled, PeakExcursion and PeakSearchAction.
        /// </summary>
        ViewModelAttributeListCreatorDelegate CreateDelegateForPeakSearchSettings(IInstrument instrument);

        /// <summary>
        /// Called if the instrument adds a channel at front panel
        /// </summary>
        /// <param name="channelsAdded">List of added channels</param>
        void OnChannelsAdded(IEnumerable<IChannel> channelsAdded);

        /// <summary>
        /// Called if the instrument goes to online mode and remove non-existent channels
        /// </summary>
        /// <param name="channelsRemoved">List of removed channels</param>
        void OnChannelsRemoved(IEnumerable<IChannel> channelsRemoved);
    }
}
