// Stand-in for NationalInstruments.Spectrum<T> of the maker's common data types.
using System.Collections;
using System.Collections.Generic;
using NationalInstruments.DataInfrastructure;

namespace NationalInstruments
{
    /// <summary>
    /// Samples over frequency, from a start frequency in steps of a frequency increment.
    /// </summary>
    public sealed class Spectrum<T> : Waveform<T>
    {
        /// <summary>
        /// Creates a spectrum of <paramref name="sampleCount"/> default samples.
        /// </summary>
        public Spectrum(int sampleCount) : this(new T[sampleCount])
        {
        }

        private Spectrum(T[] samples) : base(samples)
        {
            Samples = new SampleCollection(this);
            FrequencyIncrement = 1.0;
        }

        /// <summary>
        /// Gets or sets the frequency of the first sample.
        /// </summary>
        public double StartFrequency { get; set; }

        /// <summary>
        /// Gets or sets the frequency step between samples.
        /// </summary>
        public double FrequencyIncrement { get; set; }

        /// <summary>
        /// Gets the samples.
        /// </summary>
        public SampleCollection Samples { get; }

        /// <summary>
        /// Creates a spectrum over a copy of the samples.
        /// </summary>
        public static Spectrum<T> FromArray1D(T[] samples) => new Spectrum<T>((T[])samples.Clone());

        /// <summary>
        /// Gets a copy of the samples.
        /// </summary>
        public T[] GetData() => GetRawData();

        /// <summary>
        /// Creates a writable copy of the spectrum.
        /// </summary>
        public Spectrum<T> Clone()
        {
            var clone = FromArray1D(SampleArray);
            clone.CopyPropertiesFrom(this);
            clone.StartFrequency = StartFrequency;
            clone.FrequencyIncrement = FrequencyIncrement;
            return clone;
        }

        /// <summary>
        /// The samples of a spectrum.
        /// </summary>
        public sealed class SampleCollection : IEnumerable<T>
        {
            private readonly Spectrum<T> _spectrum;

            internal SampleCollection(Spectrum<T> spectrum)
            {
                _spectrum = spectrum;
            }

            /// <summary>
            /// Gets a buffer to read the samples through.
            /// </summary>
            public Buffer<T> GetReadable() => _spectrum.GetBuffer(false);

            /// <inheritdoc />
            public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)_spectrum.SampleArray).GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
