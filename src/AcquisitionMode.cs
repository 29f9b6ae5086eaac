namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines a list of supported <see cref="IAttributes.AcquisitionModeAttribute"/>.
    /// </summary>
    public enum AcquisitionMode
    {
        /// <summary>
        /// Sample
        /// </summary>
        Sample,
        /// <summary>
        /// Peak Detect
        /// </summary>
        PeakDetect,
        /// <summary>
        /// Average
        /// </summary>
        Average
    }
}
