using System;
using NationalInstruments.InstrumentFramework.AALCSharpWrapper;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Used to generate arithmetic and logarithmic sequences.
    /// </summary>
    public static class SequenceGenerator
    {
        /// <summary>
        /// Passed as the ramp-type argument to the native routine.
        /// </summary>
        private const int Logarithmic = 1; // equivalent to SfpkAalConstLogarithmic in Sfp library
        /// <summary>
        /// Passed as the end-value mode argument to the native routine.
        /// </summary>
        private const int DoNotIncludeEndValues = 0; // equivalent to SfpkAalConstDoNotIncludeEndValues in Sfp library
        private const string MessageString = "Value outside supported range";
        private const string ValueName = "count";

        /// <summary>
        /// Generate a linear (arithmetic) sequence
        /// </summary>
        /// <param name="first">The first number (lower bound) in generated sequence.</param>
        /// <param name="last">The last number (upper bound) in generated sequence.</param>
        /// <param name="count">The number of points in generated sequence.</param>
        /// <returns>The linear sequence.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The <paramref name="count"/> is cast to <see cref="int"/> when calling the SFP AAL <see cref="SfpAalDll.Ramp" /> method, so we need
        /// to validate that it will not lose its value in the process.
        /// </exception>
        public static double[] GetLinearSequence(double first, double last, long count)
        {
            VerifyArgumentIsInRange(count, ValueName);

            // The native routine fills this array, so its length must equal the count passed as
            // int.
            double[] linearSequence = new double[count];
            SfpAalDll.Ramp((int)count, first, last, linearSequence);
            return linearSequence;
        }

        /// <summary>
        /// Generate a logarithmic sequence
        /// </summary>
        /// <param name="first">The first number (lower bound) in generated sequence.</param>
        /// <param name="last">The last number (upper bound) in generated sequence.</param>
        /// <param name="count">The number of points in generated sequence.</param>
        /// <returns>The logarithmic sequence.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The <paramref name="count"/> is cast to <see cref="int"/> when calling the SFP AAL <see cref="SfpAalDll.RampWithRampType" /> method, so we need
        /// to validate that it will not lose its value in the process.
        /// </exception>
        public static double[] GetLogarithmicSequence(double first, double last, long count)
        {
            VerifyArgumentIsInRange(count, ValueName);

            double[] logarithmicSequence = new double[count];
            SfpAalDll.RampWithRampType((int)count, first, last, DoNotIncludeEndValues, Logarithmic, logarithmicSequence);
            return logarithmicSequence;
        }

        private static void VerifyArgumentIsInRange(long value, string valueName)
        {
            // This only guards the cast to int. A negative count inside the int range still
            // reaches the array allocation, which throws OverflowException.
            if (value > int.MaxValue || value < int.MinValue)
            {
                throw new ArgumentOutOfRangeException(valueName, MessageString);
            }
        }
    }
}
