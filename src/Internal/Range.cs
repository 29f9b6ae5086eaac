namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A general range class to describe value limits.
    /// </summary>
    internal sealed class Range : IRange
    {
        /// <inheritdoc />
        public double Minimum { get; set; }

        /// <inheritdoc />
        public double Maximum { get; set; }

        /// <inheritdoc />
        public IUnits Units { get; set; }

        /// <inheritdoc />
        public bool AutoRange { get; set; }

        /// <inheritdoc />
        public string Description { get; set; }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Description is left out of the hash. A null Units throws. Equals is not overridden,
            // so equality remains by reference.
            return Minimum.GetHashCode() ^ Maximum.GetHashCode() ^ Units.GetHashCode() ^ AutoRange.GetHashCode();
        }
    }
}
