// Stand-in for NationalInstruments.Controls.ChartCollection<TIndex, TValue> of the maker's controls assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using NationalInstruments.Controls.Data;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// The points of a chart in increasing index order, holding at most <see cref="Capacity"/> of the newest.
    /// </summary>
    public sealed class ChartCollection<TIndex, TValue> : IEnumerable<Sample<TIndex, TValue>>
        where TIndex : IComparable<TIndex>
    {
        private readonly LinkedList<Sample<TIndex, TValue>> _samples = new LinkedList<Sample<TIndex, TValue>>();
        private int _capacity;

        /// <summary>
        /// Creates a collection holding at most <paramref name="capacity"/> points.
        /// </summary>
        public ChartCollection(int capacity)
        {
            Capacity = capacity;
        }

        /// <summary>
        /// Gets or sets how many points the collection holds; the oldest points are dropped to fit.
        /// </summary>
        public int Capacity
        {
            get => _capacity;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                _capacity = value;
                TrimToCapacity();
            }
        }

        /// <summary>
        /// Gets the number of points.
        /// </summary>
        public int Count => _samples.Count;

        /// <summary>
        /// Appends a point; its index must be greater than the last one.
        /// </summary>
        public void Append(TIndex index, TValue value)
        {
            if (_samples.Count > 0 && index.CompareTo(_samples.Last.Value.Index) <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            _samples.AddLast(new Sample<TIndex, TValue>(index, value));
            TrimToCapacity();
        }

        /// <summary>
        /// Removes every point.
        /// </summary>
        public void Clear() => _samples.Clear();

        /// <summary>
        /// Creates a copy with the same capacity and points.
        /// </summary>
        public ChartCollection<TIndex, TValue> Clone()
        {
            var clone = new ChartCollection<TIndex, TValue>(Capacity);
            foreach (var sample in _samples)
            {
                clone._samples.AddLast(sample);
            }

            return clone;
        }

        /// <inheritdoc />
        public IEnumerator<Sample<TIndex, TValue>> GetEnumerator() => _samples.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void TrimToCapacity()
        {
            while (_samples.Count > _capacity)
            {
                _samples.RemoveFirst();
            }
        }
    }
}
