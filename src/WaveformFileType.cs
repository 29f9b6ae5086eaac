namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The kinds of file a waveform can be loaded from.
    /// </summary>
    public enum WaveformFileType
    {
        /// <summary>
        /// Not a waveform file.
        /// </summary>
        None = 0,

        /// <summary>
        /// A comma-separated values file, as data capture writes.
        /// </summary>
        Csv,

        /// <summary>
        /// A TDMS file, as data capture writes.
        /// </summary>
        Tdms
    }
}
