namespace NationalInstruments.InstrumentFramework
{
    using NationalInstruments.Controls;

    /// <summary>
    /// Represents the double waveform acquisition behavior, which appends the newly received samples to the existing waveform.
    /// </summary>
    /// <remarks>
    /// For example, this attribute type is useful for streaming data where samples are sent in as they are acquired.
    /// </remarks>
    public interface IBufferedWaveformAttribute : IDoubleWaveformAttribute
    {
        /// <summary>
        /// Initializes the waveform with a starting timestamp and a sample interval.
        /// </summary>
        /// <param name="startTime">The start time of the waveform.</param>
        /// <param name="sampleInterval">The sample interval of the waveform.</param>
        void Initialize(PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval);

        /// <summary>
        /// Appends the specified samples into the wave form. If the segments exceed <see cref="DoubleWaveformAttribute.Capacity"/>, the segments are trimmed to fit the remaining capacity.
        /// </summary>
        /// <param name="newSamples">The newly specified samples.</param>
        void AppendSamples(double[] newSamples);
    }
}
