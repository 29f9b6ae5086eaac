// Stand-in for NationalInstruments.PrecisionWaveformTiming and WaveformSampleIntervalMode of the maker's common data types.
namespace NationalInstruments
{
    /// <summary>
    /// How the samples of a waveform are spaced in time.
    /// </summary>
    public enum WaveformSampleIntervalMode
    {
        /// <summary>The waveform has no timing.</summary>
        None,

        /// <summary>The samples are a regular interval apart.</summary>
        Regular,

        /// <summary>Each sample has its own time.</summary>
        Irregular
    }

    /// <summary>
    /// The timing of a waveform: its start time, time offset and sample interval.
    /// </summary>
    public sealed class PrecisionWaveformTiming
    {
        private PrecisionWaveformTiming(WaveformSampleIntervalMode sampleIntervalMode, PrecisionTimeSpan sampleInterval, PrecisionDateTime startTime, PrecisionTimeSpan timeOffset)
        {
            SampleIntervalMode = sampleIntervalMode;
            SampleInterval = sampleInterval;
            StartTime = startTime;
            TimeOffset = timeOffset;
        }

        /// <summary>Gets the timing of a waveform without timing.</summary>
        internal static PrecisionWaveformTiming Empty { get; } = new PrecisionWaveformTiming(WaveformSampleIntervalMode.None, default, default, default);

        /// <summary>Gets how the samples are spaced.</summary>
        public WaveformSampleIntervalMode SampleIntervalMode { get; }

        /// <summary>Gets the time between samples.</summary>
        public PrecisionTimeSpan SampleInterval { get; }

        /// <summary>Gets the time of the first sample.</summary>
        public PrecisionDateTime StartTime { get; }

        /// <summary>Gets the time of the first sample relative to the start of the acquisition.</summary>
        public PrecisionTimeSpan TimeOffset { get; }

        /// <summary>
        /// Creates regular timing that starts at the start time.
        /// </summary>
        public static PrecisionWaveformTiming CreateWithRegularInterval(PrecisionTimeSpan sampleInterval, PrecisionDateTime startTime)
        {
            return new PrecisionWaveformTiming(WaveformSampleIntervalMode.Regular, sampleInterval, startTime, default);
        }

        /// <summary>
        /// Creates regular timing whose first sample is the time offset after the start of the acquisition.
        /// </summary>
        public static PrecisionWaveformTiming CreateWithRegularInterval(PrecisionTimeSpan sampleInterval, PrecisionTimeSpan timeOffset)
        {
            return new PrecisionWaveformTiming(WaveformSampleIntervalMode.Regular, sampleInterval, default, timeOffset);
        }
    }
}
