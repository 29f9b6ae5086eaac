using System.Collections.Generic;
using System.Globalization;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Compares channels.
    /// </summary>
    public sealed class ChannelComparer : IComparer<IChannel>
    {
        /// <summary>
        /// Sites are compared as ints, so this value sorts below every other negative site; Compare
        /// special-cases it so NULL-site channels go last.
        /// </summary>
        private const int NullSite = -32768;

        private IPinMapService _pinMapService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelComparer" /> class.
        /// </summary>
        /// <param name="pinMapService">The pin map used for comparison.</param>
        public ChannelComparer(IPinMapService pinMapService)
        {
            _pinMapService = pinMapService;
        }

        /// <summary>
        /// Compares two <see cref="IChannel"/> objects and returns a value that indicates whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first <see cref="IChannel"/> to compare.</param>
        /// <param name="y">The second <see cref="IChannel"/> to compare.</param>
        /// <returns>An integer value that indicates the relative order of the <see cref="IChannel"/> objects being compared.</returns>
        /// <remarks>Without a valid pin map the channels are compared by index. Otherwise channels with non-negative sites
        /// are compared by site and go before channels with negative sites. The "NULL" site is represented by -32768.
        /// Channels on the same site are compared by pin name, channels on the NULL site by index.</remarks>
        public int Compare(IChannel x, IChannel y)
        {
            // first deal with null objects (Not site information. Just the object).
            if (x == null && y == null)
            {
                return 0;
            }

            // Null channels sort before any non-null channel, so a sorted list starts with its
            // nulls.
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // Now compare channel indexes. Not all channels can be indexed.
            int indexResult = 0;
            if (x is BaseChannel xChannel && y is BaseChannel yChannel)
            {
                // The index difference is cast to int; channels that are not BaseChannel on either
                // side leave it at 0 and compare equal by index.
                indexResult = (int)(xChannel.Index.CurrentValue - yChannel.Index.CurrentValue);
            }

            // Without a valid pin map the site and pin values are not used, so ordering is by
            // index alone.
            if (!_pinMapService.FileIsValid)
            {
                return indexResult;
            }

            int xSite = (int)x.PinSiteConfiguration.Site.CurrentValue;
            int ySite = (int)y.PinSiteConfiguration.Site.CurrentValue;
            if (xSite != ySite)
            {
                // Non-negative sites sort ascending, e.g. site 1 against site 3 gives -2.
                if (xSite >= 0 && ySite >= 0)
                {
                    // simplest case - both sites exist and don't match.
                    return xSite - ySite;
                }
                else if (xSite >= 0)
                {
                    // A channel with a site goes before one whose site is negative.
                    return -1;
                }
                else if (ySite >= 0)
                {
                    return 1;
                }
                else
                {
                    // Both sites are negative and differ: -1 goes before the NULL site, so the
                    // order is sites 0..n, then -1, then NULL.
                    switch (xSite)
                    {
                        case NullSite:
                            return 1;

                        case -1:
                            return -1;

                        default:
                            // Any other negative site is reported, then ordered by plain
                            // difference.
                            Log.Assert(0u, false, $"Site value {xSite} is not valid.");
                            return xSite - ySite;
                    }
                }
            }

            // If sites are the same, compare by pin name
            if (xSite != NullSite)
            {
                // Pin names on a shared site compare case-sensitively under the current UI
                // culture, so the order can change with the user's language.
                return string.Compare(x.PinSiteConfiguration.Pin.CurrentValue, y.PinSiteConfiguration.Pin.CurrentValue, false, CultureInfo.CurrentUICulture);
            }
            else
            {
                // fall back to index compare for channels on the NULL site.
                return indexResult;
            }
        }
    }
}
