/*
 * Converts numbers to base-ten exponents and to engineering exponents, which are multiples of
 * three, and maps between those exponents, MetricPrefix values and localized prefix strings. The
 * static constructor fills two parallel arrays once, holding twelve exponents from -21 to 12 and
 * their prefix strings. A MetricPrefix value is cast to int and used directly as an index into
 * both arrays, so its numeric values must match the array positions. Lookups from an exponent back
 * to a prefix use a linear search of the exponent array.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal static class MetricUnitsUtility
    {
        /// <summary>
        /// Upper bound of the search loop in IndexForMetricExponent; it must equal the length of
        /// both arrays.
        /// </summary>
        private const int KnownUnitCount = 12;

        private static readonly int[] _knownMetricExponents;
        private static readonly string[] _knownMetricUnitStrings;

        static MetricUnitsUtility()
        {
            // Position 7 holds exponent 0, which pairs with an empty string, meaning no prefix is
            // shown.
            _knownMetricExponents = new[] { -21, -18, -15, -12, -9, -6, -3, 0, 3, 6, 9, 12 };
            _knownMetricUnitStrings = new[]
            {
                Strings.Zepto, Strings.Atto, Strings.Femto, Strings.Pico, Strings.Nano, Strings.Micro, Strings.Milli,
                string.Empty, Strings.Kilo, Strings.Mega, Strings.Giga, Strings.Tera
            };
        }

        public static int GetExponent(double value)
        {
            // Floor gives the exponent of the leading digit. For example, -0.0042 becomes 0.0042,
            // Log10 gives about -2.38, and the floor is -3.
            return (int)Math.Floor(Math.Log10(Math.Abs(value)));
        }

        public static int GetMetricExponent(double value)
        {
            // Floors the base-ten exponent, then floors it again to a multiple of three, so
            // negative values round down. For example, 4700 gives 3.67, then 3, then 3, which is
            // kilo. A value of 0.00047 gives -3.33, then -4, then -1.33 floored to -2, times 3 is
            // -6, which is micro.
            return (int)(Math.Floor((int)Math.Floor(Math.Log10(Math.Abs(value))) / 3.0) * 3);
        }

        public static int GetSupportedMetricExponent(double value, int baseTenExponent)
        {
            // A base-ten exponent of -4 gives -4/3.0 = -1.33, floored to -2, times 3 is -6. A
            // result outside -21..12, such as 15, falls back to 0 on the next line.
            var exponent = baseTenExponent == 0
                   ? 0
                   : (int)(Math.Floor(baseTenExponent / 3.0) * 3);
            return (IndexForMetricExponent(exponent) == -1) ? 0 : exponent;
        }

        public static string StringForPrefix(MetricPrefix prefix)
        {
            // The array bounds are the only check, so a prefix value outside 0..11 throws
            // IndexOutOfRangeException.
            return _knownMetricUnitStrings[(int)prefix];
        }
        public static int ExponentForPrefix(MetricPrefix prefix)
        {
            return _knownMetricExponents[(int)prefix];
        }

        public static MetricPrefix MetricPrefixForExponent(int exponent)
        {
            MetricPrefix prefix;
            // The bool result is ignored, so an unsupported exponent yields MetricPrefix.None.
            TryGetMetricPrefixForExponent(exponent, out prefix);
            return prefix;
        }

        public static bool TryGetMetricPrefixForExponent(int exponent, out MetricPrefix prefix)
        {
            prefix = MetricPrefix.None;
            var index = IndexForMetricExponent(exponent);
            if (index >= 0)
            {
                prefix = (MetricPrefix)index;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clamps the exponent between the exponents of the first and last list entries, so the
        /// list must be ordered from smallest to largest. Only the exact AllEntryPrefixes instance
        /// skips clamping, because the test compares references. For example, with [Milli, Kilo] an
        /// exponent of 6 becomes min(6, 3) = 3, then max(3, -3) = 3. The result can fall between
        /// prefixes that are not in the list.
        /// </summary>
        internal static int CoerceIntoSupportedPrefixRange(int metricExponent, IList<MetricPrefix> supportedEntryPrefixes)
        {
            int desiredMetricExponent;
            if (supportedEntryPrefixes != MetricUnits.AllEntryPrefixes)
            {
                var minExp = ExponentForPrefix(supportedEntryPrefixes[0]);
                var maxExp = ExponentForPrefix(supportedEntryPrefixes[supportedEntryPrefixes.Count - 1]);
                desiredMetricExponent = Math.Min(metricExponent, maxExp);
                desiredMetricExponent = Math.Max(desiredMetricExponent, minExp);
            }
            else
            {
                desiredMetricExponent = metricExponent;
            }
            return desiredMetricExponent;
        }

        /// <summary>
        /// Returns the array position of an exact match, or -1 when the exponent is not one of the
        /// twelve.
        /// </summary>
        private static int IndexForMetricExponent(int exponent)
        {
            int index = -1;
            for (var i = 0; i < KnownUnitCount; ++i)
            {
                if (exponent == _knownMetricExponents[i])
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
    }
}
