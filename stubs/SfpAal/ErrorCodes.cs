// Stands in for the native analysis library: its error codes.
namespace SfpAal
{
    /// <summary>
    /// The error codes the analysis functions return. Zero is success.
    /// </summary>
    public static class ErrorCodes
    {
        /// <summary>
        /// Success.
        /// </summary>
        public const int Success = 0;

        /// <summary>
        /// A logarithmic ramp whose first or last value is zero, or whose ends differ in sign.
        /// </summary>
        public const int LogSweepsMustBeNonZero = -20140;

        /// <summary>
        /// Gets the message for an error code.
        /// </summary>
        public static string GetMessage(int errorCode)
        {
            switch (errorCode)
            {
                case LogSweepsMustBeNonZero:
                    return "Logarithmic sweeps must have non-zero ends of the same sign.";
                default:
                    return "Unknown error " + errorCode + ".";
            }
        }
    }
}
