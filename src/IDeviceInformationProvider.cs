using System.Collections.Generic;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Determines if the device is a Live target or not.
    /// <para>
    /// Introduced in version 14.0
    /// </para>
    /// </summary>
    public enum DeviceConnectionMode
    {
        /// <summary>
        /// Device is a live target.
        /// </summary>
        Live,

        /// <summary>
        /// Device is a design target.
        /// </summary>
        Design
    }

    /// <summary>
    /// Interface for all IDeviceInformationProducers which wish to communicate with a consumer.
    /// </summary>
    public interface IDeviceInformationConsumer
    {
        /// <summary>
        /// Raised when devices are added into the project.
        /// </summary>
        /// <param name="addedDevices">List of addedDevices</param>
        void OnDevicesAdded(IList<IDeviceCreationInformation> addedDevices);

        /// <summary>
        /// Raised when devices are renamed in the project.
        /// </summary>
        /// <param name="renamedDevices">List of renamedDevices</param>
        void OnDevicesRenamed(IList<IDeviceRenameInformation> renamedDevices);

        /// <summary>
        /// Raised when devices are removed from the project.
        /// </summary>
        /// <param name="removedDevices">List of removedDevices</param>
        void OnDevicesRemoved(IList<IDeviceCreationInformation> removedDevices);
    }

    /// <summary>
    /// Responsible for creating updated information about the presence of devices managed by the device producer.
    /// The consumer of that information will be notified of device presence changes when calling FinalizeDeviceInformationProducer().
    /// <para>
    /// Introduced in version 14.0
    /// </para>
    /// </summary>
    public interface IDeviceInformationProducer
    {
        /// <summary>
        /// Information about all registered devices which can be consumed by a consumer.
        /// </summary>
        IList<IDeviceCreationInformation> DeviceCreationInformations { get; }

        /// <summary>
        /// Consumer of the information this device information producer produces.
        /// </summary>
        IDeviceInformationConsumer Consumer { get; set; }

        /// <summary>
        /// Notifies the consumer of changes in the device information.
        /// </summary>
        void FinalizeDeviceInformationProducer();
    }
}
