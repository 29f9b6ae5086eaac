// Stand-in for NationalInstruments.Controls.Range and Range<T> of the maker's controls assembly.
namespace NationalInstruments.Controls
{
    /// <summary>
    /// A range from a minimum to a maximum.
    /// </summary>
    public struct Range<T> : Primitives.IRange
    {
        /// <summary>
        /// Creates the range.
        /// </summary>
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        /// <summary>
        /// Gets the minimum.
        /// </summary>
        public T Minimum { get; }

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        public T Maximum { get; }

        /// <inheritdoc/>
        public object GetMinimum() => Minimum;

        /// <inheritdoc/>
        public object GetMaximum() => Maximum;

        /// <summary>
        /// Tells whether two ranges have the same bounds.
        /// </summary>
        public static bool operator ==(Range<T> left, Range<T> right) => left.Equals(right);

        /// <summary>
        /// Tells whether two ranges differ in a bound.
        /// </summary>
        public static bool operator !=(Range<T> left, Range<T> right) => !left.Equals(right);

        /// <inheritdoc/>
        public override bool Equals(object obj) => obj is Range<T> other
            && System.Collections.Generic.EqualityComparer<T>.Default.Equals(Minimum, other.Minimum)
            && System.Collections.Generic.EqualityComparer<T>.Default.Equals(Maximum, other.Maximum);

        /// <inheritdoc/>
        public override int GetHashCode() => System.HashCode.Combine(Minimum, Maximum);
    }

    /// <summary>
    /// Creates ranges.
    /// </summary>
    public static class Range
    {
        /// <summary>
        /// Creates the range from <paramref name="minimum"/> to <paramref name="maximum"/>.
        /// </summary>
        public static Range<T> Create<T>(T minimum, T maximum)
        {
            return new Range<T>(minimum, maximum);
        }
    }
}
