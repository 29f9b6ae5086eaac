/*
 * Applies hardware sample-clock timing to a TimingConfiguration. Configure bounds the desired rate
 * and, under auto-managed timing, fills the rate and sample count from the driver's capabilities;
 * UpdateConfiguration writes back the values the driver reports.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Timing.Internal
{
    internal sealed class SampleClockTimingStrategy : ITimingTypeStrategy
    {
        private readonly TimingConfiguration _configuration;

        public SampleClockTimingStrategy(TimingConfiguration configuration)
        {
            _configuration = configuration;
        }

        public double SampleRate => _configuration.DesiredSampleRate.CurrentValue;

        public void Configure(IDriverOperations driverOperations, IEnumerable<IAutoManageTimingConstraints> timingConstraints)
        {
            var timingCapabilities = driverOperations.CreateTimingCapabilities(_configuration.SampleTimingType.CurrentValue);
            // The capabilities of the current timing type set the allowed desired-rate range in
            // hertz before any value is chosen.
            _configuration.DesiredSampleRate.UpdateRange(timingCapabilities.MinimumSampleRate, timingCapabilities.MaximumSampleRate, UnitsFactory.CreateMetricUnits(Units.Hertz));
            if (_configuration.AutoManagedTiming.CurrentValue)
            {
                _configuration.DesiredSampleRate.CurrentValue = timingCapabilities.SampleRate;
                // All is true for an empty constraint list, so the count is left alone only when
                // some constraint requires one.
                if (timingConstraints.All(constraint => !constraint.RequiredSampleCount.HasValue))
                {
                    // The rate is cast to a whole number before dividing, so 1,000,000 Hz gives
                    // 100,000 samples and 25.5 Hz gives 2.
                    _configuration.SampleCount.CurrentValue = (long)timingCapabilities.SampleRate / 10;
                }
            }
        }

        public void UpdateConfiguration(double sampleRate, long sampleCount)
        {
            _configuration.SampleRate.CurrentValue = sampleRate;
            _configuration.SampleCount.CurrentValue = sampleCount;
            if (_configuration.AutoManagedTiming.CurrentValue)
            {
                // Under auto-management the desired rate follows the reported rate, so the two
                // stay equal.
                _configuration.DesiredSampleRate.CurrentValue = sampleRate;
            }
        }
    }
}
