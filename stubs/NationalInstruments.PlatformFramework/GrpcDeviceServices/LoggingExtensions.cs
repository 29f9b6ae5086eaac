// Stand-in for NationalInstruments.GrpcDeviceServices: the logging helper the framework calls.
using System;
using System.Security.Cryptography;
using System.Text;

namespace NationalInstruments.GrpcDeviceServices
{
    /// <summary>
    /// Helpers for logging values that must not be logged in plain text.
    /// </summary>
    public static class LoggingExtensions
    {
        /// <summary>
        /// Gets a hash of the value that stays the same from run to run, for logging in place of the value.
        /// </summary>
        public static string GetHashCodeForLogging(this string value)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(value ?? string.Empty));
            return Convert.ToHexString(hash, 0, 8);
        }
    }
}
