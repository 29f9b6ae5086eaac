using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Encapsulates logic for comparing two channel names, so that attributes on a channel are displayed in an ascending order.
    /// </summary>
    /// <remarks>This type was created to workaround the limitation that instrument framework does not yet support non-ness,
    /// thus it operates on the assumption that the channels end with an ascending integer. Channels for devices with an
    /// ascending integer at the end of their names might result in weird ordering in the channel editor grid.
    /// If the channels do not end with an ascending integer the name ordering is done ordinally.</remarks>
    internal class ChannelNameComparer : IComparer<string>
    {
        #region IComparer<string> members

        /// <summary>
        /// Compares two channel names, so that attributes on a channel are displayed in an ascending order.
        /// </summary>
        /// <param name="channelName1">The first name to compare.</param>
        /// <param name="channelName2">The second name to compare.</param>
        /// <returns>A signed number indicating the relative values of x and y.</returns>
        public int Compare(string channelName1, string channelName2)
        {
            // The comparison is delegated so that this comparer and
            // ChannelOrderingUtility.CompareNames order names identically.
            return ChannelOrderingUtility.CompareNames(channelName1, channelName2);
        }

        #endregion
    }
}
