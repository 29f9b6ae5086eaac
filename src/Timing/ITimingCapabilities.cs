namespace NationalInstruments.InstrumentFramework.Timing
{
    /// <summary>
    /// Encapsulates a sample timing type and the acquisition timing configuration it supports.
    /// </summary>
    public interface ITimingCapabilities
    {
        /// <summary>
        /// Gets the sample timing type.
        /// </summary>
        TimingType TimingType { get; }

        /// <summary>
        /// The total number of samples to read during a finite acquisition.
        /// </summary>
        long SampleCount { get; }

        /// <summary>
        /// Gets the sample clock rate in hertz.
        /// </summary>
        double SampleRate { get; }

        /// <summary>
        /// Gets the minimum sample rate in Hz supported by the device.
        /// </summary>
        double MinimumSampleRate { get; }

        /// <summary>
        /// Gets the maximum sample rate in Hz supported by the device.
        /// </summary>
        double MaximumSampleRate { get; }
    }
}
