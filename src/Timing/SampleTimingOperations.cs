namespace NationalInstruments.InstrumentFramework.Timing
{
    /// <summary>
    /// Specifies an acquisition overall.
    /// Specifically, it determines the data that will be read and the sampling rate.
    /// </summary>
    public enum TimingMode
    {
        /// <summary>
        /// Continuous timing mode. Free running acquisition where sample clock rate defines nominal throughput.
        /// </summary>
        Continuous,
        /// <summary>
        /// Finite timing mode. The driver samples a finite set of data with a specified sample clock rate.
        /// </summary>
        Finite
    }

    /// <summary>
    /// Specifies the type of timing used by a driver to configure acquisition parameters on an instrument.
    /// </summary>
    public enum TimingType
    {
        /// <summary>
        /// Software timed.
        /// </summary>
        Software,

        /// <summary>
        /// Sample clock timed.
        /// </summary>
        SampleClock,

        /// <summary>
        /// Implicit timed.
        /// </summary>
        Implicit
    }

    /// <summary>
    /// Encapsulates a device's acquisition capabilities and operations.
    /// </summary>
    public interface ITimingOperations
    {
        /// <summary>
        /// Configures the device for acquisition.
        /// </summary>
        /// <param name="timingMode">Specifies the type of data generation.</param>
        /// <param name="sampleRate">The sample clock rate in hertz.</param>
        /// <param name="sampleCount">The number of samples to read during a finite acquisition.</param>
        void Configure(TimingMode timingMode, double sampleRate, long sampleCount);


        /// <summary>
        /// Queries the device for its acquisition configuration.
        /// </summary>
        /// <param name="timingType">The timing type.</param>
        /// <param name="sampleRate">The sample clock rate in hertz.</param>
        /// <param name="sampleCount">The number of samples to read during a finite acquisition.</param>
        void Query(out TimingType timingType, out double sampleRate, out long sampleCount);
    }
}
