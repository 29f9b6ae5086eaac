using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Store and manage functionality for collection of markers.
    /// </summary>
    public interface IMarkerCollection : IConfigurationExchange
    {
        /// <summary>
        /// Marker Enabled attribute.
        /// </summary>
        IBooleanAttribute MarkersEnabled { get; }

        /// <summary>
        /// PeakThreshold-enabled attribute.
        /// </summary>
        IBooleanAttribute PeakThresholdEnabled { get; }

        /// <summary>
        /// PeakThreshold attribute.
        /// </summary>
        IDoubleAttribute PeakThreshold { get; }

        /// <summary>
        /// PeakExcursionEnabled attribute.
        /// </summary>
        IBooleanAttribute PeakExcursionEnabled { get; }

        /// <summary>
        /// PeakExcursion attribute.
        /// </summary>
        IDoubleAttribute PeakExcursion { get; }

        /// <summary>
        /// PeakSearchAction attribute.
        /// </summary>
        IEnumAttribute<PeakSearch> PeakSearchAction { get; }

        /// <summary>
        /// ActiveMarkerIndex attribute.
        /// </summary>
        IIntegerAttribute ActiveMarkerIndex { get; }

        /// <summary>
        /// ActiveMarker instance.
        /// </summary>
        IMarker ActiveMarker { get; }

        /// <summary>
        /// List of markers.
        /// </summary>
        IEnumerable<IMarker> Markers { get; }

        /// <summary>
        /// This flag is set when a marker search has failed to find a peak.
        /// </summary>
        IBooleanAttribute NoPeakFoundFlag { get; }

        /// <summary>
        /// This method updates marker configuration based on stimulus settings.
        /// This method is called when:
        /// 1) Ext_UpdateConfigurationForProperties
        /// 2) ViewModel.Controller.Ext_OnAfterValueSetting -> this.ViewModel.ConfigureImmediateAttributes -> MarkerCollection.UpdateImmediateAttributes
        /// </summary>
        /// <param name="configureDefaults">True to configure marker defaults</param>
        /// <param name="frequencyPerDivision">Attribute value if FrequencyUnits is Hertz.</param>
        /// <param name="changedDriverAttributes">All the driver attributes that are changed.</param>
        void UpdateConfiguration(bool configureDefaults, double frequencyPerDivision, IEnumerable<IAttribute> changedDriverAttributes);

        /// <summary>
        /// Queries Marker configuration.
        /// </summary>
        /// <param name="attributeSetter">The attribute setter delegate.</param>
        /// <param name="rmsRange">The real time RF RMS range (dBm).</param>
        /// <param name="resistance">The Resistance (ohms).</param>
        /// <param name="rbw">The RBW of an averaging measurement.</param>
        void QueryConfiguration(BatchedAttributeSetter attributeSetter, double rmsRange, double resistance, double rbw);

        /// <summary>
        /// This method updates marker configuration based on stimulus settings of certain properties whose
        /// changes shouldn't cause a reset, e.g., Threshold.
        /// </summary>
        /// <param name="frequencyPerDivision">Attribute value if FrequencyUnits is Hertz.</param>
        /// <param name="changedDriverAttributes">All the driver attributes that are changed.</param>
        void UpdateImmediateAttributes(double frequencyPerDivision, IEnumerable<IAttribute> changedDriverAttributes);

        /// <summary>
        /// This method updates marker new Y (level) and Frequency if the source (Channel) for that marker is changed.
        /// </summary>
        void UpdateFromWaveform();

        /// <summary>
        /// This method collects a list of Attributes that are related to this instance.
        /// </summary>
        /// <returns>List of Attributes</returns>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Creates a delegate that will be used to create list of view models.
        /// </summary>
        /// <param name="instrument">The parent instrument.</param>
        /// <returns>A delegate that can be assigned to ViewModelAttribute.CreateViewModelAttributesList</returns>
        ViewModelAttributeListCreatorDelegate CreateDelegateForPeakSearchSettings(IInstrument instrument);

        /// <summary>
        /// Called by the view model when channels are added.
        /// </summary>
        void OnChannelsAdded(IEnumerable<IChannel> channelsAdded);

        /// <summary>
        /// Called by the view model when channels are removed.
        /// </summary>
        void OnChannelsRemoved(IEnumerable<IChannel> channelsRemoved);
    }
}
