namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a single point on the spectrum plot.
    /// </summary>
    public class SpectrumPoint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpectrumPoint"/> class for a given index.
        /// </summary>
        /// <param name="waveform"> The individual trace of the spectrum</param>
        /// <param name="index"> The index of the point to extract</param>
        public SpectrumPoint(Spectrum<double> waveform, uint index)
        {
            Index = index;
            // Frequency is a linear offset from the start, for example start 1000, increment 10
            // and index 5 give 1050.
            Frequency = index * waveform.FrequencyIncrement + waveform.StartFrequency;
            // The cast to int overflows for indexes above int.MaxValue, and indexes past the
            // buffer throw IndexOutOfRangeException.
            Level = waveform.GetBuffer(false)[(int)index];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpectrumPoint"/> class for a single trace spectrum and a specific index/level.
        /// </summary>
        /// <param name="waveform">The individual trace of the spectrum</param>
        /// <param name="index">The index of the point to extract</param>
        /// <param name="level">The level measured at the index of the spectrum</param>
        public SpectrumPoint(Spectrum<double> waveform, uint index, double level)
            : this(waveform, index)
        {
            // Repeats the index lookup; since the chained constructor already read this element,
            // an out-of-range index has thrown before this line.
            var unusedValue = waveform.GetBuffer(false)[(int)index];
            // The level passed by the caller replaces the level read from the buffer.
            Level = level;
        }

        /// <summary>
        /// Gets the index of the point.
        /// </summary>
        public uint Index { get; }

        /// <summary>
        /// Gets the frequency of the point.
        /// </summary>
        public double Frequency { get; }

        /// <summary>
        /// Gets the measured level at the index in dB.
        /// </summary>
        public double Level { get; }
    }
}
