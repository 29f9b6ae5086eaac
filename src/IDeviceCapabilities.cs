using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the device and subcomponent information for a device.
    /// </summary>
    public interface IDeviceCapabilities
    {
        /// <summary>
        /// Returns device name
        /// </summary>
        string DeviceName { get; }

        /// <summary>
        /// Returns device serial number
        /// </summary>
        string SerialNumber { get; }

        /// <summary>
        /// Returns device product name
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Returns device type
        /// </summary>
        DeviceType DeviceType { get; }

        /// <summary>
        /// Returns device product id
        /// </summary>
        ulong ProductIdentifier { get; }

        /// <summary>
        /// Returns path to the device's registry key
        /// </summary>
        string RuntimeRegistryKeyLocation { get; }

        /// <summary>
        /// Returns the name of the device chassis.
        /// </summary>
        string ChassisOrParentName { get; }

        /// <summary>
        /// Returns the corresponding logical slot for this device.
        /// </summary>
        ulong ChassisOrParentSlot { get; }

        /// <summary>
        /// Returns the chassis number for this device.
        /// </summary>
        ulong ChassisNumber { get; }

        /// <summary>
        /// Returns the product category for this device.
        /// </summary>
        ulong ProductCategory { get; }

        /// <summary>
        /// Returns the bus to which a device is connected.
        /// </summary>
        BusType BusType { get; }

        /// <summary>
        /// Returns supported sources for the device
        /// </summary>
        IEnumerable<string> Sources { get; }

        /// <summary>
        /// Returns SourceIdentificationInformation for the supported sources on this device.
        /// </summary>
        IEnumerable<SourceIdentificationInformation> SourceIdentificationInformations { get; }

        /// <summary>
        /// Returns whether or not this device is supported
        /// </summary>
        bool IsDeviceSupported { get; }

        /// <summary>
        /// Returns the default source for the device
        /// </summary>
        string DefaultSource { get; }

        /// <summary>
        /// Get source capabilities for a given source
        /// </summary>
        /// <param name="sourceIdentificationInformation"></param>
        /// <returns></returns>
        ISourceCapabilities CapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation);

        /// <summary>
        /// Get help source when channel is source
        /// </summary>
        /// <param name="sourceIdentificationInformation"></param>
        /// <returns></returns>
        IHelpSource GetPinoutHelpSourceForChannelSource(SourceIdentificationInformation sourceIdentificationInformation);

        /// <summary>
        /// Updates the device information name
        /// </summary>
        /// <param name="newName"></param>
        void UpdateName(string newName);

        /// <summary>
        /// Updates the device chassis name
        /// </summary>
        /// <param name="newChassisOrParentName"></param>
        void UpdateChassisOrParentName(string newChassisOrParentName);

        /// <summary>
        /// Updates the chassis number
        /// </summary>
        /// <param name="newNumber"></param>
        void UpdateChassisNumber(ulong newNumber);

        /// <summary>
        /// Whether the current device is compatible to the other device.
        /// </summary>
        /// <param name="otherDevice"></param>
        bool IsDeviceCompatible(string otherDevice);

        /// <summary>
        /// Returns a collection of compatible source identifiers based on the device capabilities
        /// </summary>
        /// <exception cref="System.ArgumentException"><paramref name="activeSourceIdentificationInformations"/> is null</exception>
        IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<SourceIdentificationInformation> activeSourceIdentificationInformations, bool returnAllSourcesForSingleChannel);

        /// <summary>
        /// Retrieves the required sys cfg device model name for a source
        /// </summary>
        /// <param name="sourceIdentificationInformation">source of device</param>
        /// <param name="deviceModelName">device model</param>
        /// <param name="accessoryModelName">accessory model</param>
        void GetModelNamesForSource(SourceIdentificationInformation sourceIdentificationInformation, out string deviceModelName, out string accessoryModelName);

        /// <summary>
        /// Does the given source support multiple channels?
        /// </summary>
        bool SupportsMultipleChannels(SourceIdentificationInformation sourceIdentificationInformation);

        /// <summary>
        /// Whether the device can be expanded across a different chassis and location.
        /// </summary>
        /// <param name="otherDevice"></param>
        bool CanExpandAcrossChassis(IDeviceInformation otherDevice);
    }
}
