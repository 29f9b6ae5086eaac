using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface for double attributes.
    /// </summary>
    public interface IDoubleAttribute : IAttribute, IDoubleViewModelAttributeFactory
    {
        /// <summary>
        /// Gets/Sets the value of the double attribute.
        /// </summary>
        double CurrentValue { get; set; }

        /// <summary>
        /// Returns the minimum the attribute is in units of double
        /// </summary>
        double Minimum { get; }

        /// <summary>
        /// Returns the maximum the attribute is in units of double
        /// </summary>
        double Maximum { get; }

        /// <summary>
        /// Returns the interval the attribute steps in units of double
        /// </summary>
        double Interval { get; set; }

        /// <summary>
        /// Returns the <see cref="IUnits"/> of the attributes in string form
        /// </summary>
        IUnits Units { get; }

        /// <summary>
        /// Returns the formatter of the values within the array
        /// </summary>
        INumericValueFormatter ValueFormatter { get; }

        /// <summary>
        /// Returns the value in string form
        /// </summary>
        string FormattedValue { get; }

        /// <summary>
        /// Returns the value in terms of the current value's supported metric prefix
        /// </summary>
        double MetricMultiplier { get; }

        /// <summary>
        /// Returns value for current value's supported metric prefix
        /// </summary>
        double MetricValue { get; }

        /// <summary>
        /// Returns the current value in string form along with the associated unit string
        /// </summary>
        string FormattedValueWithUnits { get; }

        /// <summary>
        /// Returns the current value in string form along with the associated unit string
        /// </summary>
        string FormattedUnits { get; }

        /// <summary>
        /// Change the format to FormattingDigitsOfPrecision
        /// </summary>
        /// <param name="metricPrefix"></param>
        /// <param name="digits"></param>
        /// <param name="numberOfDigitsBeforeDecimal"></param>
        void UpdateDigitsOfPrecisionFormat(Converters.MetricPrefix metricPrefix, int digits, int numberOfDigitsBeforeDecimal);

        /// <summary>
        /// Updates the formatting of the string which represents the double value as well as the formatting for the value capable of being coerced by the user
        /// </summary>
        /// <param name="mode"><see cref="DoubleFormattingMode"/></param>
        /// <param name="digits">the number representing the length of digits found in the format</param>
        /// <param name="showTrailingZeros">determines whether or not trailing zeros are shown</param>
        void UpdateFormatting(DoubleFormattingMode mode, int digits, bool showTrailingZeros);

        /// <summary>
        /// Updates the double range and value of the attribute
        /// </summary>
        /// <param name="value">the new value</param>
        /// <param name="minimum">the new minimum</param>
        /// <param name="maximum">the new maximum</param>
        /// <param name="units">the new <see cref="IUnits"/> the attribute should be in</param>
        void UpdateRangeAndValue(double value, double minimum, double maximum, IUnits units );

        /// <summary>
        /// Updates the double range of the attribute
        /// </summary>
        /// <param name="minimum">the new minimum</param>
        /// <param name="maximum">the new maximum</param>
        /// <param name="units">the units the attribute should be in</param>
        void UpdateRange(double minimum, double maximum, IUnits units);

        /// <summary>
        /// Updates the supported metric prefix for user entries
        /// </summary>
        /// <param name="supportedEntryPrefixes"></param>
        void UpdateSupportedEntryPrefixes(System.Collections.Generic.IEnumerable<Converters.MetricPrefix> supportedEntryPrefixes);
        
        /// <summary>
        /// Updates the double interval and causes a view model update
        /// </summary>
        void UpdateIntervalBasedOnCurrentValue();

        /// <summary>
        /// Coerces the value and updates the attribute
        /// </summary>
        /// <param name="value"></param>
        void CoerceAndUpdateValue(double value);

        /// <summary>
        /// Convert the value to a different Units
        /// </summary>
        void ConvertUnits(Units fromUnits, Units toUnits, UnitConverterDelegate converter);

        /// <summary>
        /// Illustrate the logarithmic sensitivity of a power and relative power quantity.
        /// </summary>
        void ConvertSensitivityUnits(Units numerator, Units fromUnits, Units toUnits, UnitConverterDelegate converter, bool ratiometric);

        /// <summary>
        /// Duplicate the double Attribute
        /// </summary>
        /// <returns>Duplicated DoubleAttribute</returns>
        IDoubleAttribute Duplicate();
    }
}
