/*
 * Keeps one shared, lock-guarded cache of a loaded pin map. It holds the sites, instruments,
 * connections, per-group channel lists, a system-pin flag, the full file path and the time of the
 * last load. TryParse reloads only when no cache exists or a refresh is forced, and turns any load
 * failure into false. RefreshPinMap clears the cache, loads the file, then fills the fields in
 * dependency order. TryValidate loads a file only to report errors and leaves the cache alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework
{
    public sealed class PinMapParser
    {
        #region Static Members

        private static readonly PinMapParser Singleton = new PinMapParser();
        private static object syncObject = new object();

        /// <summary> Gets the PinMapParser singleton. </summary>
        public static PinMapParser Instance
        {
            get { return Singleton; }
        }

        public static bool PinAwareEnabled
        {
            get
            {
                // Uses the cache when present, so this reads the configured file only the first
                // time or after the cache was cleared.
                return PinSiteAwarePreferences.IsPinSiteAwareViewEnabled &&
                       Instance.TryParse(PinSiteAwarePreferences.FilePath, false);
            }
        }

        #endregion

        #region Member Variables

        private bool cacheExists;
        private bool containsSystemPins;
        /// <summary>
        /// Starts at the time the singleton is built and moves to the current time on each load
        /// that gets past reading the file.
        /// </summary>
        private PrecisionDateTime lastModifiedTimeStamp = PrecisionDateTime.Now;
        private string pinMapFullFilePath = string.Empty;
        private IEnumerable<int> sites = Enumerable.Empty<int>();
        private IEnumerable<Semiconductor.Specifications.IInstrument> instruments = Enumerable.Empty<Semiconductor.Specifications.IInstrument>();
        private IEnumerable<IConnection> connections = Enumerable.Empty<IConnection>();
        private IReadOnlyDictionary<string, List<string>> channelGroups = new Dictionary<string, List<string>>();

        #endregion

        #region Construct/Destruct

        private PinMapParser()
        {
        }

        #endregion

        #region Public Properties

        /// <summary> Gets the collection of sites. </summary>
        public IEnumerable<int> Sites
        {
            get { lock (syncObject) return sites; }
        }

        /// <summary> Gets the collection of device names. </summary>
        public IEnumerable<string> Devices
        {
            get { lock (syncObject) return instruments.Select(instrument => instrument.GetResourceName()); }
        }

        /// <summary> Gets the collection of pin connections. </summary>
        public IEnumerable<IConnection> Connections
        {
            get { lock (syncObject) return connections; }
        }

        public bool HasNoExpandedChannels
        {
            // True when the last loaded map gave no DC power channel groups.
            get { return ChannelGroups.Count == 0; }
        }

        /// <summary> Gets the last modified time stamp. </summary>
        public PrecisionDateTime LastModifiedTimeStamp
        {
            get { lock (syncObject) return lastModifiedTimeStamp; }
        }

        /// <summary> Gets whether system pins are present. </summary>
        public bool PinMapContainsSystemPins
        {
            get { lock (syncObject) return containsSystemPins; }
        }

        /// <summary> Gets the full file path. </summary>
        public string PinMapFullFilePath
        {
            get { lock (syncObject) return pinMapFullFilePath; }
        }

        private IReadOnlyDictionary<string, List<string>> ChannelGroups
        {
            get { lock (syncObject) return channelGroups; }
        }

        #endregion

        #region Public Methods

        ///<summary> Attempts to parse the specified pinmap and update all computed properties. </summary>
        public bool TryParse(string filePath, bool forceRefresh)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                // An empty path is always a failure; with forceRefresh it also clears the cache,
                // so later readers see no sites, instruments or connections.
                if (forceRefresh)
                {
                    InvalidateCache();
                }

                return false;
            }

            lock (syncObject)
            {
                try
                {
                    // With a cache present and no forced refresh, true is returned without reading
                    // filePath at all, even if it names a different file from the cached one.
                    if (!cacheExists || forceRefresh)
                    {
                        RefreshPinMap(filePath);
                    }

                    return true;
                }
                catch
                {
                    // Any exception from loading ends here; because RefreshPinMap cleared the
                    // cache first, a file that fails to load leaves the cache empty.
                    return false;
                }
            }
        }

        ///<summary> Attempts to validate a pinmap where validation errors get removed. </summary>
        public ValidationResult TryValidate(string filePath)
        {
            lock (syncObject)
            {
                try
                {
                    var pinMapLoader = new PinMapLoader();
                    PinMap pinMap = pinMapLoader.LoadPinMap(filePath);
                    // The loaded map is discarded; success only means the loader raised nothing.
                    return ValidationResult.Success;
                }
                catch (Exception ex) when (ExceptionHelper.ShouldExceptionBeCaught(ex))
                {
                    // Exceptions that ExceptionHelper rules out are not caught and reach the
                    // caller; the rest become a failed result carrying their message.
                    var validationResult = new ValidationResult(ex.Message);
                    return validationResult;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Resets the cached lists, system-pin flag and path, and marks the cache as absent; the
        /// channel groups and the time stamp are left as they are.
        /// </summary>
        internal void InvalidateCache()
        {
            sites = Enumerable.Empty<int>();
            instruments = Enumerable.Empty<Semiconductor.Specifications.IInstrument>();
            connections = Enumerable.Empty<IConnection>();
            containsSystemPins = false;
            pinMapFullFilePath = string.Empty;
            cacheExists = false;
        }

        private static IReadOnlyDictionary<string, List<string>> GetChannelGroups(IEnumerable<Semiconductor.Specifications.IInstrument> instruments)
        {
            var result = new Dictionary<string, List<string>>();

            foreach (Semiconductor.Specifications.IInstrument instrument in instruments)
            {
                if (instrument is NIDCPowerInstrument dcpowerInstrument)
                {
                    // Groups are merged by key across instruments. For instrument SMU1 with group
                    // G holding channels 0 and 1, G gains SMU1/0 and SMU1/1, and a second
                    // instrument's G channels are appended after them. Instruments of other types
                    // add nothing.
                    foreach (KeyValuePair<string, IEnumerable<int>> channelGroup in dcpowerInstrument.ChannelGroups)
                    {
                        var channels = new List<string>();
                        channelGroup.Value.ForEach(channel => channels.Add(dcpowerInstrument.Name + "/" + channel));

                        if (!result.ContainsKey(channelGroup.Key))
                        {
                            result[channelGroup.Key] = new List<string>();
                        }
                        result[channelGroup.Key].AddRange(channels);
                    }
                }
            }

            return result;
        }
        
        private void RefreshPinMap(string filePath)
        {
            // Cleared first so that if LoadPinMap throws, no data from the previous file remains
            // and cacheExists stays false.
            InvalidateCache();

            var pinMapLoader = new PinMapLoader();
            PinMap pinMap = pinMapLoader.LoadPinMap(filePath);

            // Order matters in the assignment of properties below
            sites = pinMap.GetSites;
            instruments = pinMap.GetInstruments;
            connections = pinMap.GetPinConnections;
            // Instruments must already be assigned, since the channel groups are computed from
            // them.
            channelGroups = GetChannelGroups(instruments);
            cacheExists = true;
            lastModifiedTimeStamp = PrecisionDateTime.Now;

            // Reads the Connections property, so connections must be set first; the lock is
            // re-entered on the same thread, which Monitor allows.
            CacheInformationForSystemPins();
            pinMapFullFilePath = LongPath.GetFullPath(filePath);
        }

        private void CacheInformationForSystemPins()
        {
            foreach (var connection in Connections)
            {
                // Any connection whose site numbers include -1 sets the flag and stops the scan;
                // otherwise the flag is cleared.
                if (connection.SiteNumbers.Contains(-1))
                {
                    containsSystemPins = true;
                    return;
                }
            }

            containsSystemPins = false;
        }

        #endregion
    }
}
