using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Represents debug settings that does not belong to the instrument but to an unique device part of the system.
    /// Those settings are being changed with DebugSettingsView.
    /// </summary>
    public sealed class DeviceStaticDebugSettings : BaseViewModel
    {
        /// <summary>
        /// ChassisOrParentSlot is compared with this marker; a match shows an empty slot instead of
        /// a number.
        /// </summary>
        private const ulong DeviceOnDefaultChassisSlot = 0xFFFFF001;

        private bool _debugEnabled;
        private string _deviceName = string.Empty;

        internal DeviceStaticDebugSettings(IDeviceManager deviceManager, DeviceIdentificationInformation deviceIdInfo)
        {
            var deviceCapabilities = deviceManager.GetDeviceCapabilities(deviceIdInfo);
            // DeviceName is set through its setter, which raises a notification for
            // DeviceNameWithServer rather than for DeviceName.
            DeviceName = deviceCapabilities.DeviceName;
            ProductId = deviceCapabilities.ProductIdentifier;
            ProductName = deviceCapabilities.ProductName;
            SlotNumber = deviceCapabilities.ChassisOrParentSlot == DeviceOnDefaultChassisSlot ?
                string.Empty :
                deviceCapabilities.ChassisOrParentSlot.ToString();
            Server = deviceIdInfo.Server;
            
            // Every capabilities object passed in must implement IRemoteDebugAttributeAccessor;
            // otherwise the cast throws InvalidCastException.
            DebugSupported = ((IRemoteDebugAttributeAccessor)deviceCapabilities).IsDebugSessionSupported();
            DebugEnabled = ((IRemoteDebugAttributeAccessor)deviceCapabilities).IsDebugSessionEnabled();
            // BreakpointEnabled starts from whether the debug session server runs out of process.
            BreakpointEnabled = ((IRemoteDebugAttributeAccessor)deviceCapabilities).IsDebugSessionServerOutOfProcess();
        }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        public string DeviceName
        {
            get => _deviceName;
            set
            {
                // On a change only DeviceNameWithServer is notified, since that is what the view
                // shows.
                if (_deviceName != value)
                {
                    _deviceName = value;
                    NotifyPropertyChanged(nameof(DeviceNameWithServer));
                }
            }
        }

        /// <summary>
        /// Gets the name of the device with server.
        /// </summary>
        public string DeviceNameWithServer
        {
            get
            {
                // Remote devices are shown with the server display name through a format string;
                // local devices show only the bare name.
                if (Server.IsRemote)
                {
                    return string.Format(Strings.ServerPrefixFormat, Server.DisplayName, DeviceName);
                }
                else
                {
                    return DeviceName;
                }
            }
        }

        /// <summary>
        /// Gets the product name.
        /// </summary>
        public string ProductName { get; }

        /// <summary>
        /// Gets the product ID.
        /// </summary>
        public ulong ProductId { get; }

        /// <summary>
        /// Gets the location where the device is installed.
        /// </summary>
        public string SlotNumber { get; }

        /// <summary>
        /// Gets where the device is installed.
        /// </summary>
        public GrpcDeviceServerIdentifier Server { get; }

        /// <summary>
        /// Gets or sets a value indicating whether debug session is enabled.
        /// </summary>
        public bool DebugEnabled
        {
            get => _debugEnabled;
            set
            {
                if(_debugEnabled != value)
                {
                    _debugEnabled = value;
                    NotifyPropertyChanged(nameof(DebugEnabled));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether breakpointing is enabled during debug session.
        /// </summary>
        public bool BreakpointEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether debug session is supported by the driver.
        /// </summary>
        public bool DebugSupported { get; set; }
    }
}
