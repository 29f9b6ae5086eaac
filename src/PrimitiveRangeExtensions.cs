using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Extensions for the IRange interface.
    /// </summary>
    public static class PrimitiveRangeExtensions
    {
        /// <summary>
        /// Gets the <see cref="IRange.GetMaximum"/> of the <see cref="IRange"/>.
        /// </summary>
        public static double GetMax(this NationalInstruments.Controls.Primitives.IRange range)
        {
            // Bounds that are neither double nor int come back as 0.
            return ForceDouble(range.GetMaximum());
        }

        /// <summary>
        /// Gets the <see cref="IRange.GetMinimum"/> of the <see cref="IRange"/>.
        /// </summary>
        public static double GetMin(this NationalInstruments.Controls.Primitives.IRange range)
        {
            return ForceDouble(range.GetMinimum());
        }

        /// <summary>
        /// Gets the difference between <see cref="IRange.GetMinimum"/> and <see cref="IRange.GetMaximum"/> of the <see cref="IRange"/>.
        /// </summary>
        public static double GetSpan(this NationalInstruments.Controls.Primitives.IRange range)
        {
            return range.GetMax() - range.GetMin();
        }

        /// <summary>
        /// Gets the average of the <see cref="IRange.GetMaximum"/> and <see cref="IRange.GetMinimum"/>.
        /// </summary>
        public static double GetMidpoint(this NationalInstruments.Controls.Primitives.IRange range)
        {
            return (range.GetMax() + range.GetMin()) / 2;
        }

        /// <summary>
        /// Determines whether the <paramref name="value"/> parameter is between <see cref="IRange.GetMinimum"/> and <see cref="IRange.GetMaximum"/> of the <see cref="IRange"/>.
        /// </summary>
        public static bool IsInsideRange(this NationalInstruments.Controls.Primitives.IRange range, double value)
        {
            return range.GetMin() <= value && value <= range.GetMax();
        }

        // Given a range and an immediate value between [0 and 1), returns a value
        // between the maximum and minimum values of the range.  This is
        // used by animations to do quick and dirty linear animations of a value
        // between the max and min.
        /// <summary>
        /// Returns a value between the maximum and minimum values of the <see cref="IRange"/>, given a value between [0 and 1).
        /// </summary>
        public static double GetRangeValueAtFraction(this NationalInstruments.Controls.Primitives.IRange range, double fractionFromMinToMax)
        {
            // For example, a range from 10 to 20 at fraction 0.25 gives 12.5. Fractions outside 0
            // to 1 extrapolate past the bounds.
            return range.GetMin() + fractionFromMinToMax * range.GetSpan();
        }

        /// <summary>
        /// Returns a value in the range of [0 and 1), given a value between the maximum and minimum values of the <see cref="IRange"/>.
        /// </summary>
        public static double GetFractionAcrossRange(this NationalInstruments.Controls.Primitives.IRange range, double value)
        {
            // A zero span divides by zero and gives infinity or NaN.
            return (value - range.GetMin()) / range.GetSpan();
        }

        /// <summary>
        /// Returns a value between the maximum and minimum values of the <see cref="IRange"/>,
        /// based upon the logic of the cliplic function.
        /// </summary>
        public static double CoerceWithinRange(this NationalInstruments.Controls.Primitives.IRange range, double value)
        {
            // Below the minimum snaps to the minimum and above the maximum snaps to the maximum.
            // NaN fails both tests and is returned as is.
            if (value < range.GetMin())
            {
                return range.GetMin();
            }
            else if (range.GetMax() < value)
            {
                return range.GetMax();
            }

            return value;
        }

        private static double ForceDouble(object boxedValue)
        {
            // boxedValue must not be null, or GetType throws.
            var valueType = boxedValue.GetType();
            if (valueType == typeof(double))
            {
                return (double)boxedValue;
            }
            else if (valueType == typeof(int))
            {
                return (int)boxedValue;
            }
            else
            {
                return 0;
            }
        }
    }
}
