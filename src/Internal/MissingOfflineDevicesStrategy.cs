using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// The presence strategy of an instrument that supports offline devices. A device of the instrument's
    /// device list that goes away stays in the device manager as a Missing placeholder, and a live device
    /// that comes back replaces its placeholder. The device list follows the names and presences.
    /// </summary>
    internal sealed class MissingOfflineDevicesStrategy : IDevicePresenceStrategy
    {
        private readonly DeviceManager _deviceManager;

        public MissingOfflineDevicesStrategy(DeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
        }

        /// <summary>
        /// The placeholder of the old device and its list entry go; its channels move to the new device.
        /// </summary>
        public void OnRelinkDevice(DeviceIdentificationInformation oldDeviceIdentificationInformation)
        {
            _deviceManager.RemoveOfflineDevice(oldDeviceIdentificationInformation);
            _deviceManager.Instrument.DeviceListInformation.RemoveDevice(oldDeviceIdentificationInformation);
        }

        /// <summary>
        /// An offline device that none of the remaining channels uses any more leaves the device manager and the
        /// device list.
        /// </summary>
        public void OnRemoveChannels(IEnumerable<IChannel> channelsToRemove)
        {
            var remainingChannels = _deviceManager.Instrument.Memento.Channels.Except(channelsToRemove).ToList();
            var devicesOfRemovedChannels = channelsToRemove.Select(channel => channel.DeviceIdInfo).Distinct().ToList();
            foreach (var deviceIdentificationInformation in devicesOfRemovedChannels)
            {
                if (remainingChannels.Any(channel => channel.DeviceIdInfo == deviceIdentificationInformation)
                    || !_deviceManager.TryGetDeviceInformation(deviceIdentificationInformation, out var deviceInformation)
                    || deviceInformation.DevicePresence == DevicePresence.Live)
                {
                    continue;
                }

                _deviceManager.RemoveOfflineDevice(deviceIdentificationInformation);
                _deviceManager.Instrument.DeviceListInformation.RemoveDevice(deviceIdentificationInformation);
            }
        }

        /// <summary>
        /// A device renamed to the name of a placeholder replaces the placeholder.
        /// </summary>
        public void OnRenameDevice(DeviceIdentificationInformation deviceIdentificationInformation)
        {
            _deviceManager.RemoveOfflineDevice(deviceIdentificationInformation);
        }

        /// <summary>
        /// A device that comes back replaces its placeholder.
        /// </summary>
        public void OnAddDevice(DeviceIdentificationInformation deviceIdentificationInformation)
        {
            _deviceManager.RemoveOfflineDevice(deviceIdentificationInformation);
        }

        /// <summary>
        /// A live device of the device list that goes away comes back as a Missing placeholder.
        /// </summary>
        public void OnRemoveDevices(IList<IDeviceInformation> removedDeviceInformationList, IEnumerable<IDeviceDiscoveryObserver> observerList)
        {
            var listedDevices = _deviceManager.Instrument.DeviceListInformation.DeviceIdentifiers.ToList();
            var missingDevices = removedDeviceInformationList
                .Where(deviceInformation => deviceInformation.DevicePresence == DevicePresence.Live && listedDevices.Contains(deviceInformation.DeviceIdentifier))
                .Select(deviceInformation => deviceInformation.CreateOfflineDeviceCreationInformation(DevicePresence.Missing))
                .ToList();
            if (missingDevices.Any())
            {
                _deviceManager.AddDevices(missingDevices);
            }
        }

        /// <summary>
        /// The device list takes the new name and the presence of the device.
        /// </summary>
        public void OnUpdateDeviceList(DeviceIdentificationInformation oldDeviceIdentificationInfo, DeviceIdentificationInformation newDeviceIdentificationInfo)
        {
            _deviceManager.OnUpdateDeviceList(oldDeviceIdentificationInfo, newDeviceIdentificationInfo);
        }
    }
}
