// Stand-in for NationalInstruments.PrecisionWaveformTiming and WaveformSampleIntervalMode of the maker's common data
// types.
namespace NationalInstruments
{
    /// <summary>
    /// How the samples of a waveform are spaced in time.
    /// </summary>
    public enum WaveformSampleIntervalMode
    {
        /// <summary>The waveform has no timing.</summary>
        None,

        /// <summary>The samples are a fixed interval apart.</summary>
        Regular,

        /// <summary>Each sample has its own time.</summary>
        Irregular
    }

    /// <summary>
    /// When the samples of a waveform were taken: a start time and the interval between samples.
    /// </summary>
    public sealed class PrecisionWaveformTiming
    {
        private PrecisionWaveformTiming(WaveformSampleIntervalMode sampleIntervalMode, PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval, PrecisionTimeSpan timeOffset = default)
        {
            SampleIntervalMode = sampleIntervalMode;
            StartTime = startTime;
            SampleInterval = sampleInterval;
            TimeOffset = timeOffset;
        }

        /// <summary>
        /// Gets the timing of a waveform that has none.
        /// </summary>
        public static PrecisionWaveformTiming Empty { get; } = new PrecisionWaveformTiming(WaveformSampleIntervalMode.None, default, default);

        /// <summary>
        /// Gets how the samples are spaced.
        /// </summary>
        public WaveformSampleIntervalMode SampleIntervalMode { get; }

        /// <summary>
        /// Gets the time of the first sample.
        /// </summary>
        public PrecisionDateTime StartTime { get; }

        /// <summary>
        /// Gets the interval between samples.
        /// </summary>
        public PrecisionTimeSpan SampleInterval { get; }

        /// <summary>
        /// Gets the time of the first sample after time zero, for timing made from an offset.
        /// </summary>
        public PrecisionTimeSpan TimeOffset { get; }

        /// <summary>
        /// Creates the timing of samples taken <paramref name="sampleInterval"/> apart from <paramref name="startTime"/>.
        /// </summary>
        public static PrecisionWaveformTiming CreateWithRegularInterval(PrecisionTimeSpan sampleInterval, PrecisionDateTime startTime)
        {
            return new PrecisionWaveformTiming(WaveformSampleIntervalMode.Regular, startTime, sampleInterval);
        }

        /// <summary>
        /// Creates the timing of samples taken <paramref name="sampleInterval"/> apart, the first
        /// <paramref name="timeOffset"/> after time zero.
        /// </summary>
        public static PrecisionWaveformTiming CreateWithRegularInterval(PrecisionTimeSpan sampleInterval, PrecisionTimeSpan timeOffset)
        {
            return new PrecisionWaveformTiming(WaveformSampleIntervalMode.Regular, new PrecisionDateTime(0) + timeOffset, sampleInterval, timeOffset);
        }

        /// <summary>
        /// Gets the time of the sample at <paramref name="index"/>.
        /// </summary>
        internal PrecisionDateTime GetTimeStamp(int index)
        {
            return SampleIntervalMode == WaveformSampleIntervalMode.Regular ? StartTime + SampleInterval.Multiply(index) : StartTime;
        }
    }
}
