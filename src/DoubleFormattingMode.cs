namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines a set of modes for double formatting.
    /// </summary>
    public enum DoubleFormattingMode
    {
        /// <summary>
        /// NIDoubleFormatterProperties.
        /// DisplayMode is set Formatted and NumberStyle is set FloatingDecimal.
        /// </summary>
        None,

        /// <summary>
        /// NIDoubleFormatterProperties.
        /// DisplayMode is set Formatted and NumberStyle is set FloatingDecimal,
        /// SignificantDigits is set 4.
        /// </summary>
        SignificantDigits,

        /// <summary>
        /// NIDoubleFormatterProperties.
        /// DisplayMode is set Formatted and NumberStyle is set LeastSignificantFigureFormatting
        /// DigitsOfPrecision is set 4.
        /// </summary>
        DigitsOfPrecision,

        /// <summary>
        /// NIDoubleFormatterProperties.
        /// DisplayMode is set Formatted and NumberStyle is set OnesPlaceFormatting.
        /// </summary>
        OnesPlaceFormatting
    }
}
