
/*
 * A waveform attribute used as an appendable sample buffer. Initialize sets an empty waveform with
 * a start time and a sample interval, and stores the interval. AppendSamples adds samples and
 * marks the attribute dirty. At the end of each synchronization the buffer is emptied, and its
 * start time moves past the samples already handed over, so the timing stays continuous across
 * rounds.
 */
namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class BufferedDoubleWaveformAttribute
        : DoubleWaveformAttribute,
            IBufferedWaveformAttribute
    {
        private PrecisionTimeSpan _sampleInterval;

        public BufferedDoubleWaveformAttribute(BufferedDoubleWaveformAttribute that)
            : base(that)
        {
        }

        public BufferedDoubleWaveformAttribute(
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            IHelpSource helpSource,
            double minimum,
            double maximum,
            IUnits units)
            : base(
                accessBehavior,
                updateBehavior,
                helpSource,
                minimum,
                maximum,
                units)
        {
        }

        public void BeginSynchronizeAttribute()
        {
            //Intentionally empty.
        }

        public void EndSynchronizeAttribute()
        {
            ClearWaveformBuffer();
        }

        public void Initialize(PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval)
        {
            // The interval is kept here because ClearWaveformBuffer needs it to work out each new
            // start time.
            _sampleInterval = sampleInterval;

            var samples = new double[0];
            UpdateWaveform(
                startTime,
                _sampleInterval,
                samples,
                Minimum,
                Maximum,
                Units,
                Name);
        }

        public void AppendSamples(double[] newSamples)
        {
            CurrentValue.Append(newSamples);
            // Marking the attribute dirty makes the appended samples count as a change.
            MarkDirty();
        }

        public override IDoubleWaveformAttribute Duplicate()
        {
            return new BufferedDoubleWaveformAttribute(this);
        }

        private void ClearWaveformBuffer()
        {
            if (!CurrentValue.IsPrecisionTimingInitialized)
            {
                // If this waveform is uninitialized we don't want to change C API units unexpectedly.
                return;
            }

            var samples = new double[0];
            // The new start time is the old start plus count times interval. For example, a start
            // of 10 s, an interval of 1 ms and 500 samples give a new start of 10.5 s.
            var startTime = CurrentValue.PrecisionTiming.StartTime + _sampleInterval.Multiply((long)CurrentValue.SampleCount);
            UpdateWaveform(
                startTime,
                _sampleInterval,
                samples,
                Minimum,
                Maximum,
                Units,
                Name);
        }
    }
}
