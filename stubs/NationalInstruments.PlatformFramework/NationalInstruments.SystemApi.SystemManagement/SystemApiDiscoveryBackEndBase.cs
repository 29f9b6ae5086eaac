// Stand-in for NationalInstruments.SystemApi.SystemManagement.SystemApiDiscoveryBackEndBase of the maker's system API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SystemApi.SystemManagement
{
    /// <summary>
    /// The base of a discovery back end whose resources are described by property bags.
    /// </summary>
    public abstract class SystemApiDiscoveryBackEndBase : ISystemApiBackEnd
    {
        /// <summary>
        /// Creates a back end for the host.
        /// </summary>
        protected SystemApiDiscoveryBackEndBase(ICompositionHost host)
        {
        }

        /// <inheritdoc />
        public abstract string PersistentSystemId { get; }

        /// <summary>
        /// Searches for the resources and keeps the relevant ones; this is what the host's discovery runs.
        /// </summary>
        public async Task<IReadOnlyList<SystemApiResource>> DiscoverAsync()
        {
            var resources = await SearchForResourcesAsync().ConfigureAwait(false);
            return resources.Where(resource => IsResourceRelevant(resource.Bag)).ToList();
        }

        /// <summary>
        /// Resets the device.
        /// </summary>
        public abstract Task<DeploymentResult> ExecuteDeviceResetAsync(IDiscoveryResource resource, ResetMode mode);

        /// <summary>
        /// Erases the firmware of the device.
        /// </summary>
        public abstract Task<FirmwareDeploymentResult> ExecuteFirmwareEraseAsync(IDiscoveryResource resource, IProgress<FirmwareDeploymentResult> progress);

        /// <summary>
        /// Upgrades the firmware of the device from a file.
        /// </summary>
        public abstract Task<FirmwareDeploymentResult> ExecuteFirmwareFileUpgradeAsync(IDiscoveryResource resource, string filePath, bool alwaysOverwrite, IProgress<FirmwareDeploymentResult> progress);

        /// <summary>
        /// Upgrades the firmware of the device to a version.
        /// </summary>
        public abstract Task<FirmwareDeploymentResult> ExecuteFirmwareVersionUpgradeAsync(IDiscoveryResource resource, string version, bool alwaysOverwrite, IProgress<FirmwareDeploymentResult> progress);

        /// <summary>
        /// Reads the properties of the resource again.
        /// </summary>
        public abstract Task<IReadOnlyPropertyBag> ExecutePopulateRefreshAsync(IDiscoveryResource resource, IEnumerable<AttributeTag> tagsToPopulate);

        /// <summary>
        /// Restarts the device.
        /// </summary>
        public abstract Task<DeploymentResult> ExecuteRestartAsync(IDiscoveryResource resource);

        /// <summary>
        /// Self-calibrates the device.
        /// </summary>
        public abstract Task<DeploymentResult> ExecuteSelfCalibrationAsync(IDiscoveryResource resource);

        /// <summary>
        /// Self-tests the device.
        /// </summary>
        public abstract Task<DeploymentResult> ExecuteSelfTestAsync(IDiscoveryResource resource, SelfTestMode mode);

        /// <summary>
        /// Reads the firmware status of the device.
        /// </summary>
        public abstract Task<FirmwareDeploymentResult> ExecuteUpdateFirmwareStatusAsync(IDiscoveryResource resource);

        /// <inheritdoc />
        public abstract Task PreUnregisterAsync();

        /// <summary>
        /// Gets the resources found so far.
        /// </summary>
        protected abstract IEnumerable<SystemApiResource> AllCachedResources { get; }

        /// <summary>
        /// Creates an item.
        /// </summary>
        protected abstract Task<SystemApiCreationDeploymentResult> CreateItemAsync(PropertyBag bagToCreate);

        /// <summary>
        /// Removes an item.
        /// </summary>
        protected abstract Task<DeploymentResult> RemoveItemAsync(SystemApiResource resourceToRemove, DeleteMode mode);

        /// <summary>
        /// Saves a change of an item.
        /// </summary>
        protected abstract Task<ResourceChangeDeploymentResult> SaveItemAsync(SystemApiResource resourceToSave, PropertyBag bagToSave);

        /// <summary>
        /// Gets whether the resource with these properties belongs to this back end.
        /// </summary>
        protected abstract bool IsResourceRelevant(IReadOnlyPropertyBag bag);

        /// <summary>
        /// Searches for the resources.
        /// </summary>
        protected abstract Task<IEnumerable<SystemApiResource>> SearchForResourcesAsync();
    }
}
