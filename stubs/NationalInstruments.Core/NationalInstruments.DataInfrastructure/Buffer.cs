// Stand-in for NationalInstruments.DataInfrastructure.Buffer<T> of the maker's data infrastructure. It lives in the
// core stand-in because the waveform types of the root namespace hand it out.
using System;
using System.Collections;
using System.Collections.Generic;

namespace NationalInstruments.DataInfrastructure
{
    /// <summary>
    /// A readable view of the samples of a waveform or spectrum.
    /// </summary>
    public sealed class Buffer<T> : IEnumerable<T>, IDisposable
    {
        private readonly T[] _samples;

        /// <summary>
        /// Creates a view of the samples.
        /// </summary>
        public Buffer(T[] samples)
        {
            _samples = samples;
        }

        /// <summary>
        /// Gets the sample at the index.
        /// </summary>
        public T this[int index] => _samples[index];

        /// <inheritdoc />
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)_samples).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Releases the view.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
