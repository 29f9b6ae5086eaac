namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Display modes for single channel waveform graphs.
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// Lines between data
        /// </summary>
        Lines,

        /// <summary>
        /// Points without lines
        /// </summary>
        Points
    }
}
