using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Contract to notify about device presence status.
    /// </summary>
    internal sealed class NullDevicePresenceStrategy : IDevicePresenceStrategy
    {
        /// <inheritdoc />
        public void OnRelinkDevice(DeviceIdentificationInformation oldDeviceIdentificationInformation)
        {
        }

        /// <inheritdoc />
        public void OnRemoveChannels(IEnumerable<IChannel> channelsToRemove)
        {
        }

        /// <inheritdoc />
        public void OnRenameDevice(DeviceIdentificationInformation deviceIdentificationInformation)
        {
        }

        /// <inheritdoc />
        public void OnAddDevice(DeviceIdentificationInformation deviceIdentificationInformation)
        {
        }

        /// <inheritdoc />
        public void OnRemoveDevices(IList<IDeviceInformation> removedDeviceInformationList, IEnumerable<IDeviceDiscoveryObserver> observerList)
        {
        }

        /// <inheritdoc />
        public void OnUpdateDeviceList(DeviceIdentificationInformation oldDeviceIdentificationInfo, DeviceIdentificationInformation newDeviceIdentificationInfo)
        {
        }
    }
}
