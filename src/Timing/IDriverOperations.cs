namespace NationalInstruments.InstrumentFramework.Timing
{
    /// <summary>
    /// Encapsulates the sample timing types supported by a device.
    /// </summary>
    public interface IDriverOperations
    {
        /// <summary>
        /// Gets a value indicating whether an acquisition has finished.
        /// </summary>
        bool IsAcquisitionFinished { get; }

        /// <summary>
        /// Creates timing capabilities of the specified timing type.
        /// </summary>
        /// <param name="timingType">The timing type.</param>
        ITimingCapabilities CreateTimingCapabilities(TimingType timingType);

        /// <summary>
        /// Creates timing operations of the specified timing type.
        /// </summary>
        /// <param name="timingType">The timing type.</param>
        /// <param name="pollInterval">The interval to poll for readiness.</param>
        ITimingOperations CreateTimingOperations(TimingType timingType, double pollInterval);
    }
}
