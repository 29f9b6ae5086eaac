/*
 * Base for pin map services: it turns a pin map's connections into a lookup from source name to
 * site number to the connections at that site, ordered by pin name. Derived classes supply the pin
 * map and its state, and call PopulateConnectionsBySourceAndSite to rebuild the lookup.
 * ConnectionsBySourceAndSite returns whatever that call last stored, and null before the first
 * call.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.Common;
using NationalInstruments.InstrumentFramework.TestStandIntegration;
using NationalInstruments.Semiconductor.Specifications;


namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Implements the pin map service.
    /// </summary>
    public abstract class BasePinMapService : IPinMapService
    {
        /// <inheritdoc />
        public abstract IPinMap PinMap { get; }

        /// <inheritdoc />
        public abstract bool IsActive { get; }

        /// <inheritdoc />
        public abstract bool FileIsValid { get; }

        /// <inheritdoc />
        public abstract bool FileExists { get; }

        /// <inheritdoc />
        public abstract string FullFilePath { get; }

        /// <inheritdoc />
        public abstract bool ContainsSystemPins { get; }

        /// <inheritdoc />
        public abstract IEnumerable<string> Devices { get; }

        /// <inheritdoc />
        public abstract IEnumerable<int> Sites { get; }

        /// <inheritdoc />
        public abstract IEnumerable<IConnection> Connections { get; }

        /// <inheritdoc />
        public abstract event EventHandler ActivePinMapChanged;

        /// <inheritdoc />
        public IReadOnlyDictionary<string, IReadOnlyDictionary<int, IReadOnlyList<IConnection>>> ConnectionsBySourceAndSite => _connectionsBySourceAndSite;

        /// <inheritdoc />
        public abstract System.Threading.Tasks.Task WaitForLoadedAsync();

        /// <summary>
        /// Assigns <see cref="ConnectionsBySourceAndSite"/> for the given pin map.
        /// </summary>
        /// <param name="pinMap">The pin map with the information.</param>
        protected void PopulateConnectionsBySourceAndSite(IPinMap pinMap)
        {
            // A null pin map takes the null service's lookup rather than building one here.
            if (pinMap == null)
            {
                _connectionsBySourceAndSite = NullPinMapService.Instance.ConnectionsBySourceAndSite;
                return;
            }

            // SortedDictionary keeps site numbers in ascending order, and the inner lists stay
            // mutable so they can be sorted in place below.
            var connectionsSortedBySourceAndSite =
                new Dictionary<string, SortedDictionary<int, List<IConnection>>>();

            foreach (IConnection connection in pinMap.GetPinConnections)
            {
                var resourceName = connection.Instrument.GetResourceName();
                string channel = connection.Channel;

                // Connections that give the same source name share one entry in the outer
                // dictionary.
                var sourceName = resourceName.GetSourceNameForDeviceNameAndChannelName(channel);

                // Group connections by source.
                var connectionsBySite = connectionsSortedBySourceAndSite.GetOrAdd(sourceName);

                // Key the connection by each site. The key is a composite key of the instrument name and channel name.
                foreach (var siteNumber in connection.SiteNumbers)
                {
                    // A connection listed for several sites goes into the list of each of them, so
                    // a connection on sites 0 and 2 appears under both keys.
                    connectionsBySite.GetOrAdd(siteNumber).Add(connection);
                }
            }

            foreach (var kvp in connectionsSortedBySourceAndSite.Values)
            {
                foreach (var pinConnections in kvp.Values)
                {
                    // An ordinal comparison keeps the pin order independent of culture; for
                    // example, "A1" sorts before "a0" because uppercase letters have lower code
                    // points.
                    pinConnections.Sort(
                        (left, right) =>
                            string.Compare(left.Pin.Name, right.Pin.Name, StringComparison.Ordinal)
                    );
                }
            }

            // The same site lists are placed in read-only-typed containers, and the inner
            // SortedDictionary keeps the exposed site order ascending.
            var temp = new Dictionary<string, IReadOnlyDictionary<int, IReadOnlyList<IConnection>>>();
            foreach (var (key, sortedDictionary) in connectionsSortedBySourceAndSite)
            {
                var connectionsSortedBySiteAndSorted = new SortedDictionary<int, IReadOnlyList<IConnection>>();

                foreach (var (siteKey, connectionsBySite) in sortedDictionary)
                {
                    connectionsSortedBySiteAndSorted[siteKey] = connectionsBySite;
                }

                temp[key] = connectionsSortedBySiteAndSorted;
            }

            // The new lookup replaces the old one in a single assignment, made only after it is
            // fully built.
            _connectionsBySourceAndSite = temp;
        }

        private IReadOnlyDictionary<string, IReadOnlyDictionary<int, IReadOnlyList<IConnection>>> _connectionsBySourceAndSite;
    }
}
