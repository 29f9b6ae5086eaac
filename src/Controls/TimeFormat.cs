namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// How a time axis labels its values.
    /// </summary>
    public enum TimeFormat
    {
        /// <summary>
        /// As times of day.
        /// </summary>
        Absolute,

        /// <summary>
        /// As time since the start.
        /// </summary>
        Relative
    }
}
