using Grpc.Net.Client;
using NationalInstruments.Core;
using NationalInstruments.Grpc.Device;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Used to create and store grpc channels/sessions for connections to grpc servers, to allow for reuse.
    /// </summary>
    [Export(typeof(IGrpcDeviceServerConnector))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal sealed class GrpcDeviceServerConnector : IGrpcDeviceServerConnector
    {
        private readonly INetworkRequester _networkRequester;

        /// <summary>
        /// Maps each server to its one in-flight connection attempt so concurrent callers share a
        /// result; always accessed under a lock on the dictionary itself.
        /// </summary>
        private readonly Dictionary<GrpcDeviceServerIdentifier, NITaskCompletionSource<GrpcServerConnectionInfo>> _connectingServers =
            new Dictionary<GrpcDeviceServerIdentifier, NITaskCompletionSource<GrpcServerConnectionInfo>>();

        internal GrpcDeviceServerConnector(INetworkRequester requester)
        {
            _networkRequester = requester;
        }

        /// <summary>
        /// A parameterless constructor for the GrpcDeviceServerConnector required for MEF composition.
        /// </summary>
        public GrpcDeviceServerConnector()
            : this(new NetworkRequester())
        {
        }

        /// <inheritdoc/>
        public async Task<string> ResolveHostnameAsync(string hostname)
        {
            var resolvedName = hostname;

            try
            {
                var hostEntry = await _networkRequester.ResolveHostnameAsync(hostname).ConfigureAwait(true);
                resolvedName = hostEntry.HostName;

                if (string.IsNullOrEmpty(resolvedName))
                {
                    // When DNS returns no host name, falls back to the first address as text, and
                    // then to the input, so a non-empty input never comes back empty.
                    resolvedName = hostEntry.AddressList?.Select(a => a.ToString()).FirstOrDefault() ?? hostname;
                }
            }
            catch (SocketException)
            {
                // The operation took too long to complete, or there was a failure reported by the underlying gRPC library 
                // Note: this behaviour is expected in particular in ipv6-only networks with a DNS server lacking AAAA record support
                // as it will in particular cause DeviceCentral to show no devices in the dropdown (as the underlying SocketException will
                // be considered a HardwareException in HardwareDiscovery). This is an intentional behaviour to avoid refactoring / breaking
                // changes in the code base, and the fact that this only affects a known combination of network and DNS server config.
            }

            return resolvedName;
        }

        /// <inheritdoc/>
        public async Task<GrpcServerConnectionInfo> GetServerConnectionInfoAsync(GrpcDeviceServerIdentifier server)
        {
            // The default identifier names no real endpoint, so connecting to it is rejected up
            // front.
            Verifier.VerifyArgument(server, server != GrpcDeviceServerIdentifier.Default, nameof(server), "Cannot connect to default GrpcDeviceServerIdentifier.");

            var (existingTask, newConnectionCompletionSource) = CheckAndAddExistingConnectionTasks(server);
            // Another caller is already connecting to this server; wait for its outcome, including
            // its exception, instead of opening a second channel.
            if (existingTask is not null)
            {
                // return the result from the task which is either in progress or has completed
                return await existingTask.Task;
            }

            GrpcServerConnectionInfo connectionInfo;

            try
            {
                connectionInfo = await GetServerInfoCoreAsync(server);
            }
            catch (Exception e)
            {
                // Signals any awaiters that an exception was encountered during connection.
                newConnectionCompletionSource.SetException(e);

                // Re-throw the exception so the caller can perform any error handling
                throw;
            }
            finally
            {
                // remove the task so any future attempt does not use a task that resulted in an exception
                lock (_connectingServers)
                {
                    // Removal runs on success and failure alike, so the next request opens a fresh
                    // connection rather than reusing a finished or failed attempt.
                    _connectingServers.Remove(server);
                }
            }

            // Signals any awaiters that the task completed on this thread before setting the result.
            newConnectionCompletionSource.SetResult(connectionInfo);

            return connectionInfo;
        }

        /// <inheritdoc/>
        public async Task<GrpcServerConnectionInfo> GetUpdatedServerInfoAsync(GrpcDeviceServerInfo info)
        {
            // Shares the same in-flight dictionary as new connections, so a refresh and a connect
            // for one server never run at once.
            var (existingTask, newConnectionCompletionSource) = CheckAndAddExistingConnectionTasks(info.Server);
            if (existingTask is not null)
            {
                // return the result from the task which is either in progress or has completed
                return await existingTask.Task;
            }

            // Get the available devices on the server.
            // If DeviceCentral lost connection with the server, the gRPC calls may throw an exception.
            GrpcServerConnectionInfo connectionInfo;
            try
            {
                var (status, devices, software) = await GetServerDevicesAndSoftwareAsync(info.SessionClient);
                connectionInfo = new GrpcServerConnectionInfo(info.Server, info.Channel, info.SessionClient, devices, software, status);
            }
            catch (Exception e)
            {
                // Signals any awaiters that an exception was encountered during the refresh.
                newConnectionCompletionSource.SetException(e);
                throw;
            }
            finally
            {
                // Removed on success and failure alike, so a failed refresh does not hold back the next.
                lock (_connectingServers)
                {
                    _connectingServers.Remove(info.Server);
                }
            }

            newConnectionCompletionSource.SetResult(connectionInfo);

            return connectionInfo;
        }

        private (NITaskCompletionSource<GrpcServerConnectionInfo> existingConnectionTask, NITaskCompletionSource<GrpcServerConnectionInfo> newConnectionCompletionSource) CheckAndAddExistingConnectionTasks(GrpcDeviceServerIdentifier server, [CallerMemberName] string taskName = "")
        {
            NITaskCompletionSource<GrpcServerConnectionInfo> taskCompletionSource = null;
            NITaskCompletionSource<GrpcServerConnectionInfo> newConnectionCompletionSource = null;

            lock (_connectingServers)
            {
                /*  Determine if there's already a task to get info from the server. This will happen when multiple callers
                    *  are trying to connect with the same server while the original connection call is still in progress. In that
                    *  case we want to wait for and return the  same results as the original caller instead of trying to
                    *  new connect to the server a second time.
                    */
                if (_connectingServers.TryGetValue(server, out taskCompletionSource))
                {
                    // and since our caller will the taskcompletionsource also return null for the comletion source,
                    // letting them know that they just need to wait for the first task to complete.
                    return (taskCompletionSource, null);
                }

                // Since we didn't find an existing task, create one that we will resolve completes after we perform the connect.
                newConnectionCompletionSource = new NITaskCompletionSource<GrpcServerConnectionInfo>(taskName);
                // The caller that receives the new source is the one that must complete it and
                // remove this entry.
                _connectingServers.Add(server, newConnectionCompletionSource);
                return (null, newConnectionCompletionSource);
            }
        }

        private async Task<GrpcServerConnectionInfo> GetServerInfoCoreAsync(GrpcDeviceServerIdentifier server)
        {
            // Lets HttpClient speak HTTP/2 without TLS, which the plain http address built below
            // needs for gRPC.
            AppContext.SetSwitch("System.Net.Http.SocketsHttpHandler.Http2UnencryptedSupport", true);
            var uriBuilder = new UriBuilder(Uri.UriSchemeHttp, server.Hostname, server.Port);

            var channel = GrpcChannel.ForAddress(uriBuilder.Uri, new GrpcChannelOptions
            {
                // Set max message size to infinity to handle large amounts of data.
                MaxReceiveMessageSize = null,
                MaxSendMessageSize = null
            });

            var sessionClient = new SessionUtilities.SessionUtilitiesClient(channel);

            // If DeviceCentral lost connection with the server, the gRPC calls may throw an exception.
            var (status, devices, software) = await GetServerDevicesAndSoftwareAsync(sessionClient);

            return new GrpcServerConnectionInfo(server, channel, sessionClient, devices, software, status);
        }

        private async Task<(global::Grpc.Core.Status status, IEnumerable<DeviceProperties> devices, IEnumerable<SoftwareProperties> software)> GetServerDevicesAndSoftwareAsync(
            SessionUtilities.SessionUtilitiesClient sessionClient)
        {
            // If DeviceCentral lost connection with the server, the gRPC calls may throw an exception.
            IEnumerable<DeviceProperties> devices = Enumerable.Empty<DeviceProperties>();
            IEnumerable<SoftwareProperties> software = Enumerable.Empty<SoftwareProperties>();
            global::Grpc.Core.Status status;
            try
            {
                var request = new EnumerateDevicesRequest();
                var enumerateSoftwareRequest = new EnumerateInstalledSoftwareRequest()
                {
                    IncludeHiddenPackages = true
                };
                var response = await _networkRequester.EnumerateDevicesAsync(sessionClient, request);
                var softwareResponse = await _networkRequester.EnumerateInstalledSoftwareAsync(sessionClient, enumerateSoftwareRequest);

                // Reaching here means both calls succeeded; on an RpcException the device and
                // software lists stay empty and the error status is returned instead of thrown.
                status = new global::Grpc.Core.Status(global::Grpc.Core.StatusCode.OK, String.Empty);
                devices = response.Devices;
                software = softwareResponse.Software;
            }
            catch (global::Grpc.Core.RpcException exception) // server aborted connection or call was aborted
            {
                status = exception.Status;
            }

            return (status, devices, software);
        }
    }
}
