using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Double Waveform input/output attribute
    /// </summary>
    public class DoubleWaveformAttribute : WaveformAttribute<double>, IDoubleWaveformAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleWaveformAttribute"/> class
        /// </summary>
        /// <param name="that">Another <see cref="DoubleWaveformAttribute"/>.</param>
        public DoubleWaveformAttribute(DoubleWaveformAttribute that)
            : base(that)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleWaveformAttribute"/> class
        /// </summary>
        /// <param name="accessBehavior">Attribute access behavior.</param>
        /// <param name="updateBehavior">Attribute update behavior.</param>
        /// <param name="helpSource">Source for attribute description.</param>
        /// <param name="minimum">Attribute minimum.</param>
        /// <param name="maximum">Attribute maximum.</param>
        /// <param name="units">Attribute units.</param>
        public DoubleWaveformAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior,
                                       IHelpSource helpSource, double minimum, double maximum,
                                       IUnits units)
            : base(accessBehavior, updateBehavior, helpSource, new AnalogWaveform<double>(0), minimum, maximum, units)
        {
        }

        /// <summary>
        /// Duplicates the attribute, or if you prefer, clones it.
        /// </summary>
        /// <returns>A new attribute with the same value as this one.</returns>
        public virtual IDoubleWaveformAttribute Duplicate()
        {
            return new DoubleWaveformAttribute(this);
        }

        /// <inheritdoc />
        public override IUpdateAction CreateUpdateAction(object value, Action completion)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override bool EqualsValue(AnalogWaveform<double> otherValue)
        {
            // The base check has to pass first; past that point irregular-interval waveforms
            // also compare sample values and timestamps.
            if (!base.EqualsValue(otherValue))
            {
                return false;
            }

            // Check timestamp and sample value if sample intervals are included in the configurations.
            if (CurrentValueInternal.PrecisionTiming.SampleIntervalMode == WaveformSampleIntervalMode.Irregular ||
                otherValue.PrecisionTiming.SampleIntervalMode == WaveformSampleIntervalMode.Irregular)
            {
                var otherSamples = otherValue.Samples;
                var currentSamples = CurrentValueInternal.Samples;

                // The loop runs over the current sample count only, so it assumes the base check
                // already matched the two lengths.
                for (int i = 0; i < CurrentValueInternal.SampleCount; i++)
                {
                    if (otherSamples[i].Value != currentSamples[i].Value ||
                        otherSamples[i].PrecisionTimeStamp != currentSamples[i].PrecisionTimeStamp)
                    {
                        return false;
                    }
                }
                return true;
            }

            // Regular-interval waveforms that pass the base check count as equal when their start
            // time and sample interval match too.
            return CurrentValueInternal.PrecisionTiming.StartTime == otherValue.PrecisionTiming.StartTime &&
                CurrentValueInternal.PrecisionTiming.SampleInterval.Equals(otherValue.PrecisionTiming.SampleInterval);
        }
    }
}
