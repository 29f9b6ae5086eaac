using System;
using System.Text.RegularExpressions;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Encapsulates logic for comparing two channel names, so that attributes on a channel are displayed in an ascending order.
    /// </summary>
    /// <remarks>This type was created to workaround the limitation that instrument framework does not yet support non-ness,
    /// thus it operates on the assumption that the channels end with an ascending integer. Channels for devices with an
    /// ascending integer at the end of their names might result in weird ordering in the channel editor grid.
    /// If the channels do not end with an ascending integer the name ordering is done ordinally.</remarks>
    internal static class ChannelOrderingUtility
    {
        /// <summary>
        /// Compares two channel names, so that attributes on a channel are displayed in an ascending order.
        /// </summary>
        /// <param name="name1">The first name to compare.</param>
        /// <param name="name2">The second name to compare.</param>
        /// <returns>A signed number indicating the relative values of x and y.</returns>
        internal static int CompareNames(string name1, string name2)
        {
            string prefix1;
            string prefix2;
            ulong suffix1;
            ulong suffix2;

            // If either or both of the names does not end with an ascending number and have preceding characters
            // do a string comparison on the full display name, otherwise do a comparison on their suffixes.
            if (!TryParseNameAndNumber(name1, out prefix1, out suffix1) ||
                !TryParseNameAndNumber(name2, out prefix2, out suffix2))
            {
                // This falls back to a culture-sensitive string comparison. A name with no
                // trailing digits therefore compares to a numbered name by its full text.
                return name1.CompareTo(name2);
            }
            else
            {
                // Names with equal prefixes are ordered by numeric value, so "ch2" sorts before
                // "ch10".
                var result = prefix1.CompareTo(prefix2);
                if (result == 0)
                {
                    result = suffix1.CompareTo(suffix2);
                }

                return result;
            }
        }

        /// <summary>
        /// Tries to parse a supplied name into its prefix and suffix.
        /// </summary>
        /// <param name="name">The name to parse.</param>
        /// <param name="prefix">The non-number prefix of the name.</param>
        /// <param name="suffix">The number suffix of the name.</param>
        /// <returns>Whether or not the name was successfully parsed into its prefix and suffix.</returns>
        private static bool TryParseNameAndNumber(string name, out string prefix, out ulong suffix)
        {
            prefix = string.Empty;
            suffix = 0;
            // The lazy prefix lets the digit group take every trailing digit. For example, "ai012"
            // splits into "ai" and "012", which parses as 12.
            var match = Regex.Match(name, @"^(.*?)(\d+)$");
            if (!match.Success)
            {
                return false;
            }

            prefix = match.Groups[1].Value.ToString();
            string numString = match.Groups[2].Value;
            // Only the first MaxDigits digits are kept. Any later digits are dropped from the
            // numeric comparison, so long suffixes that differ only past that point compare equal
            // when their prefixes match.
            numString = numString.Substring(0, Math.Min(MaxDigits, numString.Length));

            // UInt64.MaxValue = 18,446,744,073,709,551,615 which has 20 digits.
            // A ulong can hold up to 19 decimal digits.
            suffix = UInt64.Parse(numString);
            return true;
        }

        /// <summary>
        /// The maximum number of digits to be parsed 
        /// from the trailing end of a driver API property name to be treated as an index from 1 
        /// for sorting and presentation in the UI. Any digits parsed beyond this amount will be
        /// treated as part of an alpha-numeric sort.
        /// </summary>
        private static readonly int MaxDigits = (int)Math.Log(ulong.MaxValue, 10);
    }
}
