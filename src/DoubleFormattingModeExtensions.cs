namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides extension methods for the <see cref="DoubleFormattingMode"/> enumeration.
    /// </summary>
    public static class DoubleFormattingModeExtensions
    {
        /// <summary>
        /// Determines whether or not the <see cref="DoubleFormattingMode"/> uses significant digits to format.
        /// </summary>
        /// <param name="mode">The formatting mode to check usage of significant digits with.</param>
        /// <returns>Whether or not the formatting mode uses significant digits to format.</returns>
        public static bool HasSignificantDigitsOrOnesPlaceFormatting(this DoubleFormattingMode mode)
        {
            // These two modes both size rounding by significant digits;
            // GetCurrentValueRoundedForInterval depends on this grouping.
            return mode == DoubleFormattingMode.SignificantDigits
                   || mode == DoubleFormattingMode.OnesPlaceFormatting;
        }
    }
}
