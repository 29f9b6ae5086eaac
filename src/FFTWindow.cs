namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Window for the Fast Fourier Transform
    /// </summary>
    public enum FFTWindow
    {
        /// <summary>
        /// Rectangular window
        /// </summary>
        Rectangular,

        /// <summary>
        /// Hanning window
        /// </summary>
        Hanning,

        /// <summary>
        /// Hamming window
        /// </summary>
        Hamming,

        /// <summary>
        /// BlackmanHarris window
        /// </summary>
        BlackmanHarris,

        /// <summary>
        /// Exact Blackman window
        /// </summary>
        ExactBlackman,

        /// <summary>
        /// Blackman window
        /// </summary>
        Blackman,

        /// <summary>
        /// Flat top window
        /// </summary>
        FlatTop,

        /// <summary>
        /// Four term BHarris window
        /// </summary>
        FourTermBHarris,

        /// <summary>
        /// Seven term BHarris window
        /// </summary>
        SevenTermBHarris,

        /// <summary>
        /// Low sidelobe window
        /// </summary>
        LowSidelobe
    }
}
