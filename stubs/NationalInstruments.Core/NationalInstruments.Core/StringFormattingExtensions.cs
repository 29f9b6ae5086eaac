// Stand-in for the string helpers of NationalInstruments.Core in the maker's core assembly.
using System.Globalization;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Helpers on strings.
    /// </summary>
    public static class StringFormattingExtensions
    {
        /// <summary>
        /// Formats the string with the arguments in the current culture.
        /// </summary>
        public static string FormatWithCurrentCulture(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
