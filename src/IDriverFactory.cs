using NationalInstruments.Composition;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A factory interface used to create driver instances using the driver's API.
    /// </summary>
    /// <remarks>Class provides methods to manage device lifetime using driver's access to the device.</remarks>
    public interface IDriverFactory
    {
        /// <summary>
        /// Gets the <see cref="IDriverUtility"/> of hardware attributes for a specific instrument driver
        /// </summary>
        IDriverUtility DriverUtility { get; }

        /// <summary>
        /// Returns true if specialized plugin defined under device, otherwise, it will return false. 
        /// </summary>
        bool TryGetSpecializedPanelType(IDeviceInformation deviceInformation, out SpecializedModelInformation specializedModelInfo);

        /// <summary>
        /// Creates a Device Information based on the passed information.
        /// </summary>
        /// <returns>Created Device Information</returns>
        bool TryCreateDeviceInformation(IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation, out IDeviceInformation deviceInformation);
        
        /// <summary>
        /// Creates an instance of <see cref="IDriverOperations"/> for the specified driver.
        /// </summary>
        IDriverOperations CreateDriverOperations(IDeviceManager deviceManager, IInstrumentNotificationCollection notificationCollection, bool shouldCreateHighPrioritySessions);

        /// <summary>
        /// Creates an instance of <see cref="INameValidator"/> for the specified driver.
        /// </summary>
        INameValidator CreateNameValidator();

        /// <summary>
        /// Creates an instance of <see cref="IExceptionTranslator"/> for the specified driver.
        /// </summary>
        IExceptionTranslator CreateDriverExceptionTranslator();

        /// <summary>
        /// Creates an instance of <see cref="IDriverAttributeFactory"/> for the instrument driver of which this <see cref="IDriverFactory"/> is a part.
        /// </summary>
        IDriverAttributeFactory CreateDriverAttributeFactory();

        /// <summary>
        /// Attempts to get device information for specified driver demo mode.
        /// </summary>
        bool TryGetDemoModeDeviceInformation(out string deviceName, out ulong productId);

        /// <summary>
        /// Checks installed driver compatibility for driver name and packages
        /// </summary>
        void CheckDriverRequirements(ICompositionHost host, string driverName, string packageName, string minimumVersion, IEnumerable<string> registryLocationsForVersion, GrpcDeviceServerIdentifier server);

        /// <summary>
        /// Returns true if the driver supports remote device session usage
        /// </summary>
        bool SupportsRemoteDevices { get; }
    }
}
