using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the formatter for Doubles that are formatted in scientific notation.
    /// </summary>
    public sealed class DoubleValueFormatter : NumericValueFormatter
    {
        /// <summary>
        /// GUID that identifies the Double Metric Double Format.
        /// </summary>
        public const string FormatterIdentifier = "{4B751ECC-EA82-47CA-954A-E28A3A7B3C40}";
        /// <summary>
        /// Fallback digit count for ones-place formatting when the value has no digits left of the
        /// decimal point, such as 0.0042, which counts as zero.
        /// </summary>
        private const int DefaultDigits = 3;
        private int _digits;
        private DoubleFormattingMode _formatMode;
        private bool _showTrailingZeros;
        private int _numberOfDigitsBeforeDecimal;
        private MetricValueFormat _metricValueFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleValueFormatter"/> class with default formatting options.
        /// </summary>
        public DoubleValueFormatter() : this(DoubleFormattingMode.SignificantDigits, 5, true, new MetricUnits(InstrumentFramework.Units.None))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleValueFormatter"/> class with the specified formatting options.
        /// </summary>
        /// <param name="mode">The mode specifies how the number of fractional digits is interpreted when formatting a double.</param>
        /// <param name="digits">Digits of precision</param>
        /// <param name="showTrailingZeros">Indicates whether trailing zeroes are shown</param>
        /// <param name="unit">Units associated with the double</param>
        /// <param name="numberOfDigitsBeforeDecimal">The order of magnitude of the largest expected value for the number of significant digits.
        /// For example, if 5 digits should be shown before the decimal and 5 digits after, 5 should be specified for the <paramref name="numberOfDigitsBeforeDecimal"/> and 5 should be specified for the <paramref name="digits"/>. Zero and negative numbers before the decimal are counted as zero. The underlying double value is not affected – this is converted to a string for display purposes only.If this value is -1, the calculated digits will be used.</param>
        /// <param name="metricValueFormat">Indicates whether the metric prefix should display with the unit.</param>
        public DoubleValueFormatter(DoubleFormattingMode mode, int digits, bool showTrailingZeros,
                                    IUnits unit, int numberOfDigitsBeforeDecimal = -1, MetricValueFormat metricValueFormat = MetricValueFormat.ValueOnly)
            : base(GetGeneralFormatString(mode, digits, numberOfDigitsBeforeDecimal), unit)
        {
            _showTrailingZeros = showTrailingZeros;
            _formatMode = mode;
            _digits = digits;
            _numberOfDigitsBeforeDecimal = numberOfDigitsBeforeDecimal;
            _metricValueFormat = metricValueFormat;
        }

        /// <summary>
        /// Gets a value indicating the precision of the formatted value.
        /// </summary>
        public int Digits => _digits;

        /// <summary>
        /// Gets the mode that specifies how the number of digits is interpreted when formatted.
        /// </summary>
        public DoubleFormattingMode FormatMode => _formatMode;

        /// <summary>
        ///  Gets a value indicating whether trailing zeroes are shown when formatted.
        /// </summary>
        public bool ShowTrailingZeros => _showTrailingZeros;

        /// <summary>
        /// Gets a value indicating the order of magnitude of the largest expected value for the number of significant digits.
        /// </summary>
        public int NumberOfDigitsBeforeDecimal => _numberOfDigitsBeforeDecimal;

        /// <summary>
        /// Indicates whether the metric prefix should display with the unit.
        /// </summary>
        public MetricValueFormat MetricValueFormat => _metricValueFormat;

        private DoubleValueFormatter(DoubleValueFormatter clone)
            : base(clone)
        {
            _showTrailingZeros = clone._showTrailingZeros;
            _formatMode = clone._formatMode;
            _digits = clone._digits;
            _numberOfDigitsBeforeDecimal = clone._numberOfDigitsBeforeDecimal;
            _metricValueFormat = clone._metricValueFormat;
        }

        /// <summary>
        /// Rebuilt from the current fields on every read, so callers that change mode or digits
        /// must also replace GeneralFormatter for the change to show.
        /// </summary>
        private string GeneralFormatString => GetGeneralFormatString(_formatMode, _digits, _numberOfDigitsBeforeDecimal);

        /// <inheritdoc />
        public override double UpdateUnit(double number)
        {
            // NaN resets the prefix to none, so a NaN reading does not keep the prefix chosen for
            // an earlier value.
            if (PlatformSupport.IsNaN(number))
            {
                ((MetricUnits)Units).ForceMetricPrefixFromExponent(0);
                return double.NaN;
            }

            double scaledValue;
            // Significant-digit and ones-place modes let the units pick a metric prefix from the
            // value itself; digits-of-precision keeps the prefix already forced and only applies
            // its multiplier.
            if (_formatMode.HasSignificantDigitsOrOnesPlaceFormatting())
            {
                scaledValue = ((MetricUnits)Units).ScaleValueAndForceMetrixPrefix(number, _digits);
            }
            else if (_formatMode == DoubleFormattingMode.DigitsOfPrecision)
            {
                scaledValue = number * Units.ValueMultiplier;
            }
            else
            {
                scaledValue = number;
            }

            return scaledValue;
        }

        /// <summary>
        /// Returns a string representing the current unit in use.
        /// </summary>
        /// <returns>The unit in use.</returns>
        public override string ToString()
        {
            return $"MDVF:{_formatMode}";
        }

        /// <summary>
        /// Format the specified value for display using specified culture.
        /// </summary>
        /// <typeparam name="TValue">
        /// The type of the <paramref name="value"/> to format.
        /// </typeparam>
        /// <param name="value">The value to format.</param>
        /// <param name="args">The args.</param>
        /// <returns>
        /// The <see cref="String"/>.
        /// </returns>
        public override string FormatValueWithUnit<TValue>(TValue value, ValuePresenterArgs args)
        {
            if (string.IsNullOrEmpty(Units.FormattedUnits))
            {
                return FormatCore(value, args);
            }

            string formattedString = FormatCore(value, args);
            // With a prefix the space already comes from AddPrefixToFormattedString, so a space is
            // added here only when no prefix was written (multiplier 1), giving "5 V" or "5 mV".
            if (MetricValueFormat == MetricValueFormat.ValueWithPrefix)
            {
                if (Units.ValueMultiplier == 1.0)
                {
                    formattedString += " ";
                }
                return formattedString + Units.BaseUnits;
            }
            return formattedString + " " + Units.FormattedUnits;
        }

        /// <inheritdoc />
        public override void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            BaseConfigurationLexicon baseLexicon = (BaseConfigurationLexicon)lexicon;
            string formatterIdentifier = FormatterIdentifier;
            // The identifier is exported so that an import can tell which formatter type wrote
            // this block; on import the local copy is overwritten and then dropped.
            lexicon.ExchangeConfiguration(container, baseLexicon.FormatterIdentifier, ref formatterIdentifier, export);

            lexicon.ExchangeConfiguration(container, baseLexicon.FormatMode, ref _formatMode, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.Digits, ref _digits, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.ShowTrailingZeros, ref _showTrailingZeros, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.NummerOfDigitsBeforeDecimal, ref _numberOfDigitsBeforeDecimal, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.MetricValueFormat, ref _metricValueFormat, export);
            Units.ExchangeConfiguration(lexicon, container, export);
            // Import overwrote the fields that make up the format string, so the cached
            // GeneralFormatter has to be rebuilt from them.
            if (!export)
            {
                GeneralFormatter = new GeneralFormatter(GeneralFormatString);
            }
        }

        /// <inheritdoc />
        public override TData Parse<TData>(string value, ValuePresenterArgs args)
        {
            // The unit text is stripped before the base parse, because otherwise "5 mV" would not
            // read as a number.
            bool unitsFound = RemoveUnitFromInput(ref value, args.Culture);

            var parsedValue = base.Parse<TData>(value, args);
            // A typed prefix is applied only when the formatter shows prefixes; with a 1e-3
            // multiplier, "5 mV" parses to 5 and is divided down to 0.005.
            if (unitsFound && MetricValueFormat == MetricValueFormat.ValueWithPrefix)
            {
                ScaleValue(ref parsedValue);
            }
            return parsedValue;
        }

        /// <inheritdoc />
        public override bool TryParse<TData>(string value, ValuePresenterArgs args, out TData parsedValue)
        {
            bool unitsFound = RemoveUnitFromInput(ref value, args.Culture);

            bool result = base.TryParse(value, args, out parsedValue);

            // Scaling is limited to doubles here, since ScaleValue converts through double and
            // back.
            if (result && typeof(TData) == typeof(double))
            {
                if (unitsFound && MetricValueFormat == MetricValueFormat.ValueWithPrefix)
                {
                    ScaleValue(ref parsedValue);
                }
            }

            return result;
        }

        /// <inheritdoc />
        public override void DeepCopy(INumericValueFormatter other)
        {
            var otherNum = (DoubleValueFormatter)other;
            _digits = otherNum._digits;
            _formatMode = otherNum._formatMode;
            _showTrailingZeros = otherNum._showTrailingZeros;
            _numberOfDigitsBeforeDecimal = otherNum._numberOfDigitsBeforeDecimal;
            _metricValueFormat = otherNum._metricValueFormat;
            Units.DeepCopy(otherNum.Units);
            GeneralFormatter = otherNum.GeneralFormatter;
        }

        /// <inheritdoc />
        public DoubleValueFormatter Duplicate()
        {
            return new DoubleValueFormatter(this);
        }

        internal void UpdateDigitsOfPrecisionFormat(MetricPrefix metricPrefix, int digits, int numberOfDigitsBeforeDecimal)
        {
            if (_formatMode != DoubleFormattingMode.DigitsOfPrecision)
            {
                // nothing to update
                return;
            }

            // The formatter is rebuilt only when the digit settings really change, which keeps
            // repeated auto-scaling calls cheap.
            if (_numberOfDigitsBeforeDecimal != numberOfDigitsBeforeDecimal || _digits != digits)
            {
                _numberOfDigitsBeforeDecimal = numberOfDigitsBeforeDecimal;
                _digits = digits;

                GeneralFormatter = new GeneralFormatter(GeneralFormatString);
            }

            // This is required for auto-scaling. Call this method only if formatter is supposed to update units.
            ((MetricUnits)Units).ForceMetricPrefixFromExponent(
                MetricUnitsUtility.ExponentForPrefix(metricPrefix));
        }

        internal void UpdateFormatting(DoubleFormattingMode mode, int digits, bool showTrailingZeros)
        {
            _formatMode = mode;
            _digits = digits;
            _showTrailingZeros = showTrailingZeros;
            GeneralFormatter = new GeneralFormatter(GeneralFormatString);
        }

        protected override INumericValueFormatter ExplicitDuplicate()
        {
            return Duplicate();
        }

        /// <summary>
        /// Creates the core format for a value
        /// </summary>
        /// <param name="value">Value to format</param>
        /// <param name="args">Additional arguments to provide to the formatting</param>
        /// <returns>
        /// Formats the value to text using the currently defined format mode.
        /// </returns>
        protected override string FormatCore<TData>(TData value, ValuePresenterArgs args)
        {
            // Check for null value
            if (value == null)
            {
                return string.Empty;
            }

            double valueNumber;
            try
            {
                valueNumber = Convert.ToDouble(value);
            }
            catch
            {
                return Strings.DoubleNullValueStringForCursorsAndMeasurements;
            }

            if (FormatMode == DoubleFormattingMode.OnesPlaceFormatting)
            {
                // Round to 0 decimal places if value is greater than or equal to 1. Otherwise round to 3 significant digits.
                valueNumber = Math.Abs(valueNumber) >= 1 ? MathUtility.RoundToSignificantDigits(valueNumber, 0) : MathUtility.RoundToSignificantDigits(valueNumber, 3);
                // Ones-place mode changes _digits to fit each value, so formatting this formatter
                // has a side effect on its own state.
                UpdateNumberOfDigitsBasedOnValue(valueNumber);
            }

            double scaledValue = UpdateUnit(valueNumber);
            int exponent = 0;
            // Infinity cannot go through the log10-based power-of-three scaling, so it takes the
            // general-formatter path along with the fixed-precision modes.
            if (double.IsInfinity(scaledValue) || _formatMode == DoubleFormattingMode.DigitsOfPrecision || FormatMode == DoubleFormattingMode.None)
            {
                if (double.IsNaN(scaledValue))
                {
                    return Strings.NullValueStringForCursorsAndMeasurements;
                }

                string stringToReturn = GeneralFormatter.Format(scaledValue, args);
                if (MetricValueFormat == MetricValueFormat.ValueWithPrefix)
                {
                    AddPrefixToFormattedString(ref stringToReturn);
                }
                return stringToReturn;
            }

            if (!_formatMode.HasSignificantDigitsOrOnesPlaceFormatting())
            {
                InstrumentFrameworkEventSource.Log.UnsupportedFormattingMode(_formatMode);
                return Strings.DoubleNullValueStringForCursorsAndMeasurements;
            }

            // Check NaN
            if (double.IsNaN(scaledValue))
            {
                return Strings.DoubleNullValueStringForCursorsAndMeasurements;
            }

            // Do not scale the value to a power of 3 if the only supported entry prefix is metric none.
            bool shouldScaleToPowerOfThree = Units.SupportedEntryPrefixes.Count() != 1 || Units.SupportedEntryPrefixes.First() != MetricPrefix.MetricNone;
            // Zero is skipped because log10(0) is negative infinity and would make the exponent
            // meaningless.
            if (scaledValue != 0 && shouldScaleToPowerOfThree)
            {
                ScaleToPowerOfThreeExponent(ref scaledValue, ref exponent);
            }

            string formattedString = FormatString(scaledValue, exponent, args);

            return formattedString;
        }

        /// <inheritdoc />
        protected override Freezable CreateInstanceCore()
        {
            return new DoubleValueFormatter(DoubleFormattingMode.SignificantDigits, 5, true, new MetricUnits(InstrumentFramework.Units.None));
        }
        /// <summary>
        /// Example: DigitsOfPrecision with 2 digits and 3 before the decimal gives "{0:000.00}";
        /// with -1 before the decimal it gives "N2"; significant-digit modes give "G" plus the
        /// digit count.
        /// </summary>
        private static string GetGeneralFormatString(DoubleFormattingMode mode, int digits, int numberOfDigitsBeforeDecimal)
        {
            if (mode.HasSignificantDigitsOrOnesPlaceFormatting() || mode == DoubleFormattingMode.None)
            {
                return "G" + digits;
            }
            else if (mode == DoubleFormattingMode.DigitsOfPrecision && numberOfDigitsBeforeDecimal == -1)
            {
                return  "N" + digits;
            }

            int numTotalDigits = digits + numberOfDigitsBeforeDecimal;
            const int DecimalPlaceholder = 1;
            // The decimal point fills the extra slot in both paddings: ".00" is padded right to
            // digits+1 characters, then left to total+1 characters with leading zeros.
            return "{0:" + ".".PadRight(digits + DecimalPlaceholder, '0')
                           .PadLeft(numTotalDigits + DecimalPlaceholder, '0') + "}";
        }

        /// <summary>
        /// Cached zero strings for lengths 0 to 9, so the common padding does not allocate; longer
        /// lengths build a new string.
        /// </summary>
        private static readonly string[] _stringOfZeros =
        {
             string.Empty,
             "0",
             "00",
             "000",
             "0000",
             "00000",
             "000000",
             "0000000",
             "00000000",
             "000000000"
        };

        private static string GetStringOfZeros(int length)
        {
            if (length < _stringOfZeros.Length)
            {
                return _stringOfZeros[length];
            }
            else
            {
                return new string('0', length);
            }
        }

        private static int CountDigitsFromUnitsPlace(double number)
        {
            // Get the absolute value of number
            number = Math.Abs(number);

            // Find the number of digits from the units place to the left of the decimal place.
            if (number < 1)
            {
                return 0;
            }
            else
            {
                // Example: 123.4 has exponent 2 and so 3 digits before the decimal point.
                return MetricUnitsUtility.GetExponent(number) + 1;
            }
        }

        private void UpdateNumberOfDigitsBasedOnValue(double currentValue)
        {
            if (double.IsNaN(currentValue))
            {
                return;
            }

            _digits = CountDigitsFromUnitsPlace(currentValue);
            if (_digits == 0)
            {
                _digits = DefaultDigits;
            }
            GeneralFormatter = new GeneralFormatter(GeneralFormatString);
        }

        private void ScaleValue<TData>(ref TData value)
        {
            double valueAsDouble = Convert.ToDouble(value);
            valueAsDouble /= Units.ValueMultiplier;
            value = (TData)Convert.ChangeType(valueAsDouble, typeof(TData));
        }

        private void ScaleToPowerOfThreeExponent(ref double scaledValue, ref int exponent)
        {
            // Example with _digits 3: 999.6 first gives exponent 2, but rounded to 3 digits it
            // becomes 1000, so the exponent is worked out again as 3 before snapping to a multiple
            // of three.
            exponent = (int)Math.Floor(Math.Log10(Math.Abs(scaledValue)));

            if (!double.IsInfinity(scaledValue))
            {
                // The ±10 shift moves the interim scale nearer to 1 before the division, which
                // likely keeps very large or very small magnitudes inside the double range.
                int exponentChange = exponent == 0 ? 0 : exponent / Math.Abs(exponent) * -10;

                double initialScale = Math.Pow(10, exponent + exponentChange);
                double scalingScale = Math.Pow(10, 1 - _digits - exponentChange);

                // Find the number of digits after scaling. If there are 4 digits, instead scale up to 3 and then 2 more exponents later.
                double tempNum = Math.Round(scaledValue / initialScale / scalingScale, MidpointRounding.AwayFromZero);
                tempNum *= initialScale;
                tempNum *= scalingScale;
                exponent = (int)Math.Floor(Math.Log10(Math.Abs(tempNum)));

                // Round exponent down to the nearest power of 3
                int powerOfThreeScale = (int)Math.Floor(exponent / 3.0);
                exponent = powerOfThreeScale * 3;

                // Scale down to scientific notation
                double doubleScale = Math.Pow(10, powerOfThreeScale);
                // Dividing three times by 10^k is the same as dividing by 10^(3k), but each step
                // stays in range where 10^(3k) alone could overflow or underflow.
                scaledValue /= doubleScale;
                scaledValue /= doubleScale;
                scaledValue /= doubleScale;
            }
        }

        private string FormatString(double scaledValue, int exponent, ValuePresenterArgs args)
        {
            int numDigitsToDisplay = _digits;
            // A leading minus sign takes up characters, so it is added to the target length used
            // for trailing zero padding.
            numDigitsToDisplay += scaledValue < 0 ? args.Culture.NumberFormat.NegativeSign.Length : 0;

            // When displaying the double use the configured GeneralFormatter so as to utilize the formatting configuration to format the double to a string
            // for displaying purposes.
            string formattedString = scaledValue.ToString(GeneralFormatter.FormatString, args.Culture);
            bool hasDecimalSeparator = formattedString.Contains(args.Culture.NumberFormat.NumberDecimalSeparator);
            numDigitsToDisplay += hasDecimalSeparator ? args.Culture.NumberFormat.NumberDecimalSeparator.Length : 0;

            // Pads with zeros up to the requested digit count, adding a decimal separator first
            // when there is none; for example "1.2" with 3 digits becomes "1.20".
            if (_showTrailingZeros && numDigitsToDisplay > formattedString.Length)
            {
                if (!hasDecimalSeparator)
                {
                    formattedString += args.Culture.NumberFormat.NumberDecimalSeparator;
                    numDigitsToDisplay += args.Culture.NumberFormat.NumberDecimalSeparator.Length;
                }

                formattedString += GetStringOfZeros(numDigitsToDisplay - formattedString.Length);
            }

            if (exponent != 0)
            {
                // This will display the numeric value with the exponent appended at the end. Example: 1.234E-05
                formattedString = string.Format(args.Culture,
                                                "{0}E{1:" + args.Culture.NumberFormat.PositiveSign + "0#;" + args.Culture.NumberFormat.NegativeSign + "0#}",
                                                formattedString,
                                                exponent);
            }

            if (MetricValueFormat == MetricValueFormat.ValueWithPrefix)
            {
                AddPrefixToFormattedString(ref formattedString);
            }
            return formattedString;
        }

        private void AddPrefixToFormattedString(ref string formattedString)
        {
            // Get the correlating metric prefix from the exponent that should be multiplied with the existing number.
            MetricPrefix metrixPrefix = MetricUnitsUtility.MetricPrefixForExponent(MetricUnitsUtility.GetMetricExponent(1.0 / Units.ValueMultiplier));

            // do not add any prefix when there's no prefix to add
            if (metrixPrefix != MetricPrefix.MetricNone)
            {
                formattedString += $" {MetricUnitsUtility.StringForPrefix(metrixPrefix)}";
            }
        }
    }
}
