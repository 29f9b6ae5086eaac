using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Markers.Internal;

namespace NationalInstruments.InstrumentFramework.Markers
{
    /// <summary>
    /// The possible modes a marker can be in.
    /// Modes are used by the driver for modeling the discrete states a marker can be configured in.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// Normal and Delta markers operate by reading waveforms off of the instrument and perform the computations of
        /// absolute frequency, relative relevel, and so on. In Off mode, this processing is not required and skipped.
        /// This is important for increasing the update rate of fetching and plotting data if the user is only
        /// interested scalar results, like rms, peak-to-peak, average, min, max, power, and so on.
        /// </summary>
        Off,

        /// <summary>
        /// A marker in Normal mode computes a measurement with respect to an absolute frequency.
        /// For example a marker at 440 Hz would compute the power of a sampled waveform at 440 Hz.
        /// </summary>
        Normal,

        /// <summary>
        /// Markers in Delta mode, typically refer to a reference marker, whereby they provide a measurement relative
        /// to the reference.
        /// </summary>
        Delta
    }

    /// <summary>
    /// Represents Spectrum Analyzer style markers.
    /// Spectrum analyzers typically allow the user to place markers that display the frequency and
    /// power of a particular signal component.
    ///
    /// The common model for a marker includes a measurement type (that is, normal versus deltas), a frequency,
    /// level and index. For normal markers, the frequency x-coordinate represents a measurement with respect to
    /// an absolute frequency. Markers in delta mode refer to a reference marker, whereby the driver
    /// makes a measurement relative to a reference.
    /// </summary>
    public interface IMarker : IConfigurationExchange, IZIndexProvider
    {
        /// <summary>
        /// Represents the measurement type that is configured on the instrument's marker.
        /// </summary>
        IEnumAttribute<Mode> Mode { get; }

        /// <summary>
        /// Represents a source (plot) to which any markers on the instrument belong.
        /// </summary>
        IEnumAttribute<string> Source { get; }

        /// <summary>
        /// Represents the x - coordinate of a marker.
        /// </summary>
        IDoubleAttribute Frequency { get; }
 
        /// <summary>
        /// Represents the y - coordinate of a marker.
        /// </summary>
        IDoubleAttribute Level { get; }

        /// <summary>
        /// Defines the color of the plot the marker's source is drawn with.
        /// </summary>
        IStringAttribute PlotColorOfSource { get; }

        /// <summary>
        /// Represents the marker's visibity on the plot. Typically the marker's model values must be updated to
        /// determine if they're in view or not. If a marker's x - position falls outside of the visible areas for 
        /// the displayed plot, then the value may be false.
        /// </summary>
        IBooleanAttribute IsVisible { get; }

        /// <summary>
        /// Represents the index of a marker marked on a plot.
        /// </summary>
        uint Index { get; }
        
        /// <summary>
        /// Defines the string representation of the visual label for each marker.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Defines the string representation of the visual name for each marker.
        /// </summary>
        string Name { get; }
        
        /// <summary>
        /// Indicates whether the marker is enabled.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Applies the marker's default configuration; the collection's UpdateConfiguration takes a
        /// configureDefaults flag that asks for these defaults.
        /// </summary>
        void ConfigureDefaults();
        /// <summary>
        /// Leaves the frequency unset when the marker is not enabled, so a disabled marker carries
        /// no stale x-coordinate.
        /// </summary>
        void UnsetFrequencyIfDisabled();
        /// <summary>
        /// Re-resolves which source (plot) the marker reads from; see RefreshPossibleSourceValues
        /// for the list of choices.
        /// </summary>
        void UpdateSource();
        /// <summary>
        /// Takes the same threshold and excursion values as SearchForPeak, which the collection
        /// exposes as PeakThreshold and PeakExcursion.
        /// </summary>
        void UpdateFromSourceChannel(double threshold, double excursion);
        /// <summary>
        /// Updates the marker from the most recently read waveform. A marker in Off mode has no
        /// waveform processing to do.
        /// </summary>
        void UpdateFromWaveform();
        /// <summary>
        /// The frequency axis scaling at the time of the call, as passed to the collection's
        /// UpdateConfiguration and UpdateImmediateAttributes.
        /// </summary>
        void UpdateFrequencyInterval(double frequencyPerDivision);
        /// <summary>
        /// Updates the units of the marker's values.
        /// </summary>
        void UpdateUnits();
        /// <summary>
        /// Returns the attributes of this marker that have to be kept in sync with the driver; the
        /// collection has a method of the same name.
        /// </summary>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Updates the available source values of the marker.
        /// </summary>
        void RefreshPossibleSourceValues();

        /// <summary>
        /// Moves the marker by the given peak search action. Threshold and excursion decide what
        /// counts as a peak; when nothing qualifies, the collection reports it through
        /// NoPeakFoundFlag.
        /// </summary>
        void SearchForPeak(PeakSearch peakSearchAction, double threshold, double excursion);

        /// <summary>
        /// Sets the marker to enabled, as reported by Enabled.
        /// </summary>
        void Enable();
    }
}
