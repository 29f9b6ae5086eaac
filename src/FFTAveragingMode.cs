namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines a list of supported <see cref="IAttributes.FFTChannelFFTAveragingModeAttribute"/>.
    /// </summary>
    public enum FFTAveragingMode
    {
        /// <summary>
        /// Disabled
        /// </summary>
        Disabled,

        /// <summary>
        /// RMS (Root mean squared)
        /// </summary>
        RMS,

        /// <summary>
        /// Maximum
        /// </summary>
        Max
    }
}
