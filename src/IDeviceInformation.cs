using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Class that contains all device specific information (capabilities, unique ids, identification, etc.) used to create instrument sessions.
    /// </summary>
    public interface IDeviceInformation : IComparable<IDeviceInformation>, IEquatable<IDeviceCreationInformation>
    {
        /// <summary>
        /// Returns name of the device information
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Returns the serial number of the device
        /// </summary>
        string SerialNumber { get; }

        /// <summary>
        /// Returns the product name of the device
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Returns device type
        /// </summary>
        DeviceType DeviceType { get; }

        /// <summary>
        /// Returns the product identifier of the device
        /// </summary>
        ulong ProductIdentifier { get; }

        /// <summary>
        /// Returns the name of the chassis name or other associated parent device name.
        /// </summary>
        string ChassisOrParentName { get; }

        /// <summary>
        /// Returns the logical slot number.
        /// </summary>
        ulong ChassisOrParentSlot { get; }

        /// <summary>
        /// Returns the chassis number
        /// </summary>
        ulong ChassisNumber { get; }

        /// <summary>
        /// Whether or not this is a simulated device
        /// </summary>
        bool IsSimulated { get; }

        /// <summary>
        /// Returns the product category of the device
        /// </summary>
        ulong ProductCategory { get; }

        /// <summary>
        /// Returns gRPC server information of the device
        /// </summary>
        GrpcDeviceServerIdentifier Server { get; }

        /// <summary>
        /// Returns the device identifier.
        /// </summary>
        DeviceIdentifier DeviceIdentifier { get; }

        /// <summary>
        /// Returns bus type of the device
        /// </summary>
        BusType BusType { get; }

        /// <summary>
        /// Returns source information for the device such as device and accessory names as well as source type
        /// </summary>
        IEnumerable<ISourceInformation> SourceInformation { get; }

        /// <summary>
        /// Returns capabilities for the device
        /// </summary>
        IDeviceCapabilities DeviceCapabilities { get; }

        /// <summary>
        /// Returns the compatible bus type of the device
        /// </summary>
        BusType CompatibleBusType { get; }

        /// <summary>
        /// Returns the sync domain information for the device.
        /// </summary>
        SyncDomainInfo SyncDomain { get; }

        /// <summary>
        /// Returns presence of the simulated device.
        /// </summary>
        DevicePresence DevicePresence { get; }

        /// <summary>
        /// Returns whether or not this is a experimental device
        /// </summary>
        bool IsExperimental { get; }

        /// <summary>
        /// Create a DeviceCreationInformation that specifies a device in the desired <see cref="DevicePresence"/>
        /// </summary>
        IDeviceCreationInformation CreateOfflineDeviceCreationInformation(DevicePresence desiredDevicePresence);
    }
}
