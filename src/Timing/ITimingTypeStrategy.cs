using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Timing
{
    /// <summary>
    /// Encapsulates the timing configuration a driver uses for an acquisition.
    /// </summary>
    public interface ITimingTypeStrategy
    {
        /// <summary>
        /// Gets the sample rate in hertz.
        /// </summary>
        double SampleRate { get; }

        /// <summary>
        /// Configures the driver operations sample timing.
        /// </summary>
        /// <param name="driverOperations">The driver operations.</param>
        /// <param name="timingConstraints">The timing constraints.</param>
        void Configure(IDriverOperations driverOperations, IEnumerable<IAutoManageTimingConstraints> timingConstraints);

        /// <summary>
        /// Updates the timing configuration.
        /// </summary>
        /// <param name="sampleRate">The sample rate.</param>
        /// <param name="sampleCount">The sample count.</param>
        void UpdateConfiguration(double sampleRate, long sampleCount);
    }
}
