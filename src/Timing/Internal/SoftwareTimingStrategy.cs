/*
 * Software timing has no sample clock: Configure does nothing and the rate reads as zero, while
 * reported results only record the rate and force continuous mode.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Timing.Internal
{
    internal sealed class SoftwareTimingStrategy : ITimingTypeStrategy
    {
        private readonly TimingConfiguration _configuration;

        public SoftwareTimingStrategy(TimingConfiguration configuration)
        {
            _configuration = configuration;
        }

        public double SampleRate => 0;

        public void Configure(IDriverOperations driverOperations, IEnumerable<IAutoManageTimingConstraints> timingConstraints)
        {
            // no-op
        }

        public void UpdateConfiguration(double sampleRate, long sampleCount)
        {
            _configuration.SampleRate.CurrentValue = sampleRate;
            // The sample count passed in is not used; the mode is switched to continuous on every
            // update.
            _configuration.SampleTimingMode.CurrentValue = TimingMode.Continuous;
        }
    }
}
