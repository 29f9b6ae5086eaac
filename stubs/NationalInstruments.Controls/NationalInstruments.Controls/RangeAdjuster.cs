// Stand-in for NationalInstruments.Controls.RangeAdjuster of the maker's controls assembly.
namespace NationalInstruments.Controls
{
    /// <summary>
    /// How a graph axis adjusts its range to the data.
    /// </summary>
    public enum RangeAdjuster
    {
        /// <summary>
        /// The range is left as set.
        /// </summary>
        None,

        /// <summary>
        /// The range fits the data exactly.
        /// </summary>
        FitExactly
    }
}
