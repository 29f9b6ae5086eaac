using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Manages the devices known to the system.
    /// </summary>
    public interface IDeviceManager
    {
        /// <summary>
        /// Gets a collection of zero or more device ids.
        /// </summary>
        IEnumerable<DeviceIdentifier> Devices { get; }

        /// <summary>
        /// Gets a collection of zero or more identification information structures.
        /// </summary>
        IEnumerable<DeviceIdentificationInformation> DeviceIdentificationInformations { get; }

        /// <summary>
        /// Gets a collection of device ids that are currently online.
        /// </summary>
        IEnumerable<DeviceIdentifier> LiveDevices { get; }

        /// <summary>
        /// Returns online device identification informations
        /// </summary>
        IEnumerable<DeviceIdentificationInformation> LiveDeviceIdentificationInformations { get; }

        /// <summary>
        /// Gets a collection of known sources
        /// </summary>
        IEnumerable<string> Sources { get; }

        /// <summary>
        /// Gets a collection of devices' source identification information.
        /// </summary>
        IEnumerable<SourceIdentificationInformation> SourceIdentificationInformations { get; }

        /// <summary>
        /// Gets a collection of all currently known and online source names.
        /// </summary>
        IEnumerable<string> LiveSources { get; }

        /// <summary>
        /// Returns online devices source information
        /// </summary>
        IEnumerable<SourceIdentificationInformation> LiveSourceIdentificationInformations { get; }

        /// <summary>
        /// Gets a collection of preferred devices.
        /// </summary>
        IEnumerable<IDeviceInformation> PreferredDevices { get; }

        /// <summary>
        /// Performs an action on each device of the given types.
        /// </summary>
        /// <param name="action">Delegate to perform on each device.</param>
        /// <param name="deviceTypes">What kinds of devices to run action on.</param>
        void ForEach(Action<IDeviceInformation> action, DeviceType deviceTypes);

        /// <summary>
        /// Gets first or default device information for device types.
        /// </summary>
        /// <param name="deviceTypes">What kinds of devices to get.</param>
        IDeviceInformation FirstOrDefault(DeviceType deviceTypes);

        /// <summary>
        /// Returns a default device that satisfies the provided predicate.
        /// </summary>
        /// <param name="predicate">The method for determining if a device meets the required criteria.</param>
        /// <param name="deviceType">The type of device that should be returned.</param>
        IDeviceInformation GetDefaultDevice(Func<IDeviceInformation, bool> predicate, DeviceType deviceType);

        /// <summary>
        /// Tries to create device information using existing information provided in deviceCreationInformation.
        /// </summary>
        /// <param name="deviceCreationInformation">Existing device creation information.</param>
        /// <param name="deviceInformation">Created device information if device is found.</param>
        /// <returns>True if device is found, false otherwise.</returns>
        bool TryCreateDeviceInformation(IDeviceCreationInformation deviceCreationInformation, out IDeviceInformation deviceInformation);

        /// <summary>
        /// Add devices to the manager.
        /// </summary>
        /// <param name="deviceCreationInformationList">List of device creation information to update the manager with.</param>
        void AddDevices(IEnumerable<IDeviceCreationInformation> deviceCreationInformationList);

        /// <summary>
        /// Rename devices in the manager.
        /// </summary>
        /// <param name="deviceRenameInformationList">List of device rename information to update the manager with.</param>
        void RenameDevices(IEnumerable<IDeviceRenameInformation> deviceRenameInformationList);

        /// <summary>
        /// Remove devices from the manager.
        /// </summary>
        /// <param name="deviceCreationInformationList">List of device creation information to update the manager with.</param>
        void RemoveDevices(IEnumerable<IDeviceCreationInformation> deviceCreationInformationList);

        /// <summary>
        /// Updates existing offline devices to be identified with their live counterpart without downtime. It is expected that all devices being relinked belong to the same driver.
        /// This API will not work for devices that are not either offline or live.
        /// </summary>
        /// <param name="devicePairs">The device IDs to be relinked; behavior is equivalent to simultaneously moving to the current settings page and disconnecting and connecting the device.</param>
        /// <remarks>This method results in a series of remove device events that are collectively applied atomically, followed by a series of add device events. As a result, no add nor remove events are applied in the period between.</remarks>
        void RelinkDevices(IEnumerable<(DeviceIdentifier oldDeviceIdentifier, DeviceIdentifier newDeviceIdentifier)> devicePairs);

        /// <summary>
        /// Remove channels in the manager.
        /// </summary>
        /// <param name="channelsToRemove">List of device creation information to update the manager with.</param>
        void RemoveChannels(IEnumerable<IChannel> channelsToRemove);

        /// <summary>
        /// Adds an observer to be called when devices are added or removed to the manager.
        /// </summary>
        /// <param name="observer">The IDeviceDiscoveryObserver that wants to be observe this device manager for add and remove events.</param>
        void AddDeviceDiscoveryObserver(IDeviceDiscoveryObserver observer);

        /// <summary>
        /// Removes an existing observer that was added to be called when devices are added or removed to the manager
        /// </summary>
        /// <param name="observer">The IDeviceDiscoveryObserver that wants to be removed from observing this device manager for add and remove events.</param>
        void RemoveDeviceDiscoveryObserver(IDeviceDiscoveryObserver observer);

        /// <summary>
        /// Gets the device info for the specified identification info.
        /// </summary>
        /// <param name="deviceIdentificationInformation">The device identification info</param>
        /// <exception cref="InvalidOperationException"><paramref name="deviceIdentificationInformation"/> does not correspond to any known device</exception>
        IDeviceInformation GetDeviceInformation(DeviceIdentificationInformation deviceIdentificationInformation);

        /// <summary>
        /// Gets the device info for the specified identification info.
        /// </summary>
        /// <param name="deviceIdentificationInformation">The device identification info</param>
        /// <param name="deviceInfo">the device information</param>
        /// <returns></returns>
        bool TryGetDeviceInformation(DeviceIdentificationInformation deviceIdentificationInformation, out IDeviceInformation deviceInfo);

        /// <summary>
        /// Gets the device information for the specified identification information.
        /// </summary>
        IEnumerable<IDeviceInformation> GetDeviceInformation(IEnumerable<DeviceIdentificationInformation> deviceIdentificationInformations);

        /// <summary>
        /// Gets the first device information matching specified predicate under the specified device types; otherwise, <see langword="null"/>.
        /// </summary>
        IDeviceInformation GetDeviceInformation(Func<IDeviceInformation, bool> predicate, DeviceType deviceTypes);

        /// <summary>
        /// Gets device information for a given source
        /// </summary>
        /// <param name="sourceIdentificationInformation"></param>
        /// <exception cref="InvalidOperationException"><paramref name="sourceIdentificationInformation"/> does not belong to any known device</exception>
        IDeviceInformation GetDeviceInformationForSource(SourceIdentificationInformation sourceIdentificationInformation);

        /// <summary>
        /// Gets the device info for the specified identification info.
        /// </summary>
        /// <exception cref="InvalidOperationException"><paramref name="deviceIdentificationInformation"/> does not correspond to any known device</exception>
        IDeviceCapabilities GetDeviceCapabilities(DeviceIdentificationInformation deviceIdentificationInformation);

        /// <summary>
        /// Retrieves the required sys cfg device model name for a source
        /// </summary>
        /// <param name="sourceIdentificationInformation"></param>
        /// <param name="deviceModelName"></param>
        /// <param name="accessoryModelName"></param>
        /// <exception cref="InvalidOperationException"><paramref name="sourceIdentificationInformation"/> does not correspond to any known device</exception>
        void GetModelNamesForSource(SourceIdentificationInformation sourceIdentificationInformation, out string deviceModelName, out string accessoryModelName);

        /// <summary>
        /// Pins out help source when channel is source
        /// </summary>
        /// <param name="sourceIdentificationInformation"></param>
        /// <exception cref="InvalidOperationException"><paramref name="sourceIdentificationInformation"/> does not correspond to any known channel</exception>
        IHelpSource GetPinoutHelpSourceForChannelSource(SourceIdentificationInformation sourceIdentificationInformation);

        /// <summary>
        /// Gets the device capabilities for the specified identification info
        /// </summary>
        /// <param name="sourceIdentificationInformation"></param>
        /// <exception cref="InvalidOperationException"><paramref name="sourceIdentificationInformation"/> does not belong to any known device</exception>
        IDeviceCapabilities GetDeviceCapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation);

        /// <summary>
        /// Gets the device capabilities for the specified identification info
        /// </summary>
        /// <returns>false if the source identification information does not belong to any known device</returns>
        bool TryGetDeviceCapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation, out IDeviceCapabilities capabilities);

        /// <summary>
        /// Gets the source capabilities for the specified source.
        /// </summary>
        /// <param name="sourceIdentificationInformation"></param>
        /// <exception cref="InvalidOperationException"><paramref name="sourceIdentificationInformation"/> does not belong to any known device</exception>
        ISourceCapabilities GetSourceCapabilities(SourceIdentificationInformation sourceIdentificationInformation);

        /// <summary>
        /// Returns a collection of compatible devices with the specified sources.
        /// </summary>
        IEnumerable<string> GetAvailableCompatibleDevices(IEnumerable<SourceIdentificationInformation> activeSourceIdentificationInformations);

        /// <summary>
        /// Returns a collection of compatible sources based on the specified sources.
        /// </summary>
        /// <param name="activeSourceIdentificationInformations">The sources</param>
        /// <param name="returnAllSourcesForSingleChannel">if set to <c>true</c> [return all sources for single channel].</param>
        IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<SourceIdentificationInformation> activeSourceIdentificationInformations, bool returnAllSourcesForSingleChannel);

        /// <summary>
        /// Retrieves the expandable chassis for a given chassis.
        /// </summary>
        SyncDomainInfo ExpandableChassisInfo(string chassisName);

        /// <summary>
        /// Returns an enumerable of IDeviceInformation containing all devices with the given product id.
        /// </summary>
        /// <param name="productId">The product identifier to filter on</param>
        IEnumerable<IDeviceInformation> GetDeviceInfosWithMatchingProductId(ulong productId);
    }
}
