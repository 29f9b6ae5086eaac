/*
 * Presents the devices reported by one gRPC device server as discovery resources. The device list
 * in _devices is set at construction and replaced by UpdateDevices. Search and populate-refresh
 * both turn the current list into property bags through EnumeratePropertyBagsAsync, one bag per
 * device, and searches wrap each bag in a SystemApiResource named by its DriverItemName0. The
 * reset, restart, calibration, self-test, firmware, create, remove and save operations and
 * AllCachedResources throw NotImplementedException, and PreUnregisterAsync completes at once.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using NationalInstruments.Composition;
using NationalInstruments.Grpc.Device;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class GrpcDeviceServerDiscoveryBackEnd : SystemApiDiscoveryBackEndBase
    {
        /// <summary>
        /// Replaced as a whole by UpdateDevices; each enumeration reads whichever list is current
        /// when EnumeratePropertyBagsAsync is called.
        /// </summary>
        private IEnumerable<DeviceProperties> _devices;

        public GrpcDeviceServerDiscoveryBackEnd(ICompositionHost host, GrpcDeviceServerIdentifier server, IEnumerable<DeviceProperties> devices)
            : base(host)
        {
            Server = server;
            _devices = devices;
        }

        public GrpcDeviceServerIdentifier Server { get; }

        /// <summary>
        /// Taken from the server identifier alone, not from the device list.
        /// </summary>
        public override string PersistentSystemId => Server.GetPersistentSystemId();

        /// <summary>
        /// Only swaps the list; resources built earlier keep their bags, and the new devices appear
        /// at the next search or refresh.
        /// </summary>
        public void UpdateDevices(IEnumerable<DeviceProperties> devices)
        {
            _devices = devices;
        }

        public override Task<DeploymentResult> ExecuteDeviceResetAsync(IDiscoveryResource resource, ResetMode mode)
        {
            throw new NotImplementedException();
        }

        public override Task<FirmwareDeploymentResult> ExecuteFirmwareEraseAsync(
            IDiscoveryResource resource,
            IProgress<FirmwareDeploymentResult> progress)
        {
            throw new NotImplementedException();
        }

        public override Task<FirmwareDeploymentResult> ExecuteFirmwareFileUpgradeAsync(
            IDiscoveryResource resource,
            string filePath,
            bool alwaysOverwrite,
            IProgress<FirmwareDeploymentResult> progress)
        {
            throw new NotImplementedException();
        }

        public override Task<FirmwareDeploymentResult> ExecuteFirmwareVersionUpgradeAsync(
            IDiscoveryResource resource,
            string version,
            bool alwaysOverwrite,
            IProgress<FirmwareDeploymentResult> progress)
        {
            throw new NotImplementedException();
        }

        public override async Task<IReadOnlyPropertyBag> ExecutePopulateRefreshAsync(
            IDiscoveryResource resource,
            IEnumerable<AttributeTag> tagsToPopulate)
        {
            // Bags are built fresh on each call, so the result reflects the device list current
            // now, not the list from when the resource was found.
            var bags = await EnumeratePropertyBagsAsync();

            if (resource is SystemApiResource resourceApi)
            {
                // A resource is matched to a new bag by DriverItemName0, which holds the serial
                // number or a generated GUID; FirstOrDefault returns null when no current device
                // matches.
                return bags.FirstOrDefault(
                    b => object.Equals(b[AttributeTag.DriverItemName0], resourceApi.Bag[AttributeTag.DriverItemName0]));
            }

            // Any other resource type gets the first device's bag, or null when the server reports
            // no devices.
            return bags.FirstOrDefault();
        }

        public override Task<DeploymentResult> ExecuteRestartAsync(IDiscoveryResource resource)
        {
            throw new NotImplementedException();
        }

        public override Task<DeploymentResult> ExecuteSelfCalibrationAsync(IDiscoveryResource resource)
        {
            throw new NotImplementedException();
        }

        public override Task<DeploymentResult> ExecuteSelfTestAsync(IDiscoveryResource resource, SelfTestMode mode)
        {
            throw new NotImplementedException();
        }

        public override Task<FirmwareDeploymentResult> ExecuteUpdateFirmwareStatusAsync(IDiscoveryResource resource)
        {
            throw new NotImplementedException();
        }

        public override Task PreUnregisterAsync()
        {
            return Task.CompletedTask;
        }

        protected override IEnumerable<SystemApiResource> AllCachedResources => throw new NotImplementedException();

        protected override Task<SystemApiCreationDeploymentResult> CreateItemAsync(PropertyBag bagToCreate)
        {
            throw new NotImplementedException();
        }

        protected override Task<DeploymentResult> RemoveItemAsync(SystemApiResource resourceToRemove, DeleteMode mode)
        {
            throw new NotImplementedException();
        }

        protected override Task<ResourceChangeDeploymentResult> SaveItemAsync(SystemApiResource resourceToSave, PropertyBag bagToSave)
        {
            throw new NotImplementedException();
        }

        protected override bool IsResourceRelevant(IReadOnlyPropertyBag bag)
        {
            // Every bag the search yields is kept as a resource.
            return true;
        }

        protected override async Task<IEnumerable<SystemApiResource>> SearchForResourcesAsync()
        {
            var properties = await EnumeratePropertyBagsAsync();
            // Select is lazy, so bags and resources are created only when the caller enumerates
            // the result.
            return properties.Select(CreateSystemApiResource);
        }

        private async Task<IEnumerable<IReadOnlyPropertyBag>> EnumeratePropertyBagsAsync()
        {
            // Runs synchronously although declared async. The Select is deferred: each enumeration
            // of the result calls CreatePropertyBagForDevice again, so a device without a serial
            // number gets a different GUID every time.
            return _devices.Select(CreatePropertyBagForDevice);
        }

        private IReadOnlyPropertyBag CreatePropertyBagForDevice(DeviceProperties item)
        {
            // The serial number names the driver item; for example serial "ABC123" gives "ABC123",
            // while an empty or null serial falls back to a new random GUID string.
            var driverName = !string.IsNullOrEmpty(item.SerialNumber) ? item.SerialNumber : Guid.NewGuid().ToString();
            var result = new PropertyBag
            {
                [AttributeTag.NumberOfDrivers] = 1u,
                [AttributeTag.DriverProgName0] = "grpc-device",
                [AttributeTag.DriverItemName0] = driverName,
                [AttributeTag.DriverUserAlias0] = item.Name,
                [AttributeTag.ModelName] = item.Model,
                [AttributeTag.ModelNumber] = item.ProductId,
                [AttributeTag.VendorName] = item.Vendor,
                [AttributeTag.SerialNumber] = item.SerialNumber
            };

            return result;
        }

        private SystemApiResource CreateSystemApiResource(IReadOnlyPropertyBag bag)
        {
            // The cast holds for bags from CreatePropertyBagForDevice, which always store a string
            // under this tag.
            var name = (string)bag[AttributeTag.DriverItemName0];
            return new SystemApiResource(name, bag);
        }
    }
}
