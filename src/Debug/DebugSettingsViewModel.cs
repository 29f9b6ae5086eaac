using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// View model of the <see cref="DebugSettingsView"/>: the debug settings of each debuggable device in the system,
    /// kept up to date while the view is open by a <see cref="DebuggableDevicesChangeWatcher"/>.
    /// </summary>
    public sealed class DebugSettingsViewModel : BaseViewModel, IDebuggableDevicesChangeObserver
    {
        private readonly IDeviceManager _deviceManager;
        private DebuggableDevicesChangeWatcher _debuggableDevicesChangeWatcher;

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugSettingsViewModel"/> class and starts watching the debuggable devices.
        /// </summary>
        /// <param name="deviceManager">Gives the capabilities of each device.</param>
        /// <param name="unifiedDeviceManager">Lists the devices of the system.</param>
        /// <param name="pollIntervalInMilliseconds">How often the debuggable devices are polled.</param>
        public DebugSettingsViewModel(IDeviceManager deviceManager, UnifiedDeviceManager unifiedDeviceManager, double pollIntervalInMilliseconds)
        {
            _deviceManager = deviceManager;
            CloseCommand = new RelayCommand(_ => RequestClose?.Invoke(this, EventArgs.Empty));
            _debuggableDevicesChangeWatcher = new DebuggableDevicesChangeWatcher(unifiedDeviceManager, this, pollIntervalInMilliseconds);
            _debuggableDevicesChangeWatcher.Start();
        }

        /// <summary>
        /// Raised when the view is to close.
        /// </summary>
        public event EventHandler RequestClose;

        /// <summary>
        /// Gets the debug settings of the debuggable devices.
        /// </summary>
        public ObservableCollection<DeviceStaticDebugSettings> Devices { get; } = new ObservableCollection<DeviceStaticDebugSettings>();

        /// <summary>
        /// Gets the command that closes the view.
        /// </summary>
        public ICommand CloseCommand { get; }

        /// <summary>
        /// Stops watching the debuggable devices.
        /// </summary>
        public void DetachObserver()
        {
            if (_debuggableDevicesChangeWatcher == null)
            {
                return;
            }
            _debuggableDevicesChangeWatcher.Stop();
            _debuggableDevicesChangeWatcher.Cleanup();
            _debuggableDevicesChangeWatcher = null;
        }

        /// <inheritdoc/>
        public void OnDebuggableDevicesFound(IDictionary<string, IEnumerable<IDeviceDescriptor>> foundDeviceDescriptorsBySfpType)
        {
            foreach (var device in foundDeviceDescriptorsBySfpType.Values.SelectMany(devices => devices))
            {
                Devices.Add(new DeviceStaticDebugSettings(_deviceManager, new DeviceIdentificationInformation(device.DeviceName, device.ProductIdentifier)));
            }
        }

        /// <inheritdoc/>
        public void OnDebuggableDevicesLost(IDictionary<string, IEnumerable<IDeviceDescriptor>> lostDeviceDescriptorsBySfpType)
        {
            foreach (var device in lostDeviceDescriptorsBySfpType.Values.SelectMany(devices => devices))
            {
                var settings = Devices.FirstOrDefault(d => d.DeviceName == device.DeviceName && d.ProductId == device.ProductIdentifier);
                if (settings != null)
                {
                    Devices.Remove(settings);
                }
            }
        }
    }
}
