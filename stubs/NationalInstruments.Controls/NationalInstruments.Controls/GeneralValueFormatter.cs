// Stand-in for NationalInstruments.Controls.GeneralValueFormatter of the maker's controls assembly.
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// A value formatter driven by a format string.
    /// </summary>
    public abstract class GeneralValueFormatter : ValueFormatter
    {
        /// <summary>
        /// Gets or sets the format string.
        /// </summary>
        public string Format { get; set; }
    }
}
