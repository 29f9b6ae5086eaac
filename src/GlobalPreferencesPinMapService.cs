/*
 * Exposes the pin map named by the global pin/site-aware preferences as a lazily loaded,
 * process-wide cache. TryParse is the entry point: it loads a file through RefreshPinMap.
 * RefreshPinMap clears the cache with InvalidateCache, fills the sites, instruments, connections
 * and system-pin flag, and raises ActivePinMapChanged. All cache fields are guarded by the static
 * _syncObject, and each path that changes the cache raises the event while still holding that
 * lock. TryValidate parses a file without touching the cache.
 */
using Microsoft.CodeAnalysis;
using NationalInstruments.Semiconductor.Specifications;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Concrete implementation of <see cref="BasePinMapService"/> that uses <see cref="PinSiteAwarePreferences.FilePath"/> and <see cref="PinSiteAwarePreferences.IsPinSiteAwareViewEnabled"/> to expose the active
    /// pin map.
    /// </summary>
    public sealed class GlobalPreferencesPinMapService : BasePinMapService
    {
        private static readonly GlobalPreferencesPinMapService _singleton = new GlobalPreferencesPinMapService();

        /// <summary>
        /// Static lock shared by every cache read and write; Monitor is reentrant, so RefreshPinMap
        /// can read Connections while holding it.
        /// </summary>
        private static readonly object _syncObject = new object();

        /// <summary>
        /// Access to the service.
        /// </summary>
        public static GlobalPreferencesPinMapService Instance => _singleton;

        /// <summary>
        /// Set once RefreshPinMap has filled the cache; while it is true, a non-forced TryParse
        /// returns without reloading, whatever path it is given.
        /// </summary>
        private bool _cacheExists;

        /// <summary>
        /// Set when a load throws; it blocks the lazy reload in TryParse until a forced refresh or
        /// InvalidateCache clears it.
        /// </summary>
        private bool _lastParseFailed;

        private string _pinMapFullFilePath = string.Empty;

        private IPinMap _pinMap;

        private IEnumerable<int> _sites = Enumerable.Empty<int>();

        private IEnumerable<Semiconductor.Specifications.IInstrument> _instruments = Enumerable.Empty<Semiconductor.Specifications.IInstrument>();

        private IEnumerable<IConnection> _connections = Enumerable.Empty<IConnection>();

        private bool _containsSystemPins;

        /// <inheritdoc/>
        public override bool IsActive => PinSiteAwarePreferences.IsPinSiteAwareViewEnabled;

        /// <inheritdoc/>
        public override bool FileIsValid => IsActive && TryParse(PinSiteAwarePreferences.FilePath, false);

        /// <inheritdoc/>
        public override bool FileExists => IsActive && Core.IO.LongPathFile.Exists(PinSiteAwarePreferences.FilePath);

        /// <inheritdoc/>
        public override IPinMap PinMap => _pinMap;

        /// <inheritdoc/>
        public override IEnumerable<int> Sites
        {
            get
            {
                lock (_syncObject)
                {
                    return _sites;
                }
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<string> Devices
        {
            get
            {
                lock (_syncObject)
                {
                    // Maps each cached instrument to its resource name; the Select runs only when
                    // the caller enumerates the result.
                    return _instruments.Select((instrument) => instrument.GetResourceName());
                }
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<IConnection> Connections
        {
            get
            {
                lock (_syncObject)
                {
                    return _connections;
                }
            }
        }

        /// <inheritdoc/>
        public override bool ContainsSystemPins
        {
            get
            {
                lock (_syncObject)
                {
                    return _containsSystemPins;
                }
            }
        }

        /// <inheritdoc/>
        public override string FullFilePath
        {
            get
            {
                lock (_syncObject)
                {
                    return _pinMapFullFilePath;
                }
            }
        }

        /// <inheritdoc cref="BasePinMapService.ActivePinMapChanged"/>
        public override event EventHandler ActivePinMapChanged;

        private GlobalPreferencesPinMapService()
        {
        }

        /// <summary>
        /// Attempts to set the <see cref="GlobalPreferencesPinMapService"/> to be associated with the specified pin map file at <paramref name="filePath"/>. If the file cannot be parsed, the existing pin map will be kept.
        /// </summary>
        /// <returns>True if the file was parsed successfully, false if there was an error.</returns>
        public bool TryParse(string filePath, bool forceRefresh)
        {
            // A null or empty path never loads anything; with forceRefresh it instead empties the
            // cache and tells subscribers the active pin map changed.
            if (string.IsNullOrEmpty(filePath))
            {
                if (forceRefresh)
                {
                    lock (_syncObject)
                    {
                        InvalidateCache();
                        NotifyActivePinMapChanged();
                    }
                }

                return false;
            }

            lock (_syncObject)
            {
                try
                {
                    // Example: with a cache built from file A, TryParse(B, false) returns true
                    // without reading B; only TryParse(B, true) reloads.
                    if (forceRefresh || (!_cacheExists && !_lastParseFailed))
                    {
                        RefreshPinMap(filePath);
                    }

                    return !_lastParseFailed;
                }
                catch (Exception)
                {
                    // RefreshPinMap begins with InvalidateCache, so when the load itself throws,
                    // the old map is already cleared; subscribers are notified, and the flag stops
                    // lazy retries.
                    _lastParseFailed = true;

                    NotifyActivePinMapChanged();

                    return false;
                }
            }
        }

        /// <summary>
        /// Validates the given pin map by attempting to parse the file.
        /// </summary>
        public ValidationResult TryValidate(string filePath)
        {
            // Parses with a separate PinMapLoader and discards the result, so the cache and
            // _lastParseFailed stay as they are.
            lock (_syncObject)
            {
                try
                {
                    _ = new PinMapLoader().LoadPinMap(filePath);

                    return ValidationResult.Success;
                }
                catch (Exception e) when (Core.ExceptionHelper.ShouldExceptionBeCaught(e))
                {
                    // Exceptions that ExceptionHelper does not allow to be caught propagate; the
                    // others become a failed result carrying their message.
                    return new ValidationResult(e.Message);
                }
            }
        }

        /// <inheritdoc/>
        public override Task WaitForLoadedAsync()
        {
            // Loading runs synchronously inside TryParse, so there is nothing to await.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Resets every cached value and both flags, so the next non-forced TryParse with a valid
        /// path loads again.
        /// </summary>
        private void InvalidateCache()
        {
            _sites = Enumerable.Empty<int>();
            _instruments = Enumerable.Empty<Semiconductor.Specifications.IInstrument>();
            _connections = Enumerable.Empty<IConnection>();
            _containsSystemPins = false;
            _pinMapFullFilePath = string.Empty;
            _pinMap = null;
            PopulateConnectionsBySourceAndSite(_pinMap);

            _cacheExists = false;
            _lastParseFailed = false;
        }

        /// <summary>
        /// Clears first, so that a load that throws leaves no data from the previous file; the full
        /// path is recorded before loading.
        /// </summary>
        private void RefreshPinMap(string filePath)
        {
            InvalidateCache();

            _pinMapFullFilePath = Core.IO.LongPath.GetFullPath(filePath);

            var pinMap = new PinMapLoader().LoadPinMap(filePath);
            _pinMap = pinMap;

            PopulateConnectionsBySourceAndSite(_pinMap);

            _sites = pinMap.GetSites;
            _instruments = pinMap.GetInstruments;
            _connections = pinMap.GetPinConnections;
            _cacheExists = true;

            // Reads the Connections property, so it must follow the _connections assignment.
            _containsSystemPins = PinMapHelpers.ConnectionsContainSystemPins(Connections);

            // Raised after every field is filled, so handlers that read the properties see the new
            // map; handlers run while _syncObject is held.
            NotifyActivePinMapChanged();
        }

        private void NotifyActivePinMapChanged()
        {
            ActivePinMapChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
