using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Follows the devices of a device manager to keep the device list's presence of each device.
    /// </summary>
    internal interface IDevicePresenceStrategy
    {
        /// <summary>
        /// Called when the old device is relinked to another.
        /// </summary>
        void OnRelinkDevice(DeviceIdentificationInformation oldDeviceIdentificationInformation);

        /// <summary>
        /// Called when channels are removed from the instrument.
        /// </summary>
        void OnRemoveChannels(IEnumerable<IChannel> channelsToRemove);

        /// <summary>
        /// Called before a device is renamed, with its new identity.
        /// </summary>
        void OnRenameDevice(DeviceIdentificationInformation deviceIdentificationInformation);

        /// <summary>
        /// Called before a device is added to the list.
        /// </summary>
        void OnAddDevice(DeviceIdentificationInformation deviceIdentificationInformation);

        /// <summary>
        /// Called with the devices removed from the list, before the observers hear of it.
        /// </summary>
        void OnRemoveDevices(IList<IDeviceInformation> removedDeviceInformationList, IEnumerable<IDeviceDiscoveryObserver> observerList);

        /// <summary>
        /// Called after a device was added or renamed, with its old and new identity.
        /// </summary>
        void OnUpdateDeviceList(DeviceIdentificationInformation oldDeviceIdentificationInfo, DeviceIdentificationInformation newDeviceIdentificationInfo);
    }
}
