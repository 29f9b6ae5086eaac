using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DataManagement;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides some useful helper methods for interacting with pin maps.
    /// </summary>
    public static class PinMapHelpers
    {
        /// <summary>
        /// Site number that marks a system pin, shared by all sites.
        /// </summary>
        private const int SystemPinSiteNumber = -1;
        /// <summary>
        /// Selected-site value meaning all sites, which matches every connection and channel.
        /// </summary>
        private const int AllSitesSiteNumber = -32768;

        /// <summary>
        /// Determines if the supplied IConnections contain any system pins
        /// </summary>
        /// <param name="connections">The list of IConnections to check</param>
        /// <remarks> This will return true if a single connection in <paramref name="connections"/> contains a system pin</remarks>
        /// <returns>Returns true if <paramref name="connections"/> contains a system pin</returns>
        public static bool ConnectionsContainSystemPins(IEnumerable<IConnection> connections)
        {
            foreach (IConnection connection in connections)
            {
                // An empty connections sequence returns false.
                if (connection.SiteNumbers.Contains(SystemPinSiteNumber))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if the supplied connection is for the supplied siteNumber, or a system pin
        /// </summary>
        /// <param name="connection">the connection to check</param>
        /// <param name="selectedSite">the site to check the connection against</param>
        /// <returns>Returns true if the connection is for the specified site or it is a system pin.</returns>
        public static bool IsSelectedSiteOrSystemPin(IConnection connection, int selectedSite)
        {
            // A connection whose site list contains the system pin number matches every selected
            // site.
            return selectedSite == AllSitesSiteNumber || 
                connection.SiteNumbers.Any(site => site == selectedSite || site == SystemPinSiteNumber);
        }

        /// <summary>
        /// Determines if the supplied <paramref name="channel"/> is for the supplied <paramref name="selectedSite"/>, or a system pin
        /// </summary>
        /// <param name="channel">The channel to check</param>
        /// <param name="selectedSite">the site to check the connection against</param>
        /// <returns>Returns true if the connection is for the specified site or it is a system pin.</returns>
        public static bool IsSelectedSiteOrSystemPin(IChannel channel, int selectedSite)
        {
            // A channel has one current site, compared directly with the selected site and the
            // system pin number.
            return selectedSite == AllSitesSiteNumber || 
                channel.PinSiteConfiguration.Site.CurrentValue == selectedSite ||
                channel.PinSiteConfiguration.Site.CurrentValue == SystemPinSiteNumber;
        }
    }
}
