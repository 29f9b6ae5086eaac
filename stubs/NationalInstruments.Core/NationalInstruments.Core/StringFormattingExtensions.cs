// Stand-in for the string helpers of NationalInstruments.Core in the maker's core assembly.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Helpers on strings.
    /// </summary>
    public static class StringFormattingExtensions
    {
        /// <summary>
        /// Formats the string with the arguments in the current culture.
        /// </summary>
        public static string FormatWithCurrentCulture(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Gets a hash of the string that stays the same from run to run, so that it can be logged in place of the string.
        /// </summary>
        public static int GetHashCodeForLogging(this string value)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(value ?? string.Empty));
            return BitConverter.ToInt32(hash, 0);
        }
    }
}
