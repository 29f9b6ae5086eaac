using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides details on hardware attributes for a specific instrument driver through its associated IDriverFactory
    /// </summary>
    public interface IDriverUtility
    {
        /// <summary>
        /// Gets a value indicating whether a specified collection of devices are debuggable.
        /// </summary>
        bool DoesDriverSupportDebugMode(IEnumerable<IDeviceDescriptor> devices);

        /// <summary>
        /// Gets a value indicating whether a device is in debug mode.
        /// </summary>
        bool DoesDeviceHaveDebugModeEnabled(IDeviceDescriptor device);

        /// <summary>
        /// Gets a value indicating whether a device supports monitoring.
        /// </summary>
        bool CanMonitorDevice(IDeviceDescriptor device);

        /// <summary>
        /// Determines if device can be persisted for the remainder of a system process's lifetime
        /// </summary>
        bool IsDevicePersistent(IDeviceDescriptor device);

        /// <summary>
        /// Gets the driver specific terminals information
        /// </summary>
        ITerminalsInformation TerminalsInformation { get; }
    }
}
