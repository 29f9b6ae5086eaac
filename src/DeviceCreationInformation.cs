using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Contains information about a device.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{DeviceName} : {ProductName}")]
    public class DeviceCreationInformation : IDeviceCreationInformationInternal, IDeviceCreationInformation, IEquatable<IDeviceCreationInformation>
    {
        private readonly ISystemModelContent _device;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceCreationInformation"/> class.
        /// </summary>
        public DeviceCreationInformation(DeviceCreationInformation other) : this(other._device, other.DeviceName,
            other.HelpSource, other.DeviceType, other.ProductIdentifier, other.ProductName, other.SerialNumber,
            other.ChassisOrParentName, other.ChassisNumber, other.ChassisOrParentSlot, other.IsSimulated,
            other.SupportedSoftFrontPanels, other.Server, other.SyncDomain)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceCreationInformation"/> class.
        /// </summary>
        public DeviceCreationInformation(ISystemModelContent device, string deviceName, IHelpSource helpSource, DeviceType deviceType, ulong productIdentifier,
            string productName, string serialNumber, string chassisOrParentName, ulong chassisNumber, ulong chassisOrParentSlot, bool isSimulated,
            IEnumerable<string> supportedSoftFrontPanels, GrpcDeviceServerIdentifier server, SyncDomainInfo syncDomain)
        {
            _device = device;
            DeviceName = deviceName;
            HelpSource = helpSource;
            DeviceType = deviceType;
            ProductIdentifier = productIdentifier;
            ProductName = productName;
            SerialNumber = serialNumber;
            ChassisOrParentName = chassisOrParentName;
            ChassisNumber = chassisNumber;
            ChassisOrParentSlot = chassisOrParentSlot;
            IsSimulated = isSimulated;
            // A null server becomes the default, so Server is never null and Equals can call it
            // safely.
            Server = server ?? GrpcDeviceServerIdentifier.Default;
            SupportedSoftFrontPanels = supportedSoftFrontPanels;
            SyncDomain = syncDomain;
            // Every instance starts live; a producer that found another presence sets it.
            DevicePresence = DevicePresence.Live;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceCreationInformation"/> class for content with no parent, slot or front panels, such as a chassis.
        /// </summary>
        public DeviceCreationInformation(ISystemModelContent device, string deviceName, IHelpSource helpSource, DeviceType deviceType, ulong productIdentifier,
            string productName, string serialNumber, bool isSimulated, SyncDomainInfo syncDomain, GrpcDeviceServerIdentifier server) : this(device, deviceName,
            helpSource, deviceType, productIdentifier, productName, serialNumber, string.Empty, 0xFFFFF000u, 0xFFFFF001ul, isSimulated,
            Enumerable.Empty<string>(), server, syncDomain)
        {
        }

        protected DeviceCreationInformation(ISystemModelContent device, IDeviceCreationInformation other) : this(device,
            other.DeviceName, other.HelpSource, other.DeviceType, other.ProductIdentifier, other.ProductName,
            other.SerialNumber, other.ChassisOrParentName, other.ChassisNumber, other.ChassisOrParentSlot,
            other.IsSimulated, other.SupportedSoftFrontPanels, other.Server, other.SyncDomain)
        {
        }

        /// <summary>
        /// Gets the value of the device's user settable name.
        /// </summary>
        /// <value>The device name.</value>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Gets the help source for the instrument created from this device.
        /// </summary>
        /// <value>The help source.</value>
        public IHelpSource HelpSource { get; }

        /// <summary>
        /// Gets the type of device (such as simulated, or a chassis).
        /// </summary>
        /// <value>The type of device.</value>
        public DeviceType DeviceType { get; }

        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        /// <value>The product identifier of the device.</value>
        public ulong ProductIdentifier { get; }
        
        /// <summary>
        /// Gets the value of the device's chassis name, if one exists, otherwise returns the parent name.
        /// </summary>
        /// <value>The chassis name.</value>
        public string ChassisOrParentName { get; private set; }

        /// <summary>
        /// Gets the chassis number of the device, if one exists. Returns 0 if the device has no associated chassis.
        /// </summary>
        /// <value>The chassis number.</value>
        public ulong ChassisNumber { get; private set; }

        /// <summary>
        /// Gets the slot of the chassis or parent, if one exists. Returns 0 if the device has no associated chassis.
        /// </summary>
        /// <value>The chassis slot.</value>
        public ulong ChassisOrParentSlot { get; }

        /// <summary>
        /// Gets the value of the product name.
        /// </summary>
        /// <value>The name of the device.</value>
        public string ProductName { get; }

        /// <summary>
        /// Gets the value of the device's serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber { get; }
        
        /// <summary>
        /// Grpc gets the value of the grpc server that provides access to this device (found in grpcDeviceServer.ini).
        /// </summary>
        /// <value>The grpc server.</value>
        public GrpcDeviceServerIdentifier Server { get; }

        /// <summary>
        /// Gets if this device is simulated.
        /// </summary>
        /// <value><c>true</c> if this device is simulated, otherwise <c>false</c>.</value>
        public bool IsSimulated { get; }

        /// <summary>
        /// Gets the supported soft front panels.
        /// </summary>
        /// <value>
        /// The supported soft front panels.
        /// </value>
        public IEnumerable<string> SupportedSoftFrontPanels { get; }

        /// <summary>
        /// Gets the information about the device's explicit synchronization domain, if applicable.
        /// </summary>
        /// <value>
        /// The device's explicit synchronization domain's information, or null.
        /// </value>
        public SyncDomainInfo SyncDomain { get; }

        /// <summary>
        /// Gets the device's presence status.
        /// </summary>
        /// <value>Returns the device presence.</value>
        public DevicePresence DevicePresence { get; internal set; }

        internal ISystemModelContent Device => _device;

        /// <summary>
        /// Determines whether the specified <see cref="IDeviceCreationInformation" /> is equal to the current <see cref="DeviceCreationInformation" />.
        /// </summary>
        public bool Equals(IDeviceCreationInformation deviceCreationInformation)
        {
            // Any other IDeviceCreationInformation implementation compares as unequal.
            return Equals(deviceCreationInformation as DeviceCreationInformation);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to the current <see cref="DeviceCreationInformation" />.
        /// </summary>
        public override bool Equals(object obj)
        {
            var deviceCreationInformation = obj as DeviceCreationInformation;
            // Objects of other types fall back to reference equality.
            return deviceCreationInformation != null ? Equals(deviceCreationInformation) : base.Equals(obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the device only; equal objects share the same device reference, so they hash
            // alike even when servers differ, as the contract allows. A null device gives a
            // constant hash.
            return _device?.GetHashCode() ?? 123456;
        }

        /// <summary>
        /// Updates the name of the device.
        /// </summary>
        /// <param name="newName">The new name.</param>
        public void UpdateName(string newName)
        {
            // The name is not part of equality or the hash, so renaming keeps set and dictionary
            // membership valid.
            DeviceName = newName;
        }

        /// <summary>
        /// Updates the name of the chassis.
        /// </summary>
        /// <param name="newName">The new name.</param>
        internal void UpdateChassisOrParentName(string newName)
        {
            ChassisOrParentName = newName;
        }

        /// <summary>
        /// Updates the number of the chassis.
        /// </summary>
        /// <param name="newNumber">The new number.</param>
        internal void UpdateChassisNumber(ulong newNumber)
        {
            ChassisNumber = newNumber;
        }

        private bool Equals(DeviceCreationInformation deviceCreationInformation)
        {
            if (deviceCreationInformation == null) return false;

            // The device is compared by reference: two instances wrapping equal but distinct model
            // objects are unequal.
            return ReferenceEquals(_device, deviceCreationInformation._device) &&
                    Server.Equals(deviceCreationInformation.Server);
        }
    }
}
