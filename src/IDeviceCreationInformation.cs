using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Class that collects device information used by instruments to create device sessions and device information.
    /// </summary>
    public interface IDeviceCreationInformation : IEquatable<IDeviceCreationInformation>
    {
        /// <summary>
        /// Returns the name of the device
        /// </summary>
        string DeviceName { get; }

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
        /// Returns device product identifier
        /// </summary>
        ulong ProductIdentifier { get; }

        /// <summary>
        /// Returns the name of the chassis or some logical parent this device is a child of.
        /// </summary>
        string ChassisOrParentName { get; }

        /// <summary>
        /// Returns the corresponding logical slot for this device.
        /// </summary>
        ulong ChassisOrParentSlot { get; }

        /// <summary>
        /// Returns the physical slot number of the device chassis.
        /// </summary>
        ulong ChassisNumber { get; }

        /// <summary>
        /// Whether this device is simulated or not.
        /// </summary>
        bool IsSimulated { get; }

        #region PluginJSON copies

        /// <summary>
        /// Get Help Source for the device
        /// </summary>
        IHelpSource HelpSource { get; }

        /// <summary>
        /// Returns the collection of SFT types that are supported on this device.
        /// </summary>
        IEnumerable<string> SupportedSoftFrontPanels { get; }

        /// <summary>
        /// Contains the sync domain information for the device.
        /// </summary>
        SyncDomainInfo SyncDomain { get; }

        /// <summary>
        /// Returns the presence of the simulated device
        /// </summary>
        DevicePresence DevicePresence { get; }
        
        /// <summary>
        /// Returns gRPC server information of the device
        /// </summary>
        GrpcDeviceServerIdentifier Server { get; }
        #endregion
    }
}
