namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The peak a marker searches for on a spectrum.
    /// </summary>
    public enum PeakSearch
    {
        /// <summary>
        /// No search
        /// </summary>
        None,

        /// <summary>
        /// The highest peak
        /// </summary>
        HighestPeak,

        /// <summary>
        /// The highest peak below the marker's level
        /// </summary>
        NextHighestPeak,

        /// <summary>
        /// The nearest peak left of the marker
        /// </summary>
        NextPeakLeft,

        /// <summary>
        /// The nearest peak right of the marker
        /// </summary>
        NextPeakRight
    }
}
