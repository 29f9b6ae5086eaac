// Stand-in for NationalInstruments.Controls.RangeScaleKind of the maker's controls assembly.
namespace NationalInstruments.Controls
{
    /// <summary>
    /// How a graph axis maps values onto its length.
    /// </summary>
    public enum RangeScaleKind
    {
        /// <summary>
        /// Evenly.
        /// </summary>
        Linear,

        /// <summary>
        /// By the base-10 logarithm.
        /// </summary>
        LogarithmBase10
    }
}
