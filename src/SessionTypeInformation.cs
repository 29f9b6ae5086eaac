using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides information used to determine the type of sessions.
    /// </summary>
    public class SessionTypeInformation : ISessionTypeInformation
    {
        /// <summary>
        /// Set once at construction. Every per-device check delegates here.
        /// </summary>
        private readonly ISessionOperations _sessionOperations;
        /// <summary>
        /// Supplies the reservation ID for the current-task checks. The source-level checks do not
        /// use it.
        /// </summary>
        private readonly ISessionParameters _sessionParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionTypeInformation"/> class.
        /// </summary>
        /// <param name="sessionOperations">The session operations provides information about the session, such as its type.</param>
        /// <param name="sessionParameters">The session parameters used in reserving hardware sessions.</param>
        public SessionTypeInformation(ISessionOperations sessionOperations, ISessionParameters sessionParameters)
        {
            _sessionOperations = sessionOperations;
            _sessionParameters = sessionParameters;
        }

        /// <summary>
        /// Checks if the conditions are conducive to launching instrument's UI in "App" mode.
        /// </summary>
        /// <param name="serverIdentifier">The CGD server the instrument will connect to.</param>
        /// <param name="activeDevices">The list of devices associated with the instrument.</param>
        /// <param name="deviceIdToSessionInfoCache">An optional cache used to optimize communication.</param>
        /// <returns>True if at least one of the devices can be monitored.</returns>
        public bool ShouldAutoLaunchToMonitorMode(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<string> activeDevices, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Any stops at the first monitorable device, and an empty device list gives false. The
            // optional cache is passed through unchanged and may be null.
            return activeDevices.Any(deviceName => _sessionOperations.CanMonitorDevice(serverIdentifier, deviceName, deviceIdToSessionInfoCache));
        }

        /// <summary>
        /// Checks if at least one device is reserved by the given reservation ID.
        /// </summary>
        /// <param name="serverIdentifier">The CGD server the instrument will connect to.</param>
        /// <param name="activeDevices">The list of devices associated with the instrument.</param>
        /// <param name="deviceIdToSessionInfoCache">An optional cache used to optimize communication.</param>
        /// <returns>True-Atleast one of the device is reserved by the CurrentTask with the reservation ID indicated in SessionParameters.
        /// False-otherwise.</returns>
        public bool IsAtleastOneHardwareSessionReservedByThisTask(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<string> activeDevices, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Stops at the first device reserved by this task using the reservation ID from the
            // parameters given at construction. An empty list gives false.
            return activeDevices.Any(device => _sessionOperations.IsSessionReservedByCurrentTask(serverIdentifier, device, _sessionParameters, deviceIdToSessionInfoCache));
        }

        /// <summary>
        /// Checks if at least one device is reserved by a  high priority session via the given reservation ID.
        /// </summary>
        /// <param name="serverIdentifier">The CGD server the instrument will connect to.</param>
        /// <param name="activeDevices">The list of devices associated with the instrument.</param>
        /// <param name="deviceIdToSessionInfoCache">An optional cache used to optimize communication.</param>
        /// <returns>True-Atleast one of the device is reserved by a high priority session with the reservation ID indicated in SessionParameters.
        /// False-otherwise.</returns>
        public bool IsAtLeastOneHighPrioritySessionReservedByThisTask(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<string> activeDevices, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Same as the check above, but only high-priority reservations by this task count.
            return activeDevices.Any(device => _sessionOperations.IsHighPrioritySessionReservedByCurrentTask(serverIdentifier, device, _sessionParameters, deviceIdToSessionInfoCache));
        }

        /// <summary>
        /// Checks if a device is reserved by the given reservation ID.
        /// </summary>
        /// <param name="serverIdentifier">The CGD server the instrument will connect to.</param>
        /// <param name="resourceName">The name of the instrument resource.</param>
        /// <param name="deviceIdToSessionInfoCache">An optional cache used to optimize communication.</param>
        /// <returns>True-the device is reserved by the CurrentTask with the reservation ID or instrument id indicated in SessionParameters.
        /// False-otherwise.</returns>
        public bool IsHardwareSessionReservedForSourceInCurrentTask(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Single-device form of the current-task reservation check.
            return _sessionOperations.IsSessionReservedByCurrentTask(serverIdentifier, resourceName, _sessionParameters, deviceIdToSessionInfoCache);
        }

        /// <summary>
        /// Checks if a device is reserved by an instrument,task or simulated:[sysfake/sysfaketype] or in monitor mode in a third task or Automation
        /// </summary>
        /// <param name="serverIdentifier">The CGD server the instrument will connect to.</param>
        /// <param name="resourceName">The name of the instrument resource.</param>
        /// <param name="deviceIdToSessionInfoCache">An optional cache used to optimize communication.</param>
        /// <returns>True-if the device has a valid session i.e instrument,task  or simulated:[sysfake/sysfaketype] or monitoring in outside automation (i.e another task/CalraTix/Automation)
        /// False-otherwise.</returns>
        public bool IsHardwareSessionReservedForSource(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // No session parameters are passed, so a reservation by any task or tool counts, not
            // only this task.
            return _sessionOperations.IsSessionReservedForSource(serverIdentifier, resourceName, deviceIdToSessionInfoCache);
        }

        /// <summary>
        /// Checks if a device is reserved by a high priority session like CalraTix,SFP Calibration ect via the given reservation ID.
        /// </summary>
        /// <param name="serverIdentifier">The CGD server the instrument will connect to.</param>
        /// <param name="resourceName">The name of the instrument resource.</param>
        /// <param name="deviceIdToSessionInfoCache">An optional cache used to optimize communication.</param>
        /// <returns>True-device is reserved by a high priority session with the reservation ID indicated in SessionParameters.
        /// False-otherwise.</returns>
        public bool DoesHighPrioritySessionExistForSource(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Checks for any high-priority session on the device, regardless of which task holds
            // it.
            return _sessionOperations.DoesHighPrioritySessionExistForSource(serverIdentifier, resourceName, deviceIdToSessionInfoCache);
        }

        /// <summary>
        ///  Checks if calibration sessions exist for any of the devices associated with an instrument
        /// </summary>
        /// <param name="serverIdentifier">The CGD server the instrument will connect to. Assumes the devices are on the same server.</param>
        /// <param name="activeDevices">The list of devices associated with the instrument.</param>
        /// <param name="deviceIdToSessionInfoCache">An optional cache used to optimize communication.</param>
        /// <returns> True - means Calibration sessions exist at atleast one of the devices,false-otherwise.</returns>
        public bool DoesCalibrationSessionsExistForAnyDevices(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<string> activeDevices, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // A device counts only when it has a high-priority session that cannot be monitored.
            // Monitorable high-priority sessions are excluded. An empty list gives false.
            return activeDevices.Any(device => _sessionOperations.DoesHighPrioritySessionExistForSource(serverIdentifier, device, deviceIdToSessionInfoCache) && !_sessionOperations.IsSessionMonitorable(serverIdentifier, device, deviceIdToSessionInfoCache));
        }

        /// <summary>
        /// Returns the prefered session of the instrumet based on memento data and information like are we clicking start ect.
        /// </summary>
        /// <param name="instrumentMemento">The memento of the instrument for which the session is being checked.</param>
        /// <param name="updateInformation">Reference to IUpdateinformation interface.</param>
        /// <returns> Simulated Only-When any of the channels' devices is not live.
        /// HardwareOnly-When visiting the started state or when the instrument is connected.
        /// Use Hardware if Available-otherwise.</returns>
        public SessionType GetPreferredSessionTypeForInstrument(IInstrumentMemento instrumentMemento, IUpdateInformation updateInformation)
        {
            // Checked first, so a single non-live channel forces simulation even in the started
            // state or when connected. An instrument with no channels falls through to the checks
            // below.
            if (instrumentMemento.Channels.Any(channel => channel.DevicePresence != DevicePresence.Live))
            {
                return SessionType.SimulatedOnly;
            }

            // The started state forces hardware regardless of connection status.
            if (updateInformation.IsVisitingStartedState)
            {
                return SessionType.HardwareOnly;
            }

            // A connected instrument keeps hardware outside the started state.
            if (instrumentMemento.ConnectionStatus.CurrentValue == Converters.ConnectionStatus.Connected)
            {
                return SessionType.HardwareOnly;
            }

            // Fallback when all devices are live, the instrument is not started and it is not
            // connected.
            return SessionType.UseHardwareIfAvailable;
        }
    }
}
