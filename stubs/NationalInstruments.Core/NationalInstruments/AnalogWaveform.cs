// Stand-in for NationalInstruments.AnalogWaveform<T> of the maker's common data types.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments
{
    /// <summary>
    /// Samples over time, with a channel name, a unit and extended properties.
    /// </summary>
    public sealed class AnalogWaveform<T> : Waveform<T>
    {
        /// <summary>
        /// Creates a waveform of <paramref name="sampleCount"/> default samples.
        /// </summary>
        public AnalogWaveform(int sampleCount) : this(new T[sampleCount])
        {
        }

        private AnalogWaveform(T[] samples) : base(samples)
        {
            Samples = new SampleCollection(this);
        }

        /// <summary>
        /// Gets the samples.
        /// </summary>
        public SampleCollection Samples { get; }

        /// <summary>
        /// Gets or sets when the samples were taken.
        /// </summary>
        public PrecisionWaveformTiming PrecisionTiming { get; set; } = PrecisionWaveformTiming.Empty;

        /// <summary>
        /// Gets whether the waveform has timing.
        /// </summary>
        public bool IsPrecisionTimingInitialized => PrecisionTiming.SampleIntervalMode != WaveformSampleIntervalMode.None;

        /// <summary>
        /// Creates a waveform over a copy of the samples.
        /// </summary>
        public static AnalogWaveform<T> FromArray1D(T[] samples) => new AnalogWaveform<T>((T[])samples.Clone());

        /// <summary>
        /// Appends samples after the last one.
        /// </summary>
        public void Append(T[] samples)
        {
            VerifyWritable();
            SampleArray = SampleArray.Concat(samples).ToArray();
        }

        /// <summary>
        /// Creates a writable copy of the waveform.
        /// </summary>
        public AnalogWaveform<T> Clone()
        {
            var clone = FromArray1D(SampleArray);
            clone.CopyPropertiesFrom(this);
            clone.PrecisionTiming = PrecisionTiming;
            return clone;
        }

        /// <summary>
        /// The samples of a waveform.
        /// </summary>
        public sealed class SampleCollection : IEnumerable<AnalogWaveformSample<T>>
        {
            private readonly AnalogWaveform<T> _waveform;

            internal SampleCollection(AnalogWaveform<T> waveform)
            {
                _waveform = waveform;
            }

            /// <summary>
            /// Gets the sample at the index.
            /// </summary>
            public AnalogWaveformSample<T> this[int index] =>
                new AnalogWaveformSample<T>(_waveform.SampleArray[index], _waveform.PrecisionTiming.GetTimeStamp(index));

            /// <inheritdoc />
            public IEnumerator<AnalogWaveformSample<T>> GetEnumerator() => Enumerable.Range(0, _waveform.SampleCount).Select(i => this[i]).GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    /// <summary>
    /// One sample of an analog waveform.
    /// </summary>
    public readonly struct AnalogWaveformSample<T>
    {
        /// <summary>
        /// Creates the sample.
        /// </summary>
        public AnalogWaveformSample(T value, PrecisionDateTime precisionTimeStamp)
        {
            Value = value;
            PrecisionTimeStamp = precisionTimeStamp;
        }

        /// <summary>
        /// Gets the value of the sample.
        /// </summary>
        public T Value { get; }

        /// <summary>
        /// Gets when the sample was taken.
        /// </summary>
        public PrecisionDateTime PrecisionTimeStamp { get; }
    }
}
