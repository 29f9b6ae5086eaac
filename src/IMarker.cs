using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents an instance of a marker.
    /// </summary>
    public interface IMarker : IConfigurationExchange
    {
        /// <summary>
        /// Mode attribute.
        /// </summary>
        IEnumAttribute<MarkerMode> Mode { get; }

        /// <summary>
        /// Source attribute.
        /// </summary>
        IEnumAttribute<string> Source { get; }

        /// <summary>
        /// Frequency attribute.
        /// </summary>
        IDoubleAttribute Frequency { get; }

        /// <summary>
        /// Level attribute.
        /// </summary>
        IDoubleAttribute Level { get; }

        /// <summary>
        /// PlotColorOfSource attribute.
        /// </summary>
        IStringAttribute PlotColorOfSource { get; }

        /// <summary>
        /// IsVisible attribute.
        /// </summary>
        IBooleanAttribute IsVisible { get; }

        /// <summary>
        /// Index proved the marker. (Zero based)
        /// </summary>
        uint Index { get; }

        /// <summary>
        /// Label of this marker.
        /// </summary>
        string Label { get; }

        /// <summary>
        ///  A generated marker name string that is based on the marker index.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The FFT Channel that is being used as the source of this marker.
        /// </summary>
        FFTChannel SourceChannel { get; }

        /// <summary>
        /// Whether this marker is enabled or not.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Observer for this marker.
        /// </summary>
        IMarkerObserver MarkerObserver { get; set; }

        /// <summary>
        /// This method configures marker settings to its default value.
        /// </summary>
        void ConfigureDefaults();

        /// <summary>
        /// This method un-sets frequency when a marker is disabled.
        /// </summary>
        void UnsetFrequencyIfDisabled();

        /// <summary>
        /// This method updates marker source when applicable.
        /// </summary>
        void UpdateSource();

        /// <summary>
        /// If marker mode is normal then this method updates Y and Frequency. Only the source channel has this information.
        /// </summary>
        /// <param name="threshold">Threshold value of the source channel.</param>
        /// <param name="excursion">Excursion value of the source channel </param>
        void UpdateFromSourceChannel(double threshold, double excursion);

        /// <summary>
        /// This method updates marker new Y (level) and Frequency if the source (Channel) for that marker is changed.
        /// </summary>
        void UpdateFromWaveform();

        /// <summary>
        /// This method updates the marker frequency intervals.
        /// </summary>
        /// <param name="frequencyPerDivision">Attribute value if FrequencyUnits is Hertz.</param>
        void UpdateFrequencyInterval(double frequencyPerDivision);

        /// <summary>
        /// This method updates marker units after some time.
        /// </summary>
        void UpdateUnits();

        /// <summary>
        /// This method collects a list of attributes that are related to this instance.
        /// </summary>
        /// <returns>List of attributes.</returns>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Refreshes possible values of marker source property.
        /// </summary>
        void RefreshPossibleSourceValues();

        /// <summary>
        /// Performs the peak-search.
        /// </summary>
        /// <param name="peakSearchAction">PeakSearchAction.</param>
        /// <param name="threshold">Threshold.</param>
        /// <param name="excursion"> PeakExcursion.</param>
        void SearchForPeak(PeakSearch peakSearchAction, double threshold, double excursion);

        /// <summary>
        /// Sets the marker mode to normal and moves to the maximum level.
        /// </summary>
        void Enable();
    }
}
