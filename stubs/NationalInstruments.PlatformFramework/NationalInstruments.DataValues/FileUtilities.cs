// Stand-in for NationalInstruments.DataValues.FileUtilities of the maker's data values assembly.
using System;
using System.Globalization;

namespace NationalInstruments.DataValues
{
    /// <summary>
    /// File name helpers.
    /// </summary>
    public static class FileUtilities
    {
        /// <summary>
        /// Fills in the keywords {Document}, {Year}, {Month}, {Day}, {Hour}, {Minute} and {Second} of a file name format.
        /// </summary>
        public static string ConvertFilenameWithKeywords(string format, DateTime time, string documentName)
        {
            return format
                .Replace("{Document}", documentName, StringComparison.Ordinal)
                .Replace("{Year}", time.ToString("yyyy", CultureInfo.InvariantCulture), StringComparison.Ordinal)
                .Replace("{Month}", time.ToString("MM", CultureInfo.InvariantCulture), StringComparison.Ordinal)
                .Replace("{Day}", time.ToString("dd", CultureInfo.InvariantCulture), StringComparison.Ordinal)
                .Replace("{Hour}", time.ToString("HH", CultureInfo.InvariantCulture), StringComparison.Ordinal)
                .Replace("{Minute}", time.ToString("mm", CultureInfo.InvariantCulture), StringComparison.Ordinal)
                .Replace("{Second}", time.ToString("ss", CultureInfo.InvariantCulture), StringComparison.Ordinal);
        }
    }
}
