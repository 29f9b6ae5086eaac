// Stand-in for NationalInstruments.Controls.Primitives.ValuePresenterArgs of the maker's controls assembly.
using System.Globalization;

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// The context in which a value formatter formats or parses a value.
    /// </summary>
    public class ValuePresenterArgs
    {
        /// <summary>
        /// Creates the arguments for the control that presents the value (null when there is none) and its culture.
        /// </summary>
        public ValuePresenterArgs(object context, CultureInfo culture)
        {
            Culture = culture ?? CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Gets the culture to format and parse in.
        /// </summary>
        public CultureInfo Culture { get; }
    }
}
