/*
 * Keeps a shared registry of remote gRPC device servers and coordinates connecting to them,
 * refreshing them and removing them. All registry state sits in dictionaries guarded by one lock:
 * the known servers, when each server last failed, and one completion source per server for an
 * active connect and for an active refresh. The first caller for a server registers a completion
 * source and does the work, and it must complete that source. Later callers await the same source
 * and then read the stored result. Successful connects and refreshes add or update the discovery
 * back end and discovery system before device support is computed from the discovery catalog, and
 * failed attempts start a reconnect delay.
 */
using Grpc.Core;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.Internal
{
    [Export(typeof(IGrpcDeviceServerManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal sealed class GrpcDeviceServerManager : IGrpcDeviceServerManager
    {
        /// <summary>
        /// Guards every dictionary and the initialization flag below. C# lock is re-entrant, so
        /// methods that already hold it can call helpers such as InitializeServersIfNeeded and
        /// UpdateSuccessfulConnectionState that take it again.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Known servers and their latest info. An entry can be a working connection (StatusCode
        /// OK), a placeholder loaded from preferences, or the failed result of a refresh.
        /// </summary>
        private readonly Dictionary<GrpcDeviceServerIdentifier, GrpcDeviceServerInfo> _servers = new Dictionary<GrpcDeviceServerIdentifier, GrpcDeviceServerInfo>();

        /// <summary>
        /// UTC time of the last failed connect or refresh for each server.
        /// CheckValidityAndFindAlreadyConnectedServerInfo reads it to hold back new attempts for a
        /// while.
        /// </summary>
        private readonly Dictionary<GrpcDeviceServerIdentifier, DateTime> _failedConnections = new Dictionary<GrpcDeviceServerIdentifier, DateTime>();

        /// <summary>
        /// At most one completion source per server for an active connect. The caller that adds it
        /// owns it and must call SetResult or SetException. Other callers await it.
        /// </summary>
        private readonly Dictionary<GrpcDeviceServerIdentifier, NITaskCompletionSource<bool>> _connectionsInProgress = new Dictionary<GrpcDeviceServerIdentifier, NITaskCompletionSource<bool>>();

        /// <summary>
        /// Works like _connectionsInProgress, but for refreshes of servers that are already
        /// connected, so a refresh and a connect do not block each other.
        /// </summary>
        private readonly Dictionary<GrpcDeviceServerIdentifier, NITaskCompletionSource<bool>> _refreshConnectionsInProgress = new Dictionary<GrpcDeviceServerIdentifier, NITaskCompletionSource<bool>>();

        /// <summary>
        /// Set once the persisted server list has been copied into _servers, so preferences are
        /// read only once.
        /// </summary>
        private bool _hasInitializedServers;

        private readonly ICompositionHost _host;

        private readonly IGrpcDeviceServerDiscoveryBackEndFactory _backEndFactory;

        private readonly IGrpcDeviceServerConnector _serverConnector;

        private readonly IDiscoveryManager _discoveryManager;

        private readonly IDiscoveryCatalog _discoveryCatalog;

        private readonly ISupportedDevicesFilter _supportedDevicesFilter;

        private readonly IScheduledActivityManager _scheduledActivityManager;

        /// <summary>
        /// Length of the window after a failure during which unforced connects return a
        /// disconnected info without retrying. With 5000, a check 3000 ms after a failure is
        /// blocked, and a check at 6000 ms clears the record and allows a new attempt.
        /// </summary>
        internal int MillisecondsBeforeAttemptingReconnect { get; set; } = 5000;


        [ImportingConstructor]
        public GrpcDeviceServerManager(ICompositionHost host)
        {
            _host = host;
            _backEndFactory = host.GetSharedExportedValue<IGrpcDeviceServerDiscoveryBackEndFactory>();
            _serverConnector = host.GetSharedExportedValue<IGrpcDeviceServerConnector>();
            _discoveryManager = host.GetSharedExportedValue<IDiscoveryManager>();
            _discoveryCatalog = host.GetSharedExportedValue<IDiscoveryCatalog>();
            _supportedDevicesFilter = host.GetSharedExportedValue<ISupportedDevicesFilter>();
            _scheduledActivityManager = _host.GetSharedExportedValue<IScheduledActivityManager>();
        }

        public GrpcDeviceServerIdentifier DefaultServer
        {
            get
            {
                return GrpcDeviceServerPreferences.GetDefault();
            }
            set
            {
                GrpcDeviceServerPreferences.SetDefault(value);
            }
        }

        public Task<string> ResolveHostnameAsync(string hostname)
        {
            return _serverConnector.ResolveHostnameAsync(hostname);
        }

        /// <summary>
        /// Unforced connect: returns the stored info if the server is already connected, and skips
        /// the attempt if it failed within the reconnect window.
        /// </summary>
        public async Task<GrpcDeviceServerInfo> ConnectAsync(GrpcDeviceServerIdentifier server)
        {
            return await ConnectAsync(server, false);
        }

        /// <summary>
        /// Refreshes a server whose stored status is OK. In any other case it does a forced
        /// connect, which ignores the reconnect window.
        /// </summary>
        public async Task<GrpcDeviceServerInfo> RefreshServerInfoAsync(GrpcDeviceServerIdentifier server)
        {
            GrpcDeviceServerInfo updatedInfo;

            // Removes duplicate concurrent refreshes of one server. The first caller refreshes,
            // and the others wait for it and then read whatever it stored in _servers.
            async Task<GrpcDeviceServerInfo> UpdateConnectionInfo(GrpcDeviceServerIdentifier server, GrpcDeviceServerInfo existingInfo)
            {
                async Task<GrpcDeviceServerInfo> RefreshActiveConnectionCoreAsync(GrpcDeviceServerIdentifier server, GrpcDeviceServerInfo existingInfo)
                {
                    // The nested function assigns the outer updatedInfo through the closure as
                    // well as returning it.
                    GrpcServerConnectionInfo serverConnectionInfo = await _serverConnector.GetUpdatedServerInfoAsync(existingInfo);
                    if (serverConnectionInfo.Status.StatusCode == StatusCode.OK)
                    {
                        // The back end and the discovery system are refreshed first, so
                        // IdentifySupportedDevices reads catalog hardware after the refresh has
                        // run.
                        _backEndFactory?.RefreshBackEnd(server, serverConnectionInfo.Devices);
                        await _discoveryManager.RefreshSystemAsync(server.GetPersistentSystemId());
                        IEnumerable<IDeviceDescriptor> supportedDevices = IdentifySupportedDevices(serverConnectionInfo.Server);
                        updatedInfo = UpdateSuccessfulConnectionState(serverConnectionInfo, supportedDevices, true);
                    }
                    else
                    {
                        // On a failed refresh the back end is removed and the failed info is
                        // stored in _servers. This makes IsServerConnected return false, and the
                        // next refresh goes through the forced connect path.
                        if (_backEndFactory != null)
                        {
                            await _backEndFactory.RemoveBackEndAsync(server);
                        }
                        lock (_lock)
                        {
                            updatedInfo = UpdateFailedConnectionState(serverConnectionInfo, true);
                            _servers[server] = updatedInfo;
                        }
                    }

                    return updatedInfo;
                }

                (bool didFindOperationInProgress, NITaskCompletionSource<bool> refreshTaskCompletionSource) = DetectOperationInProgress(server, _refreshConnectionsInProgress);
                // A waiter gets the owner's exception if that refresh faulted. If it succeeded but
                // the server was removed in the meantime, the waiter gets a disconnected
                // Unavailable info.
                if (didFindOperationInProgress)
                {
                    await refreshTaskCompletionSource.Task;
                    lock (_lock)
                    {
                        if (!_servers.TryGetValue(server, out updatedInfo))
                        {
                            updatedInfo = GrpcDeviceServerInfo.CreateDisconnected(server, StatusCode.Unavailable);
                        }
                    }

                    return updatedInfo;
                }

                try
                {
                    // Same thread handling as connect completion: run inline on the UI thread,
                    // otherwise through RunBackgroundActivityAsync.
                    if (_scheduledActivityManager.IsUIThread)
                    {
                        updatedInfo = await RefreshActiveConnectionCoreAsync(server, existingInfo);
                    }
                    else
                    {
                        updatedInfo = await _scheduledActivityManager.RunBackgroundActivityAsync("RefreshActiveConnectionCoreAsync", () => RefreshActiveConnectionCoreAsync(server, existingInfo));
                    }
                }
                catch (Exception exception)
                {
                    lock (_lock)
                    {
                        // The entry is removed only if it is still this caller's source, so a
                        // source registered later by another caller is not dropped. The source is
                        // then faulted so that waiters see the same exception.
                        if (_refreshConnectionsInProgress.TryGetValue(server, out var possibleOldCompletionSource) && possibleOldCompletionSource == refreshTaskCompletionSource)
                        {
                            _refreshConnectionsInProgress.Remove(server);
                        }
                    }

                    refreshTaskCompletionSource.SetException(exception);
                    throw;
                }

                // The success and failure paths have already removed the in-progress entry by this
                // point. So a caller that arrives after this line starts a new refresh instead of
                // reusing the completed source.
                refreshTaskCompletionSource.SetResult(true);
                return updatedInfo;
            }


            bool isConnected;
            GrpcDeviceServerInfo existingInfo;
            // Only a stored entry with status OK takes the refresh path. Placeholders, failed
            // entries and unknown servers are connected instead.
            lock (_lock)
            {
                isConnected = _servers.TryGetValue(server, out existingInfo);
            }

            if (isConnected && existingInfo.StatusCode == StatusCode.OK)
            {
                updatedInfo = await UpdateConnectionInfo(server, existingInfo);
            }
            else
            {
                updatedInfo = await ConnectAsync(server, true);
            }
            return updatedInfo;
        }

        /// <summary>
        /// Returns a copy of the keys taken under the lock, so callers can enumerate it while the
        /// registry changes.
        /// </summary>
        public IEnumerable<GrpcDeviceServerIdentifier> GetAllServers()
        {
            lock (_lock)
            {
                InitializeServersIfNeeded();
                return _servers.Keys.ToList();
            }
        }

        /// <summary>
        /// Lazy iterator: each server's info is looked up when it is enumerated. Each lookup can
        /// also clear an expired failure record. Servers without a working connection yield a
        /// disconnected or uninitialized info.
        /// </summary>
        public IEnumerable<GrpcDeviceServerInfo> GetAllServerInfos()
        {
            IEnumerable<GrpcDeviceServerIdentifier> servers = GetAllServers();
            foreach (GrpcDeviceServerIdentifier server in servers)
            {
                (_, GrpcDeviceServerInfo serverInfo) = CheckValidityAndFindAlreadyConnectedServerInfo(server);
                yield return serverInfo;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for invalid servers and for any server whose stored status
        /// is not OK. No connection attempt is made.
        /// </summary>
        public GrpcDeviceServerInfo GetAlreadyConnectedServerInfo(GrpcDeviceServerIdentifier server)
        {
            (_, GrpcDeviceServerInfo foundInfo) = CheckValidityAndFindAlreadyConnectedServerInfo(server);
            if (foundInfo.StatusCode == StatusCode.OK)
            {
                return foundInfo;
            }

            throw new KeyNotFoundException($"Could not find an existing connection for {server.DisplayName}.");
        }

        public bool IsServerConnected(GrpcDeviceServerIdentifier server)
        {
            (bool _, GrpcDeviceServerInfo foundInfo) = CheckValidityAndFindAlreadyConnectedServerInfo(server);

            return foundInfo.StatusCode == StatusCode.OK;
        }

        /// <summary>
        /// Waits for any active connect or refresh first, ignoring their faults, so that cleanup
        /// does not race with an operation that would write the server back.
        /// </summary>
        public async Task RemoveServerAsync(GrpcDeviceServerIdentifier server)
        {
            await WaitForServerOperationInProgressAsync(server);

            InitializeServersIfNeeded();
            GrpcDeviceServerInfo serverInfo;
            lock (_lock)
            {
                // The preference entry is removed only for servers present in _servers. The
                // failure record is cleared in every case, so a server added again can be tried at
                // once.
                if (_servers.TryGetValue(server, out serverInfo))
                {
                    _servers.Remove(server);
                    GrpcDeviceServerPreferences.Remove(server);
                }
                _failedConnections.Remove(server);
            }

            await (_backEndFactory?.RemoveBackEndAsync(server) ?? Task.CompletedTask);

            // serverInfo stays null when the server was unknown. The channel is shut down only
            // after it has left the registry and its back end has been removed.
            if (serverInfo?.Channel != null)
            {
                await serverInfo.Channel.ShutdownAsync();
            }
        }

        /// <summary>
        /// forceReconnect lets the connect go ahead even during the reconnect window. Invalid or
        /// non-remote servers return at once in every case.
        /// </summary>
        private async Task<GrpcDeviceServerInfo> ConnectAsync(GrpcDeviceServerIdentifier server, bool forceReconnect)
        {
            GrpcDeviceServerInfo serverInfo;

            // Runs only after the connector reported OK. It registers the back end, waits for
            // first discovery, computes supported devices, and then stores the info and clears the
            // in-progress entry.
            async Task<GrpcDeviceServerInfo> CompleteSuccessfulConnectionAsync(GrpcServerConnectionInfo serverConnectionInfo)
            {
                _backEndFactory?.AddBackEnd(server, serverConnectionInfo.Devices);

                // Explicitly trigger the building of the discovery tree/graph structures to make sure that discovery is in a steady state before we
                // run the task completion source with the other tasks awaiting on the same connection as this call.
                await _discoveryManager.EnsureFirstDiscoveryAsync(server.GetPersistentSystemId());
                IEnumerable<IDeviceDescriptor> supportedDevices = IdentifySupportedDevices(serverConnectionInfo.Server);
                lock (_lock)
                {
                    // The server is added to preferences only the first time it is seen in
                    // _servers. Placeholders loaded from preferences are already keys, so they are
                    // not added again.
                    if (!_servers.ContainsKey(serverConnectionInfo.Server))
                    {
                        GrpcDeviceServerPreferences.Add(serverConnectionInfo.Server);
                    }
                    serverInfo = UpdateSuccessfulConnectionState(serverConnectionInfo, supportedDevices, false);
                }

                return serverInfo;
            }

            (bool isConnected, serverInfo) = CheckValidityAndFindAlreadyConnectedServerInfo(server);
            // The first tuple value is true only when no OK entry exists and no recent failure
            // blocks an attempt. So an unforced call returns an existing OK info, or a
            // disconnected info during the reconnect window, without contacting the server.
            if ((!isConnected && !forceReconnect) || !IsRemoteServerValid(server))
            {
                return serverInfo;
            }

            (bool didFindOperationInProgress, NITaskCompletionSource<bool> connectionTaskCompletionSource) = DetectOperationInProgress(server, _connectionsInProgress);
            // After the owner finishes, the waiter calls again without forcing. It then finds the
            // stored OK info or the fresh failure record instead of reconnecting. A faulted owner
            // rethrows here.
            if (didFindOperationInProgress)
            {
                await connectionTaskCompletionSource.Task;
                return await ConnectAsync(server, false);
            }

            try
            {
                GrpcServerConnectionInfo serverConnectionInfo = await _serverConnector.GetServerConnectionInfoAsync(server);
                if (serverConnectionInfo.Status.StatusCode == StatusCode.OK)
                {
                    // Complete the entire connection process on the UI thread to protect MonitoredPropertyHelper from threading issues.
                    // This is taken care of with RunBackgroundActivityAsync() whenever we're not already on the UI thread.
                    if (_scheduledActivityManager.IsUIThread)
                    {
                        serverInfo = await CompleteSuccessfulConnectionAsync(serverConnectionInfo);
                    }
                    else
                    {
                        serverInfo = await _scheduledActivityManager.RunBackgroundActivityAsync("CompleteSuccessfulConnectionAsync", () => CompleteSuccessfulConnectionAsync(serverConnectionInfo));
                    }
                }
                else
                {
                    // A failed connect records the failure time but leaves _servers unchanged. The
                    // returned info carries the failure status and no devices.
                    serverInfo = UpdateFailedConnectionState(serverConnectionInfo, false);
                }
            }
            catch (Exception exception)
            {
                lock (_lock)
                {
                    // The entry is removed only if this caller's source is still registered.
                    // Waiters then get the same exception through the faulted task.
                    if (_connectionsInProgress.TryGetValue(server, out var possibleOldCompletionSource) && possibleOldCompletionSource == connectionTaskCompletionSource)
                    {
                        _connectionsInProgress.Remove(server);
                    }
                }

                connectionTaskCompletionSource.SetException(exception);
                throw;
            }

            connectionTaskCompletionSource.SetResult(true);
            return serverInfo;
        }

        /// <summary>
        /// Stores the new info, clears the failure record, and removes the in-progress entry of the
        /// matching kind. The owner completes its source only after this, so waiters read the
        /// updated _servers.
        /// </summary>
        private GrpcDeviceServerInfo UpdateSuccessfulConnectionState(GrpcServerConnectionInfo serverConnectionInfo, IEnumerable<IDeviceDescriptor> supportedDevices, bool isRefresh)
        {
            GrpcDeviceServerInfo completedServerInfo;
            lock (_lock)
            {
                completedServerInfo = new GrpcDeviceServerInfo(serverConnectionInfo, supportedDevices);
                _servers[serverConnectionInfo.Server] = completedServerInfo;
                _failedConnections.Remove(serverConnectionInfo.Server);
                if (isRefresh)
                {
                    _refreshConnectionsInProgress.Remove(serverConnectionInfo.Server);
                }
                else
                {
                    _connectionsInProgress.Remove(serverConnectionInfo.Server);
                }
            }

            return completedServerInfo;
        }

        /// <summary>
        /// Records the failure time and clears the matching in-progress entry. It does not write
        /// _servers; the refresh path stores the returned info itself.
        /// </summary>
        private GrpcDeviceServerInfo UpdateFailedConnectionState(GrpcServerConnectionInfo serverConnectionInfo, bool isRefresh)
        {
            lock (_lock)
            {
                _failedConnections[serverConnectionInfo.Server] = DateTime.UtcNow;
                if (isRefresh)
                {
                    _refreshConnectionsInProgress.Remove(serverConnectionInfo.Server);
                }
                else
                {
                    _connectionsInProgress.Remove(serverConnectionInfo.Server);
                }
            }

            return new GrpcDeviceServerInfo(serverConnectionInfo, Enumerable.Empty<IDeviceDescriptor>());
        }

        /// <summary>
        /// Looking up and adding happen under one lock, so exactly one caller per server and
        /// dictionary gets false and becomes the owner of the new source.
        /// </summary>
        private (bool didFindOperation, NITaskCompletionSource<bool> operation) DetectOperationInProgress(GrpcDeviceServerIdentifier server, Dictionary<GrpcDeviceServerIdentifier, NITaskCompletionSource<bool>> operations)
        {
            bool didFindOperationInProgress = false;
            NITaskCompletionSource<bool> operation = null;
            lock (_lock)
            {
                if (operations.TryGetValue(server, out operation))
                {
                    didFindOperationInProgress = true;
                }
                else
                {
                    operation = new NITaskCompletionSource<bool>(nameof(DetectOperationInProgress));
                    operations.Add(server, operation);
                }
            }

            return (didFindOperationInProgress, operation);
        }

        private IEnumerable<IDeviceDescriptor> IdentifySupportedDevices(GrpcDeviceServerIdentifier server)
        {
            // Selects the catalog hardware whose derived server identifier equals this server. It
            // copies it into a list before passing it to the supported-devices filter.
            var hardwareOnRemoteSystem = _discoveryCatalog.Hardware.Where(x => GrpcDeviceServerIdentifier.FromDevice(x) == server).ToList();
            var devices = _supportedDevicesFilter.IdentifySupportedDevices(hardwareOnRemoteSystem);
            return devices;
        }

        private void InitializeServersIfNeeded()
        {
            lock (_lock)
            {
                if (_hasInitializedServers)
                {
                    return;
                }

                // TryAdd keeps any entry already present and ignores repeated identifiers, so a
                // server connected before initialization keeps its live info.
                foreach (var server in GrpcDeviceServerPreferences.GetAll())
                {
                    var info = GrpcDeviceServerInfo.Uninitialized;
                    _servers.TryAdd(server, info);
                }
                
                _hasInitializedServers = true;
            }
        }

        /// <summary>
        /// Returns whether a new connection attempt is allowed, along with the info to use. It
        /// returns an OK stored entry with false. During the reconnect window it returns a
        /// disconnected Unavailable info with false. Otherwise it returns that disconnected info
        /// with true and clears an expired failure record.
        /// </summary>
        private (bool isConnected, GrpcDeviceServerInfo serverInfo) CheckValidityAndFindAlreadyConnectedServerInfo(GrpcDeviceServerIdentifier server)
        {
            if (!IsRemoteServerValid(server))
            {
                return (false, GrpcDeviceServerInfo.Uninitialized);
            }

            lock (_lock)
            {
                InitializeServersIfNeeded();

                if (_servers.TryGetValue(server, out var info) && info.StatusCode == StatusCode.OK)
                {
                    // Marks the shared stored object as no longer new, so callers that get it
                    // through this path see IsNewConnection false.
                    info.IsNewConnection = false;
                    return (false, info);
                }

                GrpcDeviceServerInfo serverInfo = GrpcDeviceServerInfo.CreateDisconnected(server, StatusCode.Unavailable);

                if (_failedConnections.TryGetValue(server, out var lastFailedConnectionTime))
                {
                    // Don't create a new connection if we recently tried and failed to create the server.
                    if ((DateTime.UtcNow - lastFailedConnectionTime).TotalMilliseconds < MillisecondsBeforeAttemptingReconnect)
                    {
                        return (false, serverInfo);
                    }
                    else
                    {
                        _failedConnections.Remove(server);
                    }
                }

                return (true, serverInfo);
            }
        }

        private bool IsRemoteServerValid(GrpcDeviceServerIdentifier server)
        {
            return server.IsRemote && server.IsValid;
        }

        /// <summary>
        /// The sources are read under the lock but awaited outside it, so the operations they wait
        /// on can still take the lock to finish.
        /// </summary>
        private async Task WaitForServerOperationInProgressAsync(GrpcDeviceServerIdentifier server)
        {
            NITaskCompletionSource<bool> connectionTaskCompletionSource = null;
            NITaskCompletionSource<bool> refreshTaskCompletionSource = null;
            lock (_lock)
            {
                _connectionsInProgress.TryGetValue(server, out connectionTaskCompletionSource);
                _refreshConnectionsInProgress.TryGetValue(server, out refreshTaskCompletionSource);
            }

            if (connectionTaskCompletionSource != null)
            {
                try
                {
                    await connectionTaskCompletionSource.Task;
                }
                catch (Exception)
                {
                    // Guard against the operation having faulted since this may only be the cleanup - go ahead and complete the
                    // cleanup since we may just now be realizing that the connection is invalid.
                }
            }

            if (refreshTaskCompletionSource != null)
            {
                try
                {
                    await refreshTaskCompletionSource.Task;
                }
                catch (Exception)
                {
                    // Guard against the operation having faulted since this may only be the cleanup - go ahead and complete the
                    // cleanup since we may just now be realizing that the connection is invalid.
                }
            }
        }
    }
}
