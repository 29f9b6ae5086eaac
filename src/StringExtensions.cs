namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// String Extensions
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Marks a string as being not localized. It does nothing but help semantically indicate that the string does not require localization.
        /// </summary>
        /// <param name="literal">The string to not localize</param>
        /// <returns>The string</returns>
        public static string NotLocalized(this string literal)
        {
            return literal;
        }

        /// <summary>
        /// Replaces first match.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>A new string that replaces the value within the Source.</returns>
        public static string ReplaceFirstMatch(this string source, string oldValue, string newValue)
        {
            // Uses the culture-sensitive IndexOf(string) overload. An empty oldValue matches at
            // index 0, so newValue is inserted at the front.
            var index = source.IndexOf(oldValue);
            if (index < 0)
            {
                return source;
            }
            // Only the first occurrence is replaced. For example, "a/b/a" with "a" replaced by "x"
            // gives "x/b/a".
            return source[0..index] + newValue + source[(index + oldValue.Length)..];
        }

        /// <summary>
        /// Gets the device name from channel source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The device name.</returns>
        public static string GetDeviceNameFromChannelSource(this string source)
        {
            // Empty entries are dropped, so "/Dev1//ai0" gives "Dev1". A null source throws.
            var tokens = source.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length < 1)
            {
                return string.Empty;
            }
            return tokens[0];
        }

        /// <summary>
        /// Gets the channel name from channel source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The channel name.</returns>
        public static string GetChannelNameFromChannelSource(this string source)
        {
            var tokens = source.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
            // A source with no channel part, such as "Dev1", gives an empty string. Only the
            // second segment is returned, so "Dev1/ai0/x" gives "ai0".
            if (tokens.Length < 2)
            {
                return string.Empty;
            }
            return tokens[1];
        }

        /// <summary>
        /// Gets the source name for device name and channel name.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="channelName">Name of the channel.</param>
        /// <returns>The name of the channel source.</returns>
        public static string GetSourceNameForDeviceNameAndChannelName(this string deviceName, string channelName)
        {
            // The inverse of the two getters above. "Dev1" and "ai0" give "Dev1/ai0". Null parts
            // format as empty strings.
            return string.Format("{0}{1}{2}", deviceName, '/', channelName);
        }

        /// <summary>
        /// Determines whether [is channel name fully qualified] [the specified channel name].
        /// </summary>
        /// <param name="channelName">Name of the channel.</param>
        /// <returns>True if the channel name is fully qualified.</returns>
        public static bool IsChannelNameFullyQualified(this string channelName)
        {
            if (channelName == null)
            {
                return false;
            }
            // Any '/' counts as qualified, even a leading or trailing one.
            return channelName.Contains('/');
        }
    }
}
