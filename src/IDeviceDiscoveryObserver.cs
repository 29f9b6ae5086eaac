using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface that may be implemented by components that wish to be updated when devices are added or removed from the system.
    /// </summary>
    public interface IDeviceDiscoveryObserver
    {
        /// <summary>
        /// Clients can provide a filter that tells us when/whether or not to call back observers.
        /// </summary>
        /// <remarks>If an observer's filter is null, then the observer is assumed to not want to receive any updates.</remarks>
        IDeviceDiscoveryNotificationFilter NotificationFilter { get; }

        /// <summary>
        /// Called by an <see cref="IDeviceManager"/> when devices are added.
        /// </summary>
        /// <param name="deviceManager">The IDeviceManager device were added to.</param>
        /// <param name="addedDeviceInformation">A list of added device information.</param>
        void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation addedDeviceInformation);

        /// <summary>
        /// Called by an <see cref="IDeviceManager"/> when devices are removed.
        /// </summary>
        /// <param name="deviceManager">The IDeviceManager the devices were removed from.</param>
        /// <param name="removedDeviceInformation">A list of removed device information.</param>
        void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation);

        /// <summary>
        /// Called by an <see cref="IDeviceManager"/> when a device is renamed.
        /// </summary>
        /// <param name="deviceManager">The IDeviceManager that had the device renamed on it.</param>
        /// <param name="renamedDeviceInformation">The renamed device information.</param>
        /// <param name="oldName">The name of the device before the update.</param>
        /// <param name="newName">The new name of the device after the update.</param>
        void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation, string oldName, string newName);

        /// <summary>
        /// Called by an <see cref="IDeviceManager"/> when a device is updated.
        /// </summary>
        /// <param name="deviceManager">The IDeviceManager the device was updated on.</param>
        /// <param name="updatedDeviceInformation">The updated device information.</param>
        void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation);
    }
}
