// Stand-in for NationalInstruments.Utilities.VersionExtensions of the maker's platform.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace NationalInstruments.Utilities
{
    /// <summary>
    /// Reads versions written as major.minor.fix, a phase letter and a build, such as "1.0.0f0".
    /// </summary>
    public static class VersionExtensions
    {
        /// <summary>
        /// The phases in their order: development, alpha, beta, final.
        /// </summary>
        private const string Phases = "dabf";

        /// <summary>
        /// Parses the version; the phase and build form the revision, so that "1.0.0d0" comes before "1.0.0f0".
        /// </summary>
        public static Version Parse(string version)
        {
            var match = Regex.Match(version, @"^(\d+)\.(\d+)\.(\d+)([dabf])(\d+)$");
            if (!match.Success)
            {
                throw new FormatException($"'{version}' is not a version.");
            }

            int Number(int group) => int.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
            return new Version(Number(1), Number(2), Number(3), (Phases.IndexOf(match.Groups[4].Value[0]) * 10000) + Number(5));
        }
    }
}
