using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Factory for numeric value formatters.  This is the only way to create and dispense the correct 
    /// value formatter for use by measurements and attributes so that the UI has updated value presenters.
    /// </summary>
    public static class NumericValueFormatterFactory
    {
        /// <summary>
        /// These defaults give 5 significant digits, no limit on digits before the decimal point
        /// (-1), trailing zeros shown, and the value with no metric prefix.
        /// </summary>
        private const DoubleFormattingMode DefaultDoubleFormattingMode = DoubleFormattingMode.SignificantDigits;
        private const int DefaultDigits = 5;
        /// <summary>
        /// This is only used in DigitsOfPrecision mode; -1 means no limit on digits before the
        /// decimal point, so scientific notation is never forced.
        /// </summary>
        private const int DefaultDigitsBeforeDecimal = -1;
        private const bool DefaultShowTrailingZeros = true;
        private const MetricValueFormat DefaultMetricValueFormat = MetricValueFormat.ValueOnly;

        /// <summary>
        /// Creates the default double numeric value formatter that's used in cases where we don't have full
        /// control of the Units a formatter.  For example, a runtime created attribute needs a formatter but 
        /// may not be told what the Units for that value are.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <returns>A configured DoubleValueFormatter with a metric format type SignificantDigits,
        /// 5 significant digits, and a metric prefix of ValueOnly.</returns>
        public static DoubleValueFormatter CreateDoubleValueFormatter(IUnits units)
        {
            // Use this when the attribute's units may be unknown; all other settings come from the
            // defaults above.
            return CreateCompleteDoubleValueFormatter(units, DefaultDoubleFormattingMode, DefaultDigits, DefaultDigitsBeforeDecimal, DefaultShowTrailingZeros, DefaultMetricValueFormat);
        }

        /// <summary>
        /// Creates the default double numeric value formatter given some of the more common formatting parameters.
        /// For instance, I always pick the 5 digit significant digits. This allows me to avoid boilerplate and simply pick what I consider the attribute's default digit mode.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="digitsMode">Indicates digit counting for DigitsOfPrecision or SignificantDigits.</param>
        /// <param name="digits">Controls the output of a text value either decimal digits (DigitsOfPrecision),
        /// or total significant digits (SignificantDigits). For example, specifying 3 DigitsOfPrecision will result in 123456789 appearing as
        /// 123456789.000. 3 SignificantDigits will cause the same number to appear as 123000000</param>
        /// <param name="digitsBeforeDecimal">The keep first significant digits value can be used to avoid overly long displayed
        /// values. This value limits the number of digits that are displayed before the decimal point. It is only used when the
        /// digitsMode is DigitsOfPrecision. If NumDisplayedDigitsBeforeDecimal exceeds this value, scientific notation will be used
        /// to reduce the number of digits displayed.</param>
        /// <param name="showTrailingZeros">If false, trailing zeros will be suppressed.</param>
        /// <returns>A configured DoubleValueFormatter with a metric format type SignificantDigits,
        /// and a metric prefix of ValueOnly.</returns>
        public static DoubleValueFormatter CreateDoubleValueFormatter(IUnits units, DoubleFormattingMode digitsMode, int digits, int digitsBeforeDecimal = DefaultDigitsBeforeDecimal, bool showTrailingZeros = DefaultShowTrailingZeros)
        {
            // An overload with the chosen digit mode and count; the metric format stays at
            // ValueOnly.
            return CreateCompleteDoubleValueFormatter(units, digitsMode, digits, digitsBeforeDecimal, showTrailingZeros, DefaultMetricValueFormat);
        }

        /// <summary>
        /// Creates the default double numeric value formatter given some of the more common formatting parameters.
        /// For instance, I always pick the 5 digit significant digits. This allows me to avoid boilerplate and simply pick what I consider the attribute's default digit mode.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="digitsMode">Indicates digit counting for DigitsOfPrecision or SignificantDigits.</param>
        /// <param name="digits">Controls the output of a text value either decimal digits (DigitsOfPrecision),
        /// or total significant digits (SignificantDigits). For example, specifying 3 DigitsOfPrecision will result in 123456789 appearing as
        /// 123456789.000. 3 SignificantDigits will cause the same number to appear as 123000000</param>
        /// <param name="digitsBeforeDecimal">The keep first significant digits value can be used to avoid overly long displayed
        /// values. This value limits the number of digits that are displayed before the decimal point. It is only used when the
        /// digitsMode is DigitsOfPrecision. If NumDisplayedDigitsBeforeDecimal exceeds this value, scientific notation will be used
        /// to reduce the number of digits displayed.</param>
        /// <param name="showTrailingZeros">If false, trailing zeros will be suppressed.</param>
        /// <param name="metricValueFormat">Value based metric format.</param>
        /// <returns>A configured DoubleValueFormatter with a metric format type SignificantDigits.</returns>
        public static DoubleValueFormatter CreateDoubleValueFormatter(IUnits units, DoubleFormattingMode digitsMode, int digits, MetricValueFormat metricValueFormat, int digitsBeforeDecimal = DefaultDigitsBeforeDecimal, bool showTrailingZeros = DefaultShowTrailingZeros)
        {
            // Same as the overload above, but the caller also chooses the metric format.
            return CreateCompleteDoubleValueFormatter(units, digitsMode, digits, digitsBeforeDecimal, showTrailingZeros, metricValueFormat);
        }

        /// <summary>
        /// Creates the default double numeric value formatter given some of the more common formatting parameters.
        /// For instance, I always pick the 5 digit significant digits. This allows me to avoid boilerplate and simply pick what I consider the attribute's default digit mode.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="digitsAfterDecimal">Controls the output of a text value either decimal digits (DigitsOfPrecision).
        /// For example, specifying 3 DigitsOfPrecision will result in 123456789 appearing as 123456789.000.</param>
        /// <returns>A configured DoubleValueFormatter for digits of precision</returns>
        public static DoubleValueFormatter CreateDigitsOfPrecisionDoubleValueFormatter(IUnits units, int digitsAfterDecimal)
        {
            // Digits of precision counts the digits after the decimal point. For example, with 3
            // digits, 123456789 is shown as 123456789.000.
            return CreateCompleteDoubleValueFormatter(units, DoubleFormattingMode.DigitsOfPrecision, digitsAfterDecimal, DefaultDigitsBeforeDecimal, DefaultShowTrailingZeros, DefaultMetricValueFormat);
        }

        /// <summary>
        /// Creates the default double numeric value formatter given some of the more common formatting parameters.
        /// For instance, I always pick the 5 digit significant digits. This allows me to avoid boilerplate and simply pick what I consider the attribute's default digit mode.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="digitsAfterDecimal">Controls the output of a text value either decimal digits (DigitsOfPrecision).
        /// For example, specifying 3 DigitsOfPrecision will result in 123456789 appearing as 123456789.000.</param>
        /// <param name="digitsBeforeDecimal">The keep first significant digits value can be used to avoid overly long displayed
        /// values. This value limits the number of digits that are displayed before the decimal point.</param>
        /// <returns>A configured DoubleValueFormatter for digits of precision</returns>
        public static DoubleValueFormatter CreateDigitsOfPrecisionDoubleValueFormatter(IUnits units, int digitsAfterDecimal, int digitsBeforeDecimal)
        {
            // digitsBeforeDecimal matters here because the mode is DigitsOfPrecision; once a value
            // needs more digits before the point than this, it is shown in scientific notation.
            return CreateCompleteDoubleValueFormatter(units, DoubleFormattingMode.DigitsOfPrecision, digitsAfterDecimal, digitsBeforeDecimal, DefaultShowTrailingZeros, DefaultMetricValueFormat);
        }

        /// <summary>
        /// Creates the default double numeric value formatter given some of the more common formatting parameters.
        /// For instance, I always pick the 5 digit significant digits. This allows me to avoid boilerplate and simply pick what I consider the attribute's default digit mode.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="digitsAfterDecimal">Controls the output of a text value either decimal digits (DigitsOfPrecision).
        /// For example, specifying 3 DigitsOfPrecision will result in 123456789 appearing as 123456789.000.</param>
        /// <param name="metricValueFormat">Value based metric format.</param>
        /// <returns>A configured DoubleValueFormatter for digits of precision</returns>
        public static DoubleValueFormatter CreateDigitsOfPrecisionDoubleValueFormatter(IUnits units, int digitsAfterDecimal, MetricValueFormat metricValueFormat)
        {
            // Uses digits of precision with the caller's metric format and no limit on digits
            // before the decimal point.
            return CreateCompleteDoubleValueFormatter(units, DoubleFormattingMode.DigitsOfPrecision, digitsAfterDecimal, DefaultDigitsBeforeDecimal, DefaultShowTrailingZeros, metricValueFormat);
        }

        /// <summary>
        /// Creates the default double numeric value formatter given some of the more common formatting parameters.
        /// For instance, I always pick the 5 digit significant digits. This allows me to avoid boilerplate and simply pick what I consider the attribute's default digit mode.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="digitsAfterDecimal">Controls the output of a text value either decimal digits (DigitsOfPrecision).
        /// For example, specifying 3 DigitsOfPrecision will result in 123456789 appearing as 123456789.000.</param>
        /// <param name="digitsBeforeDecimal">The keep first significant digits value can be used to avoid overly long displayed
        /// values. This value limits the number of digits that are displayed before the decimal point.</param>
        /// <param name="metricValueFormat">Value based metric format.</param>
        /// <returns>A configured DoubleValueFormatter for digits of precision</returns>
        public static DoubleValueFormatter CreateDigitsOfPrecisionDoubleValueFormatter(IUnits units, int digitsAfterDecimal, int digitsBeforeDecimal, MetricValueFormat metricValueFormat)
        {
            // The fullest digits-of-precision overload: the caller sets both digit limits and the
            // metric format, and trailing zeros stay on.
            return CreateCompleteDoubleValueFormatter(units, DoubleFormattingMode.DigitsOfPrecision, digitsAfterDecimal, digitsBeforeDecimal, DefaultShowTrailingZeros, metricValueFormat);
        }

        /// <summary>
        /// Creates the default double numeric value formatter given some of the more common formatting parameters.
        /// For instance, I always pick the 5 digit significant digits. This allows me to avoid boilerplate and simply pick what I consider the attribute's default digit mode.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="significantDigits">In most cases this is the default digits mode, since you generally DON'T want to see many meaningless trailing zeros.
        /// Total significant digits displayed by a value presenter.
        /// For example, specifying 3 significant digits will cause the number 123456789 to appear as 123000000.</param>
        /// <returns>A configured DoubleValueFormatter for digits of precision</returns>
        public static DoubleValueFormatter CreateSignificantDigitsDoubleValueFormatter(IUnits units, int significantDigits)
        {
            // Significant digits counts digits from the first nonzero digit. For example, with 3
            // digits, 123456789 is shown as 123000000. digitsBeforeDecimal is passed but has no
            // effect in this mode.
            return CreateCompleteDoubleValueFormatter(units, DoubleFormattingMode.SignificantDigits, significantDigits, DefaultDigitsBeforeDecimal, DefaultShowTrailingZeros, DefaultMetricValueFormat);
        }

        /// <summary>
        /// Creates the default double numeric value formatter given some of the more common formatting parameters.
        /// For instance, I always pick the 5 digit significant digits. This allows me to avoid boilerplate and simply pick what I consider the attribute's default digit mode.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="significantDigits">In most cases this is the default digits mode, since you generally DON'T want to see many meaningless trailing zeros.
        /// Total significant digits displayed by a value presenter.
        /// For example, specifying 3 significant digits will cause the number 123456789 to appear as 123000000.</param>
        /// <param name="showTrailingZeros">If false, trailing zeros will be suppressed.</param>
        /// <returns>A configured DoubleValueFormatter for digits of precision</returns>
        public static DoubleValueFormatter CreateSignificantDigitsDoubleValueFormatter(IUnits units, int significantDigits, bool showTrailingZeros)
        {
            // Passing false for showTrailingZeros stops values like 1.2000 from being padded to
            // the full digit count.
            return CreateCompleteDoubleValueFormatter(units, DoubleFormattingMode.SignificantDigits, significantDigits, DefaultDigitsBeforeDecimal, showTrailingZeros, DefaultMetricValueFormat);
        }

        /// <summary>
        /// Creates the default double numeric value formatter given some of the more common formatting parameters.
        /// For instance, I always pick the 5 digit significant digits. This allows me to avoid boilerplate and simply pick what I consider the attribute's default digit mode.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="significantDigits">In most cases this is the default digits mode, since you generally DON'T want to see many meaningless trailing zeros.
        /// Total significant digits displayed by a value presenter.
        /// For example, specifying 3 significant digits will cause the number 123456789 to appear as 123000000.</param>
        /// <param name="metricValueFormat">Value based metric format.</param>
        /// <returns>A configured DoubleValueFormatter for digits of precision</returns>
        public static DoubleValueFormatter CreateSignificantDigitsDoubleValueFormatter(IUnits units, int significantDigits, MetricValueFormat metricValueFormat)
        {
            // Uses significant digits with the caller's metric format; trailing zeros stay on.
            return CreateCompleteDoubleValueFormatter(units, DoubleFormattingMode.SignificantDigits, significantDigits, DefaultDigitsBeforeDecimal, DefaultShowTrailingZeros, metricValueFormat);
        }

        /// <summary>
        /// Creates the default double numeric value formatter given some of the more common formatting parameters.
        /// For instance, I always pick the 5 digit significant digits. This allows me to avoid boilerplate and simply pick what I consider the attribute's default digit mode.
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="significantDigits">In most cases this is the default digits mode, since you generally DON'T want to see many meaningless trailing zeros.
        /// Total significant digits displayed by a value presenter.
        /// For example, specifying 3 significant digits will cause the number 123456789 to appear as 123000000.</param>
        /// <param name="showTrailingZeros">If false, trailing zeros will be suppressed.</param>
        /// <param name="metricValueFormat">Value based metric format.</param>
        /// <returns>A configured DoubleValueFormatter for digits of precision</returns>
        public static DoubleValueFormatter CreateSignificantDigitsDoubleValueFormatter(IUnits units, int significantDigits, bool showTrailingZeros, MetricValueFormat metricValueFormat)
        {
            // Significant digits where the caller controls both trailing zeros and the metric
            // format.
            return CreateCompleteDoubleValueFormatter(units, DoubleFormattingMode.SignificantDigits, significantDigits, DefaultDigitsBeforeDecimal, showTrailingZeros, metricValueFormat);
        }

        /// <summary>
        /// Creates a number formatter that shows number up to the ones place (all other numbers are removed)
        /// </summary>
        /// <param name="units">Units to format.</param>
        /// <param name="metricValueFormat">Value based metric format.</param>
        /// <returns>A configured NumericValueFormatter that shows number up to the ones place only.</returns>
        public static DoubleValueFormatter CreateOnesPlaceDoubleValueFormatter(IUnits units, MetricValueFormat metricValueFormat)
        {
            // DefaultDigits is passed only to fill the argument list; OnesPlaceFormatting shows
            // the value up to the ones place.
            return CreateCompleteDoubleValueFormatter(units, DoubleFormattingMode.OnesPlaceFormatting, DefaultDigits, DefaultDigitsBeforeDecimal, true, metricValueFormat);
        }

        /// <summary>
        /// Every public factory method ends up here, so this is the one place that maps the
        /// arguments onto the DoubleValueFormatter constructor order, with units placed fourth.
        /// </summary>
        private static DoubleValueFormatter CreateCompleteDoubleValueFormatter(IUnits units, DoubleFormattingMode digitsMode, int digits, int digitsBeforeDecimal, bool showTrailingZeros, MetricValueFormat metricValueFormat)
        {
            // A new formatter is made on every call, so attributes never share a formatter or its
            // units.
            return new DoubleValueFormatter(digitsMode, digits, showTrailingZeros, units, digitsBeforeDecimal, metricValueFormat);
        }
    }
}
