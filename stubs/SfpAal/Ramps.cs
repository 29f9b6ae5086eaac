// Stands in for the native analysis library: linear and logarithmic ramps.
using System;

namespace SfpAal
{
    /// <summary>
    /// Fills arrays with ramps from a first to a last value.
    /// </summary>
    public static class Ramps
    {
        /// <summary>
        /// Fills a linear ramp of count values from first to last, both included.
        /// </summary>
        /// <returns>An error code.</returns>
        public static int Ramp(int count, double first, double last, double[] ramp)
        {
            for (int index = 0; index < count; index++)
            {
                ramp[index] = count == 1 ? first : first + (last - first) * index / (count - 1);
            }

            return ErrorCodes.Success;
        }

        /// <summary>
        /// Fills a logarithmic ramp of count values from first to last, both included, with a constant ratio between
        /// neighbours: the framework asks for rampType 1 (logarithmic) and endValueMode 0 only.
        /// </summary>
        /// <returns>An error code; <see cref="ErrorCodes.LogSweepsMustBeNonZero"/> for a logarithmic ramp whose
        /// first or last value is zero or whose ends differ in sign.</returns>
        public static int RampWithRampType(int count, double first, double last, int endValueMode, int rampType, double[] ramp)
        {
            if (first == 0.0 || last == 0.0 || (first < 0.0) != (last < 0.0))
            {
                return ErrorCodes.LogSweepsMustBeNonZero;
            }

            for (int index = 0; index < count; index++)
            {
                ramp[index] = count == 1 ? first : first * Math.Pow(last / first, (double)index / (count - 1));
            }

            return ErrorCodes.Success;
        }
    }
}
