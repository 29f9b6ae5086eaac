/*
 * Keeps at most one discovery back end per gRPC device server and registers it with a discovery
 * back-end manager, matching servers by their persistent system id. Initialize must supply the
 * manager before AddBackEnd, RemoveBackEndAsync or RefreshBackEnd are called, because each of them
 * reads the manager's registered back ends. Adding or removing a server that is already in the
 * wanted state does nothing. Disposal unregisters whatever back ends of this kind are still
 * registered.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Grpc.Device;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentFramework.Internal
{
    [Foundation.Preserve(AllMembers = true)]
    [Export(typeof(IDiscoveryBackEndFactory)), Export(typeof(IGrpcDeviceServerDiscoveryBackEndFactory)), PartCreationPolicy(CreationPolicy.Shared),]
    internal sealed class GrpcDeviceServerDiscoveryBackEndFactory : Disposable, IDiscoveryBackEndFactory, IGrpcDeviceServerDiscoveryBackEndFactory
    {
        /// <summary>
        /// Null until Initialize runs; disposal tolerates that, but the add, remove and refresh
        /// paths do not.
        /// </summary>
        private IDiscoveryBackEndManager _backEndManager;
        private readonly ICompositionHost _host;

        [ImportingConstructor]
        public GrpcDeviceServerDiscoveryBackEndFactory(ICompositionHost host)
        {
            _host = host;
        }

        public void Initialize(IDiscoveryBackEndManager manager)
        {
            _backEndManager = manager;
        }

        public void AddBackEnd(GrpcDeviceServerIdentifier server, IEnumerable<DeviceProperties> devices)
        {
            VerifyUIThread();

            // A second add for the same server id is ignored, so new devices passed here are
            // dropped; RefreshBackEnd is the way to update them.
            if (FindBackEnd(server) is not null)
                return;

            var backEnd = CreateBackEnd(server, devices);
            _backEndManager.RegisterBackEnds(backEnd.ToEnumerable());
        }

        public async Task RemoveBackEndAsync(GrpcDeviceServerIdentifier server)
        {
            VerifyUIThread();

            if (FindBackEnd(server) is null)
                return;

            string systemUniqueName = server.GetPersistentSystemId();
            // The awaited pre-unregister step finishes before the synchronous unregister, and both
            // use the same system id.
            await _backEndManager.PreUnregisterBackEndsAsync(systemUniqueName);
            _backEndManager.UnregisterBackEnds(systemUniqueName); // matched in PreUnregisterBackEndsAsync call above
        }

        public void RefreshBackEnd(GrpcDeviceServerIdentifier server, IEnumerable<DeviceProperties> devices)
        {
            var backEnd = FindBackEnd(server);

            // Refreshing a server that was never added is silently ignored.
            if (backEnd is null)
                return;

            backEnd.UpdateDevices(devices);
        }

        protected override void DisposeManagedResources()
        {
            // A null manager yields an empty sequence, so disposing an uninitialized factory
            // unregisters nothing.
            foreach (var backEnd in _backEndManager?.RegisteredBackEnds.OfType<GrpcDeviceServerDiscoveryBackEnd>()
                                     ?? Enumerable.Empty<GrpcDeviceServerDiscoveryBackEnd>())
            {
                // We should never be left with back-ends that are connected to servers
                // because RemoveBackEndAsync disconnects them first.
                _backEndManager.UnregisterBackEnd(backEnd);
            }

            base.DisposeManagedResources();
        }

        private GrpcDeviceServerDiscoveryBackEnd CreateBackEnd(GrpcDeviceServerIdentifier server, IEnumerable<DeviceProperties> devices)
        {
            return new GrpcDeviceServerDiscoveryBackEnd(_host, server, devices);
        }

        private void VerifyUIThread()
        {
            // With no host the check passes, so the thread is only enforced when a host exists.
            Core.Log.Assert(0u, _host?.CheckAccess() ?? true,
                "This GrpcDeviceServerDiscoveryBackEndFactory operation must be performed from the UI thread");
        }

        private GrpcDeviceServerDiscoveryBackEnd FindBackEnd(GrpcDeviceServerIdentifier server)
        {
            // Returns the first registered back end whose id matches, or null.
            return _backEndManager.RegisteredBackEnds.OfType<GrpcDeviceServerDiscoveryBackEnd>().FirstOrDefault(b => b.PersistentSystemId == server.GetPersistentSystemId());
        }
    }
}
