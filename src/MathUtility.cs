using System;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Common utility methods for math operations
    /// </summary>
    public static class MathUtility
    {
        /// <summary>
        /// Ensures that the specified value is between the minimum and maximum values by
        /// returning a value between those minimum and maximum values.
        /// </summary>
        /// <typeparam name="TNumericType">The numeric type to work with.</typeparam>
        /// <param name="minimum">The minimum value.</param>
        /// <param name="maximum">The maximum value.</param>
        /// <param name="value">The value to check.</param>
        /// <returns>A value between the minimum and the maximum values.</returns>
        public static TNumericType CoerceIntoRange<TNumericType>(TNumericType minimum, TNumericType maximum, TNumericType value)
            where TNumericType : struct, IComparable<TNumericType>
        {
            // Same coercion, discarding whether the value was changed.
            return CoerceIntoRange(minimum, maximum, value, out _);
        }

        /// <summary>
        /// Ensures that the specified value is between the minimum and maximum values by
        /// returning a value between those minimum and maximum values.
        /// </summary>
        /// <typeparam name="TNumericType">The numeric type to work with.</typeparam>
        /// <param name="minimum">The minimum value.</param>
        /// <param name="maximum">The maximum value.</param>
        /// <param name="value">The value to check.</param>
        /// <param name="coerced">If true, the returned value is the minimum or maximum value;
        /// otherwise false will be returned when the value is not coerced and the value is returned.
        /// </param>
        /// <returns>A value between the minimum and the maximum values.</returns>
        public static TNumericType CoerceIntoRange<TNumericType>(TNumericType minimum, TNumericType maximum, TNumericType value, out bool coerced)
            where TNumericType : struct, IComparable<TNumericType>
        {
            // Cleared first so every return path, including NaN, reports it.
            coerced = false;

            // Return if the value is NaN
            if (double.NaN.Equals(value))
            {
                // NaN passes through unchanged and is not reported as coerced; only a double NaN
                // matches, since Equals compares the boxed type too.
                return value;
            }

            // Check if value is less than minimum
            if (value.CompareTo(minimum) < 0)
            {
                // Minimum is checked first, so with minimum above maximum a low value returns
                // minimum.
                coerced = true;
                return minimum;
            }

            // Check if value is greater than maximum
            if (value.CompareTo(maximum) > 0)
            {
                coerced = true;
                return maximum;
            }

            return value;
        }

        /// <summary>
        /// Returns the next highest power of two. For example:
        /// NextHighestPowerOfTwo(4)     -> 4   
        /// NextHighestPowerOfTwo(0)     -> 0   
        /// NextHighestPowerOfTwo(1)     -> 1   
        /// NextHighestPowerOfTwo(2)     -> 2   
        /// NextHighestPowerOfTwo(3)     -> 4   
        /// NextHighestPowerOfTwo(5)     -> 8   
        /// NextHighestPowerOfTwo(32768) -> 32768
        /// NextHighestPowerOfTwo(32769) -> 65536
        /// </summary>
        /// <param name="value">The value.</param>
        public static int NextHighestPowerOfTwo(double value)
        {
            // Rounds log2 up; for 5, log2 is about 2.32, ceiling 3, giving 8. A value of 0 gives a
            // log of negative infinity, and the cast of Pow's result yields 0.
            var powerOfTwo = Math.Ceiling(Math.Log(value, 2));
            // Results above int.MaxValue do not fit the int cast.
            return (int)Math.Pow(2, powerOfTwo);
        }

        /// <summary>
        /// Rounds the specified value to the specified number of fractional digits, with midpoints rounded away from zero.
        /// Returns the value unmodified if digits is greater than 15.
        /// Negative digits round to tens, hundreds and so on.
        /// Examples:
        /// RoundToSignificantDigits(12345.6789, 1) == 12345.7
        /// RoundToSignificantDigits(54321, -2) == 54300
        /// RoundToSignificantDigits(-421, -1) == -420
        /// RoundToSignificantDigits(66, -1) == 70
        /// RoundToSignificantDigits(66, 0) == 66
        /// RoundToSignificantDigits(98.66978565, 22) == 98.66978565
        /// </summary>
        /// <param name="value">Value to round.</param>
        /// <param name="digits">Number of fractional digits; negative values round to the left of the decimal point.</param>
        [SuppressMessage("Usage", "CA2248:Provide correct 'enum' argument to  'Enum.HasFlag'", Justification = "Explicit check for number of digits")]
        public static double RoundToSignificantDigits(double value, int digits)
        {
            // Prevent error passed down
            if (digits > 15)
            {
                // Math.Round throws for more than 15 fractional digits, so larger requests return
                // the value unrounded.
                return value;
            }

            if (digits >= 0)
            {
                return Math.Round(value, digits, MidpointRounding.AwayFromZero);
            }

            // digits < 0: We do the same division before and after rounding to prevent floating-point arithmetic loss during the Round.
            var scaleFactor = Math.Pow(10, Math.Abs(digits));
            // For digits -2, 54321 / 100 = 543.21, rounds to 543, times 100 gives 54300.
            return Math.Round(value / scaleFactor, MidpointRounding.AwayFromZero) * scaleFactor;
        }
    }
}
