using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The factory type for built-in unit sets.
    /// </summary>
    public static class UnitsFactory
    {
        /// <summary>
        /// Creates a set of <see cref="IUnits"/> that contains no metric prefixes.
        /// </summary>
        /// <param name="units">The units of measure. This cannot be null.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateIntegerUnits(Units units)
        {
            // No prefix scaling applies, so the entered value is shown in the base unit as it
            // stands.
            return new IntegerUnits(units);
        }

        /// <summary>
        /// Creates a set of units in SI units, with supported entry prefixes of all SI prefixes
        /// and no metric prefixes.
        /// </summary>
        /// <param name="units">The units of measure. This cannot be null.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateMetricUnits(Units units)
        {
            // A null prefix list is handed on to MetricUnits, which decides what "all SI prefixes"
            // means; this factory does not build the list.
            return new MetricUnits(units, null);
        }

        /// <summary>
        /// Creates a set of units in SI units, with supported entry prefixes equal to
        /// the <paramref name="supportedEntryPrefixes"/> and no metric prefixes.
        /// </summary>
        /// <param name="units">The units of measure. This cannot be null.</param>
        /// <param name="supportedEntryPrefixes">The supported entry prefixes. This cannot be null or empty.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateMetricUnits(Units units, IEnumerable<MetricPrefix> supportedEntryPrefixes)
        {
            // The list is passed through unchecked; the non-empty rule in the parameter docs is
            // not enforced here.
            return new MetricUnits(units, supportedEntryPrefixes);
        }

        /// <summary>
        /// Creates a set of units in SI units, with supported entry prefixes of all SI prefixes
        /// and prefix <paramref name="metricPrefix"/>.
        /// </summary>
        /// <param name="metricPrefix">The metric prefix. This cannot be null.</param>
        /// <param name="units">The units of measure. This cannot be null.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateMetricUnits(MetricPrefix metricPrefix, Units units)
        {
            // Same as the prefix-free overload but with a default display prefix; null again
            // defers the entry prefix list to MetricUnits.
            return new MetricUnits(metricPrefix, units, null);
        }

        /// <summary>
        /// Creates a set of units in SI units, with supported entry prefixes equal to
        /// <paramref name="supportedEntryPrefixes"/> and prefix <paramref name="metricPrefix"/>.
        /// </summary>
        /// <param name="metricPrefix">The metric prefix. This cannot be null.</param>
        /// <param name="units">The units of measure. This cannot be null.</param>
        /// <param name="supportedEntryPrefixes">The supported entry prefixes. This cannot be null or empty.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateMetricUnits(MetricPrefix metricPrefix, Units units, IEnumerable<MetricPrefix> supportedEntryPrefixes)
        {
            // Both the display prefix and the entry prefix list are given, so nothing is defaulted
            // at this level.
            return new MetricUnits(metricPrefix, units, supportedEntryPrefixes);
        }

        /// <summary>
        /// Creates a fraction of units in SI units, with supported entry prefixes of all SI prefixes
        /// and no metric prefixes.
        /// </summary>
        /// <param name="numeratorUnits">The units of measure in the numerator. This cannot be null.</param>
        /// <param name="denominatorUnits">The units of measure in the denominator. This cannot be null.</param>
        /// <param name="pinNumerator">If <c>true</c>, forces the numerator prefix to always be 1&#865; and the 
        /// denominator prefix to adjust to support the largest range.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateMetricUnits(Units numeratorUnits, Units denominatorUnits, bool pinNumerator)
        {
            // The fraction overloads take the numerator first and the denominator second; swapping
            // them inverts the displayed ratio.
            return new MetricUnits(numeratorUnits, denominatorUnits, pinNumerator);
        }

        /// <summary>
        /// Creates a fraction of units in SI units, with supported entry prefixes equal to
        /// <paramref name="supportedEntryPrefixes"/> and no default metric prefixes.
        /// </summary>
        /// <param name="numeratorUnits">The units of measure in the numerator. This cannot be null.</param>
        /// <param name="denominatorUnits">The units of measure in the denominator. This cannot be null.</param>
        /// <param name="pinNumerator">If <c>true</c>, forces the numerator prefix to always be 1&#865; and the 
        /// denominator prefix to adjust to support the largest range.</param>
        /// <param name="supportedEntryPrefixes">The supported entry prefixes. This cannot be null or empty.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateMetricUnits(Units numeratorUnits, Units denominatorUnits, bool pinNumerator, IEnumerable<MetricPrefix> supportedEntryPrefixes)
        {
            // MetricPrefix.None is passed explicitly so that this overload differs from the next
            // one only in the prefix list.
            return new MetricUnits(numeratorUnits, denominatorUnits, pinNumerator, MetricPrefix.None, supportedEntryPrefixes);
        }

        /// <summary>
        /// Creates a fraction of units in SI units, with supported entry prefixes of all SI prefixes
        /// and the defaults <paramref name="metricPrefix"/>.
        /// </summary>
        /// <param name="numeratorUnits">The units of measure in the numerator. This cannot be null.</param>
        /// <param name="denominatorUnits">The units of measure in the denominator. This cannot be null.</param>
        /// <param name="pinNumerator">If <c>true</c>, forces the numerator prefix to always be 1&#865; and the 
        /// denominator prefix to adjust to support the largest range.</param>
        /// <param name="metricPrefix">The metric prefix. This cannot be null.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateMetricUnits(Units numeratorUnits, Units denominatorUnits, bool pinNumerator, MetricPrefix metricPrefix)
        {
            // A null prefix list here means the same as in the single-unit overloads.
            return new MetricUnits(numeratorUnits, denominatorUnits, pinNumerator, metricPrefix, null);
        }

        /// <summary>
        /// Creates a fraction of units in SI units, with supported entry prefixes equal to
        /// <paramref name="supportedEntryPrefixes"/> and prefix <paramref name="metricPrefix"/>.
        /// </summary>
        /// <param name="numeratorUnits">The units of measure in the numerator. This cannot be null.</param>
        /// <param name="denominatorUnits">The units of measure in the denominator. This cannot be null.</param>
        /// <param name="pinNumerator">If <c>true</c>, forces the numerator prefix to always be 1&#865; and the 
        /// denominator prefix to adjust to support the largest range.</param>
        /// <param name="metricPrefix">The metric prefix. This cannot be null.</param>
        /// <param name="supportedEntryPrefixes">The supported entry prefixes. This cannot be null or empty.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateMetricUnits(Units numeratorUnits, Units denominatorUnits, bool pinNumerator, MetricPrefix metricPrefix, IEnumerable<MetricPrefix> supportedEntryPrefixes)
        {
            return new MetricUnits(numeratorUnits, denominatorUnits, pinNumerator, metricPrefix, supportedEntryPrefixes);
        }

        /// <summary>
        /// Creates a set of <see cref="IUnits"/> that displays the entered number as the
        /// numerator over 1<em>EngineeringUnit</em>. Use this to construct attributes
        /// for an instrument's specifications.
        /// 
        /// The entered number will not be normalized to a different unit. You can
        /// map the enum values of this class to your own enum with the <see cref="ValueMap" />.
        /// 
        /// Example Usage:
        /// <code>_driverHelper.AddPublicAttribute(new EnumAttribute&lt;Linearity&gt;(Comparison.LessThan, UnitsFactory.CreateSensitivityUnits(Units.ADUPerPascal), LinearityEnumValueMap(), "Attribute"));</code>
        /// </summary>
        /// <param name="engineeringUnits">The units of measure in the denominator. This cannot be null.</param>
        /// <param name="numerator">The units that appear in the numerator.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateSensitivityUnits(Units engineeringUnits, Units numerator = Units.MilliVolts)
        {
            // Argument order is swapped on purpose: the caller's engineering unit becomes the
            // denominator and the numerator defaults to millivolts, so Units.ADUPerPascal is shown
            // as mV over that unit. pinNumerator is false, so either prefix may change.
            return new MetricUnits(numerator, engineeringUnits, false);
        }

        /// <summary>
        /// Creates a set of <see cref="IUnits"/> that displays the entered number as 
        /// millivolability&#183;volt<sup>-1</sup>&#183;engineeringUnits<sup>-1</sup>
        /// Use this to construct attributes for an instrument's specifications
        /// 
        /// The entered number will not be normalized to a different unit. You can
        /// map the enum values of this class to your own enum with the <see cref="ValueMap" />.
        /// 
        /// Example Usage:
        /// <code>_driverHelper.AddPublicAttribute(new EnumAttribute&lt;RatiometricSensitivity&gt;(Comparison.LessThan, UnitsFactory.CreateRatiometricSensitivityUnits(Units.mV_V), RatiometricSensivityValueMap(), "Attribute"));</code>
        /// </summary>
        /// <param name="engineeringUnits">The units of measure in the denominator. This cannot be null.</param>
        /// <returns>An implementation of <see cref="IUnits" /> that corresponds to the given <see cref="Units">Units of Measure</see></returns>
        public static IUnits CreateRatiometricSensitivityUnits(Units engineeringUnits)
        {
            // The numerator is always millivolts per volt and only the denominator is chosen by
            // the caller; pinNumerator is false as in the sensitivity units.
            return new MetricUnits(Units.MilliVoltsPerVolt, engineeringUnits, false);
        }
    }
}
