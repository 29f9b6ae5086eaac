// Stand-in for NationalInstruments.ControlModel.RangeDivisionsMode of the maker's control model assembly.
namespace NationalInstruments.ControlModel
{
    /// <summary>
    /// How an axis divides its range: into a set count of major divisions, or as it sees fit.
    /// </summary>
    public sealed class RangeDivisionsMode
    {
        private RangeDivisionsMode(int? count)
        {
            Count = count;
        }

        /// <summary>
        /// Gets the mode that lets the axis choose its divisions.
        /// </summary>
        public static RangeDivisionsMode Auto { get; } = new RangeDivisionsMode(null);

        /// <summary>
        /// Gets the set count of divisions, or null in the automatic mode.
        /// </summary>
        public int? Count { get; }

        /// <summary>
        /// Creates the mode that divides the range into <paramref name="count"/> divisions.
        /// </summary>
        public static RangeDivisionsMode CreateCountMode(int count)
        {
            return new RangeDivisionsMode(count);
        }
    }
}
