// Stand-in for NationalInstruments.Core.PlatformSupport of the maker's core assembly.
namespace NationalInstruments.Core
{
    /// <summary>
    /// Numeric helpers of the platform.
    /// </summary>
    public static class PlatformSupport
    {
        /// <summary>
        /// Gets whether the value is not a number.
        /// </summary>
        public static bool IsNaN(double value) => double.IsNaN(value);
    }
}
