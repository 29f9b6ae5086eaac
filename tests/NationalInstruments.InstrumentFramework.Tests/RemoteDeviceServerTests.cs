/*
 * Tests the gRPC device-server manager, connector and identifier against an in-process
 * DeviceServer serving fixed content, and tests the driver check on a remote server's installed
 * software. RemoteDeviceServer composes the framework's parts in a MEF container and gives them
 * one HostDiscovery, exported under every host contract they import. HostDiscovery records
 * registered back ends and runs them when a system is discovered. It builds content through the
 * registered resource-change services and keeps what is handed to the supported-devices filter, so
 * tests can inspect it. GatedRequester sits between the connector and the network, holding device
 * enumeration until opened, counting it and injecting failures. Tests in the collection share the
 * persisted server list and run one at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using GrpcDeviceServer;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Grpc.Device;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using static NationalInstruments.Grpc.Device.SessionUtilities;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// Remote gRPC device servers, against the stand-in server started in this process; and the driver plug-in's remote check.
    /// </summary>
    [Collection(RemoteDeviceServer.Collection)]
    public class RemoteDeviceServerTests
    {
        [Fact]
        public async Task ManagerConnectsListsAndPublishesTheServersDevicesAndSoftware()
        {
            // `await using` stops the in-process server when the test ends, after the finally
            // below has removed it from the manager.
            await using var server = await DeviceServer.StartAsync(RemoteDeviceServer.Content());
            using var framework = new RemoteDeviceServer();
            var id = await GrpcDeviceServerIdentifier.CreateAsync("127.0.0.1", server.Port, framework.Manager);
            try
            {
                // The connect result carries a status code instead of throwing; the devices and
                // software it lists come from Content().
                var info = await framework.Manager.ConnectAsync(id);

                Assert.Equal(StatusCode.OK, info.StatusCode);
                Assert.Equal(new[] { "Dev1", "Dev2" }, info.AllDevices.Select(d => d.Name));
                Assert.Equal("24.3.0", info.Software.Single(s => s.PackageId == "DriverPackage").PackageVersion);
                Assert.True(framework.Manager.IsServerConnected(id));
                // The channel stored for a connected server is the very object the connect
                // returned.
                Assert.Same(info.Channel, framework.Manager.GetAlreadyConnectedServerInfo(id).Channel);

                // The server's devices are published to discovery through a back end of their own.
                var backEnd = Assert.Single(framework.Discovery.RegisteredBackEnds.OfType<SystemApiDiscoveryBackEndBase>());
                // The back end is keyed by the identifier's persistent system id, which also keys
                // Discovered.
                Assert.Equal(id.GetPersistentSystemId(), backEnd.PersistentSystemId);
                // Discovered holds resource names, and these are the serial numbers from
                // Content(), not the device names Dev1 and Dev2.
                Assert.Equal(new[] { "01ABCDEF", "02ABCDEF" }, framework.Discovery.Discovered[id.GetPersistentSystemId()]);

                // Discovery marks them with their server, and only they are offered to the supported-devices filter.
                Assert.Equal(new[] { id, id }, framework.Discovery.Candidates.Select(GrpcDeviceServerIdentifier.FromDevice));
                // The local device carries no server marking, so FromDevice gives the shared
                // Default instance.
                Assert.Same(GrpcDeviceServerIdentifier.Default, GrpcDeviceServerIdentifier.FromDevice(framework.Discovery.LocalDevice));

                // A second connect reuses the connection.
                var again = await framework.Manager.ConnectAsync(id);
                Assert.Same(info.Channel, again.Channel);
                Assert.False(again.IsNewConnection);
            }
            finally
            {
                // Removal runs in finally so a failed assertion does not leave this server in the
                // saved list that other tests read; it also unregisters the server's back end.
                await framework.Manager.RemoveServerAsync(id);
            }

            Assert.Empty(framework.Discovery.RegisteredBackEnds);
            Assert.False(framework.Manager.IsServerConnected(id));
        }

        [Fact]
        public async Task TwoCallersAtOnceShareOneConnectionAndAFailureIsNotKept()
        {
            await using var server = await DeviceServer.StartAsync(RemoteDeviceServer.Content());
            var id = new GrpcDeviceServerIdentifier("127.0.0.1", server.Port);
            var requester = new GatedRequester();
            var connector = new GrpcDeviceServerConnector(requester);

            // Both calls start before the gate opens, so both wait on one pending attempt; the
            // single enumeration and the identical result prove the second joined the first.
            var first = connector.GetServerConnectionInfoAsync(id);
            var second = connector.GetServerConnectionInfoAsync(id);
            requester.Open();
            Assert.Same(await first, await second);
            Assert.Equal(1, requester.EnumerateDevicesCalls);

            // The finished attempt is not reused: the next caller connects anew.
            var third = await connector.GetServerConnectionInfoAsync(id);
            Assert.NotSame(await first, third);
            Assert.Equal(2, requester.EnumerateDevicesCalls);

            // Both callers of a failing attempt get its exception, and the next one tries again.
            requester.Close(new InvalidOperationException("lost"));
            var failing = connector.GetServerConnectionInfoAsync(id);
            var waiting = connector.GetServerConnectionInfoAsync(id);
            requester.Open();
            await Assert.ThrowsAsync<InvalidOperationException>(() => failing);
            await Assert.ThrowsAsync<InvalidOperationException>(() => waiting);
            // The retry after the failure gets through the completed gate and connects normally.
            Assert.Equal(StatusCode.OK, (await connector.GetServerConnectionInfoAsync(id)).Status.StatusCode);

            // So with a refresh: its failure reaches its caller, and the next refresh runs.
            var info = new GrpcDeviceServerInfo(third, Enumerable.Empty<IDeviceDescriptor>());
            requester.Close(new InvalidOperationException("lost"));
            var refreshing = connector.GetUpdatedServerInfoAsync(info);
            requester.Open();
            await Assert.ThrowsAsync<InvalidOperationException>(() => refreshing);
            // WaitAsync bounds the wait to ten seconds, so a refresh left waiting behind the
            // failed one fails the test instead of hanging it.
            Assert.Equal(StatusCode.OK, (await connector.GetUpdatedServerInfoAsync(info).WaitAsync(TimeSpan.FromSeconds(10))).Status.StatusCode);
        }

        [Fact]
        public async Task AServerThatDoesNotAnswerGivesItsStatusAndIsHeldBackForTheRetryInterval()
        {
            using var framework = new RemoteDeviceServer();
            // FreePort returns a port on which nothing listens, so the connect gets Unavailable.
            int port = RemoteDeviceServer.FreePort();
            var id = new GrpcDeviceServerIdentifier("127.0.0.1", port);

            var info = await framework.Manager.ConnectAsync(id);
            Assert.Equal(StatusCode.Unavailable, info.StatusCode);
            // ThrowOnError turns a failed status into a GrpcDeviceServerException whose message
            // names the status.
            Assert.Contains(nameof(StatusCode.Unavailable), Assert.Throws<GrpcDeviceServerException>(() => GrpcDeviceServerException.ThrowOnError(info)).Message);
            Assert.False(framework.Manager.IsServerConnected(id));
            // A server that failed to connect is not kept: lookup throws KeyNotFoundException, it
            // is not listed and no back end is registered.
            Assert.Throws<KeyNotFoundException>(() => framework.Manager.GetAlreadyConnectedServerInfo(id));
            Assert.DoesNotContain(id, framework.Manager.GetAllServers());
            Assert.Empty(framework.Discovery.RegisteredBackEnds);

            // The server now listens on the very port that failed before.
            await using var server = await DeviceServer.StartAsync(RemoteDeviceServer.Content(), port);
            try
            {
                // Within the retry interval the manager does not try again, although the server now answers.
                Assert.Equal(StatusCode.Unavailable, (await framework.Manager.ConnectAsync(id)).StatusCode);

                // A reconnect delay of zero lifts the hold, so the next connect reaches the
                // server, and ThrowOnError passes an OK result without throwing.
                framework.ManagerClass.MillisecondsBeforeAttemptingReconnect = 0;
                info = await framework.Manager.ConnectAsync(id);
                Assert.Equal(StatusCode.OK, info.StatusCode);
                GrpcDeviceServerException.ThrowOnError(info);
            }
            finally
            {
                await framework.Manager.RemoveServerAsync(id);
            }
        }

        [Fact]
        public async Task InvalidOrLocalServersAreNeverConnected()
        {
            using var framework = new RemoteDeviceServer();
            // FromJson accepts a host and port that the constructor would reject, producing an
            // identifier marked invalid.
            var invalid = GrpcDeviceServerIdentifier.FromJson(JObject.Parse(
                "{ \"Hostname\": \"not a host\", \"Port\": 0, \"HostnameIdentifier\": \"NOT A HOST\" }"));

            // The manager answers invalid and local identifiers with the shared Uninitialized info
            // without trying to connect.
            Assert.Same(GrpcDeviceServerInfo.Uninitialized, await framework.Manager.ConnectAsync(invalid));
            Assert.Same(GrpcDeviceServerInfo.Uninitialized, await framework.Manager.ConnectAsync(GrpcDeviceServerIdentifier.Default));
            // The connector itself rejects the local identifier; ThrowsAny admits
            // ArgumentException subclasses, and GetResult rethrows the original exception.
            Assert.ThrowsAny<ArgumentException>(() => new GrpcDeviceServerConnector().GetServerConnectionInfoAsync(GrpcDeviceServerIdentifier.Default).GetAwaiter().GetResult());
        }

        [Fact]
        public async Task TheServerListAndTheDefaultServerPersistInPreferences()
        {
            await using var server = await DeviceServer.StartAsync(RemoteDeviceServer.Content());
            await using var other = await DeviceServer.StartAsync(RemoteDeviceServer.Content());
            var id = new GrpcDeviceServerIdentifier("127.0.0.1", server.Port);
            var otherId = new GrpcDeviceServerIdentifier("127.0.0.1", other.Port);
            using (var framework = new RemoteDeviceServer())
            {
                // Servers a failed run of these tests left behind would decide the default.
                foreach (var leftOver in framework.Manager.GetAllServers().Where(s => s.Hostname == "127.0.0.1").ToList())
                {
                    await framework.Manager.RemoveServerAsync(leftOver);
                }

                // With leftovers removed, the first server connected becomes the default.
                await framework.Manager.ConnectAsync(id);
                await framework.Manager.ConnectAsync(otherId);
                Assert.Equal(id, framework.Manager.DefaultServer);
                // This default is set before disposal, so the next instance must read it back from
                // preferences.
                framework.Manager.DefaultServer = otherId;
            }

            // Each new RemoteDeviceServer composes a new manager, which loads the server list and
            // the default from preferences.
            using (var restarted = new RemoteDeviceServer())
            {
                // The saved servers come back unconnected.
                Assert.Contains(id, restarted.Manager.GetAllServers());
                Assert.Contains(otherId, restarted.Manager.GetAllServers());
                Assert.Equal(otherId, restarted.Manager.DefaultServer);
                Assert.False(restarted.Manager.IsServerConnected(id));

                await restarted.Manager.RemoveServerAsync(otherId);
                // Removing the default server makes the remaining saved server the default.
                Assert.Equal(id, restarted.Manager.DefaultServer);
                await restarted.Manager.RemoveServerAsync(id);
            }

            using (var again = new RemoteDeviceServer())
            {
                Assert.DoesNotContain(id, again.Manager.GetAllServers());
                // With no servers left, the default falls back to Default, and naming a server
                // that is not in the list as the default throws ArgumentException.
                Assert.Equal(GrpcDeviceServerIdentifier.Default, again.Manager.DefaultServer);
                Assert.Throws<ArgumentException>(() => again.Manager.DefaultServer = id);
            }
        }

        [Fact]
        public void IdentifierValidatesHostAndPortAndNamesTheServer()
        {
            // The constructor rejects a host name with spaces, port 0 and port 65536.
            Assert.Throws<ArgumentException>(() => new GrpcDeviceServerIdentifier("not a host", 1234));
            Assert.Throws<ArgumentException>(() => new GrpcDeviceServerIdentifier("host", 0));
            Assert.Throws<ArgumentException>(() => new GrpcDeviceServerIdentifier("host", 65536));

            // DisplayName leaves the port out only when it equals DefaultPort: "Host" for the
            // default port, "Host:1234" otherwise.
            Assert.Equal("Host", new GrpcDeviceServerIdentifier("Host", GrpcDeviceServerIdentifier.DefaultPort).DisplayName);
            Assert.Equal("Host:1234", new GrpcDeviceServerIdentifier("Host", 1234).DisplayName);

            // The identifier ignores case; the port counts.
            Assert.Equal(new GrpcDeviceServerIdentifier("host", 1234), new GrpcDeviceServerIdentifier("HOST", 1234));
            Assert.NotEqual(new GrpcDeviceServerIdentifier("host", 1234), new GrpcDeviceServerIdentifier("host", 1235));
        }

        [Fact]
        public void IdentifierJsonKeepsInvalidDataAndLeavesTheLocalServerOut()
        {
            var id = new GrpcDeviceServerIdentifier("Host", 1234);
            var json = new JObject();
            // ExportJson writes into the JObject it is given; Matches and FromJson both read that
            // object back.
            id.ExportJson(json);
            Assert.True(id.Matches(json));
            Assert.Equal(id, GrpcDeviceServerIdentifier.FromJson(json));

            var local = new JObject();
            GrpcDeviceServerIdentifier.Default.ExportJson(local);
            // The local identifier writes nothing, and an empty object reads back as the same
            // Default instance.
            Assert.Empty(local);
            Assert.Same(GrpcDeviceServerIdentifier.Default, GrpcDeviceServerIdentifier.FromJson(local));

            // Stored settings with bad data still load, marked invalid; serialized ones are checked.
            var bad = JObject.Parse("{ \"Hostname\": \"not a host\", \"Port\": 1234, \"HostnameIdentifier\": \"X\" }");
            var loaded = GrpcDeviceServerIdentifier.FromJson(bad);
            // The loaded identifier still counts as remote although it is invalid.
            Assert.False(loaded.IsValid);
            Assert.True(loaded.IsRemote);
            // JSON.NET deserialization validates and throws on the same data, while a valid
            // identifier survives a serialize–deserialize round trip unchanged.
            Assert.ThrowsAny<Exception>(() => JsonConvert.DeserializeObject<GrpcDeviceServerIdentifier>(bad.ToString()));
            Assert.Equal(id, JsonConvert.DeserializeObject<GrpcDeviceServerIdentifier>(JsonConvert.SerializeObject(id)));
        }

        [Fact]
        public async Task DriverRequirementsOnARemoteServerComeFromItsInstalledSoftware()
        {
            await using var server = await DeviceServer.StartAsync(RemoteDeviceServer.Content());
            using var framework = new RemoteDeviceServer();
            var id = new GrpcDeviceServerIdentifier("127.0.0.1", server.Port);
            try
            {
                // With 24.3.0 installed, "24.3" and "v24.2.5f1" are met while "24.3.1" and "24"
                // are not; an absent package or the local server gives false.
                Assert.True(await RemoteSoftwareUtilities.AreDriverRequirementsMetOnRemoteServerAsync(framework.Manager, id, "DriverPackage", "24.3"));
                Assert.True(await RemoteSoftwareUtilities.AreDriverRequirementsMetOnRemoteServerAsync(framework.Manager, id, "DriverPackage", "v24.2.5f1"));
                Assert.False(await RemoteSoftwareUtilities.AreDriverRequirementsMetOnRemoteServerAsync(framework.Manager, id, "DriverPackage", "24.3.1"));
                Assert.False(await RemoteSoftwareUtilities.AreDriverRequirementsMetOnRemoteServerAsync(framework.Manager, id, "DriverPackage", "24"));
                Assert.False(await RemoteSoftwareUtilities.AreDriverRequirementsMetOnRemoteServerAsync(framework.Manager, id, "OtherPackage", "1.0"));
                Assert.False(await RemoteSoftwareUtilities.AreDriverRequirementsMetOnRemoteServerAsync(framework.Manager, GrpcDeviceServerIdentifier.Default, "DriverPackage", "1.0"));
            }
            finally
            {
                await framework.Manager.RemoveServerAsync(id);
            }

            // A server that does not answer is not held against the driver.
            var silent = new GrpcDeviceServerIdentifier("127.0.0.1", RemoteDeviceServer.FreePort());
            // A server on a port with no listener gives true even for version 99.0, so an
            // unanswered check does not fail the driver.
            Assert.True(await RemoteSoftwareUtilities.AreDriverRequirementsMetOnRemoteServerAsync(framework.Manager, silent, "DriverPackage", "99.0"));
        }

        /// <summary>
        /// Lets the device enumeration through only when opened, and counts it.
        /// </summary>
        private sealed class GatedRequester : INetworkRequester
        {
            /// <summary>
            /// The real requester does the work once a call passes the gate; the software and
            /// host-name requests go straight to it.
            /// </summary>
            private readonly NetworkRequester _network = new NetworkRequester();
            /// <summary>
            /// RunContinuationsAsynchronously keeps the awaiting callers' continuations from
            /// running inside Open on the calling thread.
            /// </summary>
            private TaskCompletionSource _gate = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            private Exception _failure;
            private int _enumerateDevicesCalls;

            public int EnumerateDevicesCalls => _enumerateDevicesCalls;

            public void Open()
            {
                // The old gate is taken before any swap, because the waiting callers await its
                // task.
                var gate = _gate;
                if (_failure is not null)
                {
                    // The waiting callers fail; later ones pass.
                    _gate = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
                    // The replacement gate is complete before the old one faults, so any call made
                    // after the failure reaches the network at once.
                    _gate.SetResult();
                    gate.SetException(_failure);
                    _failure = null;
                }
                else
                {
                    // TrySetResult does nothing on an already completed gate, where SetResult
                    // would throw.
                    gate.TrySetResult();
                }
            }

            public void Close(Exception failure)
            {
                // Only calls that start after Close wait on the new gate; the failure is delivered
                // at the next Open.
                _failure = failure;
                _gate = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            }

            public async Task<EnumerateDevicesResponse> EnumerateDevicesAsync(SessionUtilitiesClient sessionClient, EnumerateDevicesRequest enumerateRequest)
            {
                // The count rises before waiting, so callers held at the gate are counted too;
                // Interlocked keeps concurrent callers from losing an increment.
                Interlocked.Increment(ref _enumerateDevicesCalls);
                await _gate.Task;
                return await _network.EnumerateDevicesAsync(sessionClient, enumerateRequest);
            }

            public Task<EnumerateInstalledSoftwareResponse> EnumerateInstalledSoftwareAsync(SessionUtilitiesClient sessionClient, EnumerateInstalledSoftwareRequest enumerateRequest)
            {
                return _network.EnumerateInstalledSoftwareAsync(sessionClient, enumerateRequest);
            }

            public Task<IPHostEntry> ResolveHostnameAsync(string hostname, CancellationToken cancellationToken)
            {
                return _network.ResolveHostnameAsync(hostname, cancellationToken);
            }
        }
    }

    /// <summary>
    /// The framework's gRPC server parts, composed as the host composes them, with the host's discovery and
    /// activities standing beside them.
    /// </summary>
    internal sealed class RemoteDeviceServer : IDisposable
    {
        /// <summary>
        /// The tests that connect share the saved server list, so they do not run at once.
        /// </summary>
        public const string Collection = "Remote device servers";

        /// <summary>
        /// Owns the container; Dispose disposes it and the parts composed in it.
        /// </summary>
        private readonly CompositionHost _host;

        public RemoteDeviceServer()
        {
            // The catalog holds only these four types; every host service they import is supplied
            // below as an exported value.
            var catalog = new TypeCatalog(typeof(GrpcDeviceServerManager), typeof(GrpcDeviceServerConnector), typeof(GrpcDeviceServerDiscoveryBackEndFactory), typeof(GrpcDeviceProcessServiceBuilder));
            _host = new CompositionHost(catalog);
            var container = _host.Container;
            // One HostDiscovery instance is exported under four contracts, so every part shares
            // the same discovery state.
            container.ComposeExportedValue<IDiscoveryManager>(Discovery);
            container.ComposeExportedValue<IDiscoveryCatalog>(Discovery);
            container.ComposeExportedValue<ISupportedDevicesFilter>(Discovery);
            container.ComposeExportedValue<IScheduledActivityManager>(Discovery);
            // Each process-service builder gets Discovery as its helper; services registered
            // through RegisterService are kept for content creation.
            foreach (var builder in container.GetExportedValues<IProcessServiceBuilder>())
            {
                builder.Build(Discovery);
            }

            // Each back-end factory is initialized against Discovery.
            foreach (var factory in container.GetExportedValues<IDiscoveryBackEndFactory>())
            {
                factory.Initialize(Discovery);
            }

            // The manager is fetched after the builders and factories have run on Discovery.
            Manager = container.GetExportedValue<IGrpcDeviceServerManager>();
        }

        public HostDiscovery Discovery { get; } = new HostDiscovery();

        public IGrpcDeviceServerManager Manager { get; }

        /// <summary>
        /// The concrete class exposes MillisecondsBeforeAttemptingReconnect, which a test changes.
        /// </summary>
        public GrpcDeviceServerManager ManagerClass => (GrpcDeviceServerManager)Manager;

        /// <summary>
        /// Two devices, one with calibration information, and the driver package.
        /// </summary>
        public static ServerContent Content()
        {
            // A new object on each call, so each server gets content of its own; the serial
            // numbers are what discovery lists.
            return new ServerContent
            {
                Devices =
                {
                    new Device
                    {
                        Name = "Dev1", Model = "Model A", Vendor = "Vendor", SerialNumber = "01ABCDEF", ProductId = 0x1234,
                        Calibration = new Calibration
                        {
                            SupportsInternalCalibration = true,
                            NumberOfInternalCalibrationDetails = 1,
                            InternalCalibrationLastTimes = { new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc) },
                            InternalCalibrationLastTemperatures = { 31.5 },
                            ExternalCalibrationLastTime = new DateTime(2023, 5, 1, 10, 0, 0, DateTimeKind.Utc),
                            ExternalCalibrationLastTemperature = 24.0,
                            RecommendedNextCalibrationTime = new DateTime(2025, 5, 1, 10, 0, 0, DateTimeKind.Utc)
                        }
                    },
                    new Device { Name = "Dev2", Model = "Model B", Vendor = "Vendor", SerialNumber = "02ABCDEF", ProductId = 0x5678 }
                },
                Software = { new Software { PackageId = "DriverPackage", PackageVersion = "24.3.0" } }
            };
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port, and stopping the listener leaves
            // nothing listening on it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            _host.Dispose();
        }
    }

    /// <summary>
    /// The host's part: discovery runs the registered back ends, makes content of what they find with the registered
    /// services, and keeps it beside one local device; activities run inline.
    /// </summary>
    internal sealed class HostDiscovery : IDiscoveryManager, IDiscoveryCatalog, IDiscoveryBackEndManager, ISupportedDevicesFilter, IScheduledActivityManager,
        IProcessServiceBuilderHelper, IDiscoveryModificationContext
    {
        /// <summary>
        /// Back ends in registration order; they are removed by persistent system id or one at a
        /// time.
        /// </summary>
        private readonly List<IDiscoveryBackEnd> _backEnds = new List<IDiscoveryBackEnd>();
        private readonly List<SystemApiResourceChangeService> _services = new List<SystemApiResourceChangeService>();
        /// <summary>
        /// Content per persistent system id, replaced on each discovery and dropped when that
        /// system's back ends are unregistered.
        /// </summary>
        private readonly Dictionary<string, List<ISystemModelContent>> _hardware = new Dictionary<string, List<ISystemModelContent>>();

        public ISystemModelContent LocalDevice { get; } = new SystemModelContent("LocalDevice", null);

        public IReadOnlyList<ISystemModelContent> Candidates { get; private set; } = new List<ISystemModelContent>();

        public Dictionary<string, IReadOnlyList<string>> Discovered { get; } = new Dictionary<string, IReadOnlyList<string>>();

        /// <summary>
        /// A copy, so callers can enumerate it while back ends are registered or removed.
        /// </summary>
        public IEnumerable<IDiscoveryBackEnd> RegisteredBackEnds => _backEnds.ToList();

        /// <summary>
        /// The local device comes first, followed by all discovered content, copied into a new list
        /// on each read.
        /// </summary>
        public IEnumerable<ISystemModelContent> Hardware => _hardware.Values.SelectMany(h => h).Prepend(LocalDevice).ToList();

        public bool IsUIThread => true;

        public event EventHandler<BatchHardwareUpdateEventArgs> BatchHardwareUpdatesCompleted;

        /// <summary>
        /// First discovery and refresh run the same DiscoverAsync.
        /// </summary>
        public Task EnsureFirstDiscoveryAsync(string systemId) => DiscoverAsync(systemId);

        public Task RefreshSystemAsync(string systemId) => DiscoverAsync(systemId);

        public void RegisterBackEnds(IEnumerable<IDiscoveryBackEnd> backEnds) => _backEnds.AddRange(backEnds);

        public Task PreUnregisterBackEndsAsync(string persistentSystemId)
        {
            // The pre-unregister calls of all matching back ends run together and are awaited as
            // one task.
            return Task.WhenAll(_backEnds.Where(b => b.PersistentSystemId == persistentSystemId).Select(b => b.PreUnregisterAsync()));
        }

        public void UnregisterBackEnds(string persistentSystemId)
        {
            _backEnds.RemoveAll(b => b.PersistentSystemId == persistentSystemId);
            // Unregistering also drops the system's content from Hardware.
            _hardware.Remove(persistentSystemId);
        }

        public void UnregisterBackEnd(IDiscoveryBackEnd backEnd) => _backEnds.Remove(backEnd);

        public IEnumerable<IDeviceDescriptor> IdentifySupportedDevices(IReadOnlyList<ISystemModelContent> candidateItems)
        {
            // The filter only records the candidates and returns no descriptors.
            Candidates = candidateItems;
            return Enumerable.Empty<IDeviceDescriptor>();
        }

        /// <summary>
        /// The cast throws InvalidCastException for any service that is not a
        /// SystemApiResourceChangeService.
        /// </summary>
        public void RegisterService(Type kind, object service) => _services.Add((SystemApiResourceChangeService)service);

        public void SetValue<T>(ISystemModelContent content, DynamicPropertySymbol<T> symbol, T value) => ((SystemModelContent)content).SetValue(symbol, value);

        /// <summary>
        /// Activities run inline; the affinities, priority and name are ignored.
        /// </summary>
        public Task RunActivityAsync(ActivityResourceAffinities affinities, int priority, string name, Func<Task> activity) => activity();

        public Task RunBackgroundActivityAsync(string name, Action activity)
        {
            activity();
            return Task.CompletedTask;
        }

        public Task<T> RunBackgroundActivityAsync<T>(string name, Func<Task<T>> activity) => activity();

        private async Task DiscoverAsync(string systemId)
        {
            // ToList takes a snapshot, so back ends registered or removed during an await do not
            // disturb the loop.
            foreach (var backEnd in _backEnds.OfType<SystemApiDiscoveryBackEndBase>().Where(b => b.PersistentSystemId == systemId).ToList())
            {
                var resources = await backEnd.DiscoverAsync();
                // Keyed by system id, so when several back ends match, the last one's names
                // replace the earlier ones.
                Discovered[systemId] = resources.Select(r => r.Name).ToList();
                _hardware[systemId] = resources.Select(resource =>
                {
                    // One content item per resource, named after it; every registered service then
                    // updates it from the resource's bag.
                    var content = new SystemModelContent(resource.Name, null);
                    _services.ForEach(service => service.UpdateContent(backEnd, content, resource.Bag, this));
                    return (ISystemModelContent)content;
                }).ToList();
            }
        }
    }
}
