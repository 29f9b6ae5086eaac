using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A device creation information for representing an offline device
    /// </summary>
    public class OfflineDeviceCreationInformation : IDeviceCreationInformationInternal
    {
        /// <summary>
        /// Constructs an instance of <see cref="OfflineDeviceCreationInformation" />
        /// </summary>
        /// <param name="deviceName">
        /// The name of this device.  This is not guaranteed to be unique (e.g. "Device 1").
        /// </param>
        /// <param name="productIdentifier">
        /// Uniquely describes the model of the hardware device.
        /// </param>
        /// <param name="deviceType">Indicates whether this device is an instrument or a system controller.</param>
        /// <param name="devicePresence">Indicates if this device is online, offline, or remote.</param>
        /// <param name="server">The path of grpc server to create a device for.</param>
        public OfflineDeviceCreationInformation(string deviceName, ulong productIdentifier, DeviceType deviceType, DevicePresence devicePresence, GrpcDeviceServerIdentifier server)
        {
            DeviceName = deviceName;
            DeviceType = deviceType;
            ProductIdentifier = productIdentifier;

            // A null server falls back to the default server identifier, so Server is never null
            // for Equals and GetHashCode.
            Server = server ?? GrpcDeviceServerIdentifier.Default;

            // Descriptive fields get fixed placeholder values, since an offline device has no
            // hardware to read them from.
            HelpSource = new HelpSource();
            ProductName = "Offline Name";
            SerialNumber = "Offline S/N";
            ChassisOrParentName = "Offline Rent";
            ChassisNumber = 4294963200;
            ChassisOrParentSlot = 4294963201;
            SupportedSoftFrontPanels = Enumerable.Empty<string>();
            DevicePresence = devicePresence;
            SyncDomain = new SyncDomainInfo(SyncTypes.None, NationalInstruments.InstrumentFramework.SyncDomain.NoneDomain);
            IsSimulated = false;
        }

        /// <summary>
        /// Constructs an instance of <see cref="OfflineDeviceCreationInformation" />
        /// </summary>
        /// <param name="other">The other device creation information</param>
        public OfflineDeviceCreationInformation(OfflineDeviceCreationInformation other)
            : this(other.DeviceName, other.ProductIdentifier, other.DeviceType, other.DevicePresence, other.Server)
        {
            
        }
        /// <summary>
        /// DeviceName is the only property that can change after construction, through UpdateName,
        /// and it is part of the hash code.
        /// </summary>
        public string DeviceName { get; private set; }
        public IHelpSource HelpSource { get; }
        public DeviceType DeviceType { get; }
        public ulong ProductIdentifier { get; }
        public string ChassisOrParentName { get; }
        public ulong ChassisNumber { get; }
        public ulong ChassisOrParentSlot { get; }
        public string ProductName { get; }
        public string SerialNumber { get; }
        public bool IsSimulated { get; }
        public IEnumerable<string> SupportedSoftFrontPanels { get; }
        public SyncDomainInfo SyncDomain { get; }
        public DevicePresence DevicePresence { get; }
        public GrpcDeviceServerIdentifier Server { get; }
        public bool Equals(IDeviceCreationInformation deviceCreationInformation)
        {
            // A description that is not an offline one becomes null after the cast, so the
            // comparison returns false.
            return Equals(deviceCreationInformation as OfflineDeviceCreationInformation);
        }

        public override bool Equals(object obj)
        {
            var other = obj as OfflineDeviceCreationInformation;
            if (other == null)
            {
                // For anything that is not an offline description, the answer falls back to
                // reference equality.
                return base.Equals(obj);
            }

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // DeviceType is compared in Equals but left out of the hash; equal objects still get
            // equal hashes. A null DeviceName throws here.
            return HashCodeHelper.CombineHashCodes(DeviceName.GetHashCode(), ProductIdentifier.GetHashCode(), DevicePresence.GetHashCode(), Server.GetHashCode());
        }

        /// <summary>
        /// Updates the name of the device
        /// </summary>
        /// <param name="newName">The updated name</param>
        public void UpdateName(string newName)
        {
            // Renaming changes the hash code, so remove the object from any hashed set first and
            // add it back afterwards.
            DeviceName = newName;
        }

        private bool Equals(OfflineDeviceCreationInformation offlineDeviceCreationInformation)
        {
            if (offlineDeviceCreationInformation == null)
            {
                return false;
            }

            return DeviceName == offlineDeviceCreationInformation.DeviceName &&
                   ProductIdentifier == offlineDeviceCreationInformation.ProductIdentifier &&
                   DeviceType == offlineDeviceCreationInformation.DeviceType &&
                   DevicePresence == offlineDeviceCreationInformation.DevicePresence &&
                   Server == offlineDeviceCreationInformation.Server;
        }
    }
}
