// Stand-in for NationalInstruments.Controls.Data.Sample<TIndex, TValue> of the maker's controls assembly.
namespace NationalInstruments.Controls.Data
{
    /// <summary>
    /// One point of a chart: its index (such as a time) and its value.
    /// </summary>
    public readonly struct Sample<TIndex, TValue>
    {
        /// <summary>
        /// Creates the point.
        /// </summary>
        public Sample(TIndex index, TValue value)
        {
            Index = index;
            Value = value;
        }

        /// <summary>
        /// Gets the index of the point.
        /// </summary>
        public TIndex Index { get; }

        /// <summary>
        /// Gets the value of the point.
        /// </summary>
        public TValue Value { get; }
    }
}
