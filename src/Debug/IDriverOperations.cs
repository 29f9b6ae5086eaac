using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Provides debugging methods from the driver plugin for use by the instrument framework.
    /// </summary>
    public interface IDriverOperations
    {
        /// <summary>
        /// Communicates the intended monitor mode to the driver in order to close the correct session(s) at the right time during starting an instrument.
        /// </summary>
        /// <param name="newMonitorMode">The monitor mode that will be used after this method.</param>
        /// <param name="activeSources">A collection of sources being used to create a monitor/control session</param>
        void ConfigureMonitorMode(MonitorMode newMonitorMode, IEnumerable<string> activeSources);

        /// <summary>
        /// Determines whether the instrument is running in monitor mode based on driver-specific logic.
        /// </summary>
        /// <param name="newMonitorMode"> The monitor mode to configure the hardware session with.
        /// The driver can update this value if it is not able to honor the request mode.</param>
        /// <param name="debugStatus"> The instrument's debug status, after configuring the monitor mode.</param>
        void QueryMonitorMode(ref MonitorMode newMonitorMode, out DebugStatus debugStatus);

        /// <summary>
        /// Returns the exception handling status as flags.  Driver authors can call methods from the <see cref="IExceptionTranslator"/> DriverExceptionTranslator that has a flag set in order to handle an exception in their driver plugins.  Driver authors can also manually implement these flags to fit their scenario.
        /// </summary>
        /// <param name="e">Exception to retrieve driver handling flags from</param>
        /// <returns>Returns the exception handling status as flags</returns>
        MonitorModeExceptionFlags GetFlagsForMonitorModeException(Exception e);

        /// <summary>
        /// Checks if the device states has changed.
        /// </summary>
        /// <returns>True if the device state has changed.</returns>
        bool DeviceStateChanged();

        /// <summary>
        /// Closes all hardware sessions.
        /// </summary>
        void CloseHardwareSessions();

        /// <summary>
        /// Communicates the intended monitor mode to the driver for the device on the given server.
        /// By default the server is ignored and the monitor mode is configured as for a local device.
        /// </summary>
        /// <param name="serverIdentifier">The server the device is installed on.</param>
        /// <param name="newMonitorMode">The monitor mode that will be used after this method.</param>
        /// <param name="activeSources">A collection of sources being used to create a monitor/control session</param>
        public void ConfigureMonitorMode(GrpcDeviceServerIdentifier serverIdentifier, MonitorMode newMonitorMode, IEnumerable<string> activeSources)
        {
            // Default interface implementation: a driver that does not override this ignores the
            // server and uses the local overload, so remote devices are configured as if they were
            // local, and existing implementers keep compiling without adding it.
            ConfigureMonitorMode(newMonitorMode, activeSources);
        }
    }
}
