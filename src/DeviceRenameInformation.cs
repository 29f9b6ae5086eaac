using NationalInstruments.DataManagement.Design;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Holds information required for rename device request.
    /// </summary>
    public class DeviceRenameInformation : DeviceCreationInformation, IDeviceRenameInformation
    {
        // New name of device
        private readonly string _newDeviceName;

        /// <param name="deviceCreationInformation">deviceCreationInformation to be included in DeviceRenameInformation.</param>
        /// <param name="newDeviceName">New Name of Device</param>
        public DeviceRenameInformation(DeviceCreationInformation deviceCreationInformation, string newDeviceName)
            : base(deviceCreationInformation)
        {
            // Only the new name is stored here. The base constructor copies the creation
            // information.
            _newDeviceName = newDeviceName;
        }

        /// <param name="device">session device.</param>
        /// <param name="deviceCreationInformation">deviceCreationInformation to be included in DeviceRenameInformation.</param>
        /// <param name="newDeviceName">New Name of Device</param>
        public DeviceRenameInformation(ISystemModelContent device, IDeviceCreationInformation deviceCreationInformation, string newDeviceName)
            : base(device, deviceCreationInformation)
        {
            // The device and creation information go to the base class. The new name is kept as
            // passed, with no check.
            _newDeviceName = newDeviceName;
        }
        
        /// <inheritdoc cref="IDeviceRenameInformation.NewDeviceName" />
        public string NewDeviceName => _newDeviceName;
    }
}
