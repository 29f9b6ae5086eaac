using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Debug.Internal;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Instrument Operations class that adds debugging capabilities to the existing Instrument Operations class.
    /// </summary>
    /// <typeparam name="TMementoType">Specifies the memento type for the instrument in consideration.</typeparam>
    /// <typeparam name="TDriverOperationsType">Specifies the DriverOperations type for the instrument in consideration.</typeparam>
    public abstract class InstrumentOperations<TMementoType, TDriverOperationsType> : BaseInstrumentOperations<TMementoType, TDriverOperationsType>, IInstrumentOperations<TMementoType>
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, NationalInstruments.InstrumentFramework.IDriverOperations, IDriverOperations
    {
        #region Member variables

        private readonly IWorkSequencer _workSequencer;

        private bool _firstCallToUpdateConfiguration = true;

        private DeviceStateChangeWatcher _deviceStateChangeWatcher;

        #endregion

        #region Properties Required By Implementor

        /// <summary>
        /// Gets a value indicating whether the driver vendor supports the debug session exception and shared debug session architecture.
        /// </summary>
        protected abstract bool SupportsAutoMonitoring { get; }

        #endregion

        #region Extensibility Methods Required For Implementors

        /// <summary>
        /// This method is called before UpdateInstrumentConfiguration.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="updateInformation">IUpdateInformation instance containing the change information.</param>
        protected abstract void PreUpdateInstrumentConfiguration(TMementoType instrumentMemento, IUpdateInformation updateInformation);

        /// <summary>
        /// This method is called after Local session reservation has been attempted and our plug-in knows which mode (or type of sessions) it can use.
        /// Subclasses should call the requisite driver operation methods (ConfigureSensorFrequencySelection, ConfigureDataRange, ConfigureTrigger and ConfigureFrontEndServicesAttributes) 
        /// in this method to perform any other asynchronous steps which should be executed in monitor or soft-panel mode.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="updateInformation">IUpdateInformation instance containing the change information.</param>
        /// <param name="sessionType">Identifies the sessions that were re-built.</param>
        protected abstract void UpdateInstrumentConfiguration(TMementoType instrumentMemento, IUpdateInformation updateInformation, SessionType sessionType);

        /// <summary>
        /// Overridden by subclasses to change the debug control mode
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="updateInformation">IUpdateInformation instance containing the change information.</param>
        protected abstract void ChangeInstrumentMonitorMode(TMementoType instrumentMemento, IUpdateInformation updateInformation);

        /// <summary>
        /// Check for if the panel supports control usage
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        protected abstract ValidationResult DebugControlSupported(TMementoType instrumentMemento);

        /// <summary>
        /// Resets the instrument statistics for the given instrument model.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        protected abstract void ResetInstrumentStatistics(TMementoType instrumentMemento);

        /// <summary>
        /// Creates the session operations used for the debugging sessions of the instrument.
        /// </summary>
        /// <param name="driverFactory">Provides access to the instrument driver.</param>
        /// <param name="driverOperation">An object implementing IDriverOperations to be used for operating an instrument driver.</param>
        /// <returns>The session operations.</returns>
        protected abstract ISessionOperations CreateSessionOperations(IDriverFactory driverFactory, NationalInstruments.InstrumentFramework.IDriverOperations driverOperation);
        #endregion

        /// <summary>
        /// Throws a DebugControllerModeNotSupportedException with this (sub-class overridable) message when a OS does not support certain monitor modes.
        /// </summary>
        protected virtual string DebugControlModeNotSupportedExceptionMessage { get; } =
            Resources.Strings.DebugControlModeNotSupportedExceptionMessage;

        #region Constructors

        /// <summary>
        /// Instantiates a new instance of the <see cref="InstrumentOperations{TMementoType,TDriverOperationsType}"/> class.
        /// </summary>
        /// <param name="driverFactory">Provides access to the instrument driver.</param>
        /// <param name="driverOperations">An object implementing IDriverOperations to be used for operating an instrument driver.</param>
        /// <param name="notificationCollection">Provides a mechanism for error and warning reporting to the user.</param>
        /// <param name="workSequencer">Provides a mechanism for serializing work performed by this plugin.</param>
        protected InstrumentOperations(IDriverFactory driverFactory, NationalInstruments.InstrumentFramework.IDriverOperations driverOperations, IInstrumentNotificationCollection notificationCollection, IWorkSequencer workSequencer)
            : base(driverFactory, driverOperations, notificationCollection)
        {
            _workSequencer = workSequencer;

            DriverUtility = driverFactory.DriverUtility;

            var sessionOperations = CreateSessionOperations(driverFactory, driverOperations);
            SessionTypeInformation = new SessionTypeInformation(sessionOperations, DriverOperations.SessionParameters);
        }

        #endregion

    #region IOperationsDebugExtensions Members

        /// <summary>
        /// Gets or sets the Monitor mode change observer to be used to notify the monitor session when a monitor mode change has need detected outside of the monitor mode workers control.
        /// </summary>
        public IMonitorModeChangeObserver MonitorModeChangeObserver { get; set; }

        /// <summary>
        /// Gets or sets an observer that's notified when the connection status of the driver session changes.
        /// </summary>
        public IConnectionStatusChangeObserver ConnectionStatusChangeObserver { get; set; }

        /// <summary>
        /// Gets or sets a class that contains information for the external debugging features in the plugin.
        /// </summary>
        public IInstrumentDebugInformation InstrumentDebugInformation { get; set; }

        /// <summary>
        /// Gets the interval at which device state changes are polled for.
        /// Default value returned is 1000.0 milliseconds.
        /// </summary>
        public double DeviceStateChangePollIntervalInMilliseconds => 1000.0;       
        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets information and operations specific to debugging sessions
        /// </summary>
        protected ISessionTypeInformation SessionTypeInformation { get; }

        /// <summary>
        /// Gets an interface for accessing the characteristics of drivers and devices.
        /// </summary>
        protected IDriverUtility DriverUtility { get; }

        private bool IsDebuggingDisabled => InstrumentDebugInformation?.ExternalSessionOverride == Converters.ExternalSessionOverride.DisableDebugging;

        #endregion
        #region BaseInstrumentOperation Overrides

        /// <summary>
        /// This method is used to change the configuration of the instrument to the requested monitor mode.
        /// This method does not perform device manager operations (reservation, closing) or get called if only if the requested mode is already the current mode.
        /// The current monitor mode will not be temporarily marked as soft-panel, nor will it be updated if querying the device fails.        
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="updateInformation">IUpdateInformation instance containing the change information.</param>
        public void ChangeMonitorMode(TMementoType instrumentMemento, IUpdateInformation updateInformation)
        {
            // If any monitor mode attributes have been updated, then change the requested state
            var requestedMonitorMode = updateInformation.ChangedDriverAttributes.Contains(instrumentMemento.MonitorMode)
                    ? instrumentMemento.MonitorMode.CurrentValue.GetOppositeMonitorMode() :
                  instrumentMemento.MonitorMode.CurrentValue;
            // Captured before any driver call so ResetStatistics and the standalone path can
            // compare the old status with the final one.
            var previousStatus = instrumentMemento.DebugStatus.CurrentValue;
            if (!TryQueryMonitorModeSupported(instrumentMemento))
            {
                // Standalone is forced before throwing, so the memento and driver are left in a
                // consistent mode even though the caller only sees the exception.
                ConfigureInstrumentForStandaloneMode(instrumentMemento,updateInformation, requestedMonitorMode, previousStatus);
                throw new MonitorModeNotSupportedException(Resources.Strings.MonitorModeNotSupportedExceptionMessage);
            }

            //Check if debug control is supported
            var result = DebugControlSupported(instrumentMemento);
            if (!result.IsValid())
            {
                // Control is not allowed here, so the memento falls back to active monitoring
                // before throwing; callers that catch the exception see Monitor/Active rather than
                // the requested mode.
                instrumentMemento.MonitorMode.CurrentValue = MonitorMode.Monitor;
                instrumentMemento.DebugStatus.CurrentValue = DebugStatus.Active;
                // An empty message from DebugControlSupported means "use the default", so
                // subclasses can override DebugControlModeNotSupportedExceptionMessage instead of
                // supplying text per call.
                throw new DebugControllerModeNotSupportedException(result.ErrorMessage.Equals(string.Empty)?
                    DebugControlModeNotSupportedExceptionMessage:result.ErrorMessage);
            }

            // A simulated-only instrument has no hardware to monitor, so it goes straight to
            // standalone without touching the driver's monitor mode.
            var preferredSessionType = GetPreferredSessionType(instrumentMemento, updateInformation);
            if(preferredSessionType == SessionType.SimulatedOnly)
            {
                ConfigureInstrumentForStandaloneMode(instrumentMemento, updateInformation, requestedMonitorMode, previousStatus);
                return;
            }
            var activeSources = GetActiveSourcesInInstrument(instrumentMemento);
            // The memento's current mode is sent to the driver, not requestedMonitorMode; only
            // active sources are passed because sessions are created only for active channels in
            // Control and Monitor mode.
            DriverOperations.ConfigureMonitorMode(instrumentMemento.Server.CurrentValue, instrumentMemento.MonitorMode.CurrentValue, activeSources);
            
            var currentMonitorMode = instrumentMemento.MonitorMode.CurrentValue;
            var currentDebugStatus = instrumentMemento.DebugStatus.CurrentValue;
            // The driver's reply overwrites the memento, so the stored mode and status reflect
            // what the driver actually accepted rather than what was asked for.
            DriverOperations.QueryMonitorMode(ref currentMonitorMode, out currentDebugStatus);
            CeipLogger.UnifiedTaskUsageLoggerInstance.LogMonitorModeChanged(
                currentMonitorMode, currentDebugStatus, instrumentMemento.Name.CurrentValue,
                (instrumentMemento as BaseInstrumentMemento)?.ProductIdentifiers);
            instrumentMemento.MonitorMode.CurrentValue = currentMonitorMode;
            instrumentMemento.DebugStatus.CurrentValue = currentDebugStatus;

            ChangeInstrumentMonitorMode(instrumentMemento, updateInformation);
            // requestedMonitorMode is passed as the "previous" mode here, so statistics are
            // compared against the requested mode, not the mode read before the change.
            ResetStatistics(instrumentMemento, requestedMonitorMode, previousStatus);

            // Outside standalone ShouldStartDeviceStateChangeWatcher always returns true, so after
            // a successful switch into Monitor or Control the watcher always runs.
            if (ShouldStartDeviceStateChangeWatcher(instrumentMemento, preferredSessionType))
            {
                StartDeviceStateChangeWatcher(instrumentMemento);
            }

            // false means a pending ConnectionStatus change in updateInformation makes this call
            // leave the connection status as it is.
            UpdateConnectionStatus(instrumentMemento, updateInformation,false);
        }

        /// <summary>
        /// This method is used to configure the instrument.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="updateInformation">IUpdateInformation instance containing the change information.</param>
        public override void UpdateConfiguration(TMementoType instrumentMemento, IUpdateInformation updateInformation)
        {
            var preferredSessionType = GetPreferredSessionType(instrumentMemento, updateInformation);

            //firstCallFromUpdateConfiguration indicates if the code is being executed on the first call to update config.
            //We need to know this since some of the below code behaves differently depending on this.
            var firstCallFromUpdateConfiguration = _firstCallToUpdateConfiguration;
            // Only the very first update is affected: unless the instrument is simulated-only, it
            // is allowed to fall back to simulation instead of failing when hardware is
            // unavailable.
            if (_firstCallToUpdateConfiguration)
            {
                _firstCallToUpdateConfiguration = false;
                preferredSessionType = preferredSessionType==SessionType.SimulatedOnly? preferredSessionType: SessionType.SimulateIfUnavailable;
            }

            // Runs before any configuration so a just-detected disconnect can abort the update
            // with an exception before the subclass touches the driver.
            PerformDisconnectedStateOperations(instrumentMemento, updateInformation);

            PreUpdateInstrumentConfiguration(instrumentMemento, updateInformation);

            // May throw StartInMonitorModeUponLaunchException or a calibration-session error;
            // UpdateInstrumentConfiguration and the watcher update are then skipped for this call.
            ShouldAutoLaunchIntoMonitorMode(instrumentMemento, preferredSessionType);

            UpdateInstrumentConfiguration(instrumentMemento, updateInformation, preferredSessionType);

            // Must come after UpdateInstrumentConfiguration because the watcher decision reads the
            // mode and reservations that the subclass has just set up.
            ManageDeviceStateChangeWatcher(instrumentMemento, preferredSessionType);

            // On the first call the status is recomputed even if ConnectionStatus itself is among
            // the changed attributes.
            UpdateConnectionStatus(instrumentMemento, updateInformation, firstCallFromUpdateConfiguration);
        }

        /// <summary>
        /// Overridden to close the instrument.
        /// Stops the device state watcher, which polls the driver for changes which could switch the state we are in from Standalone to Instrument and back. But only if we auto launch in Standalone for this instrument family. 
        /// </summary>
        /// <param name="instrumentMemento">>IMemento instance containing the InstrumentModel specific information.</param>
        public override void Close(TMementoType instrumentMemento)
        {
            // The watcher is stopped first so no poll work item runs against driver sessions that
            // the base class is about to close.
            StopDeviceStateChangeWatcher();
            base.Close(instrumentMemento);
        }

        #endregion
        #region Private
        private bool TryQueryMonitorModeSupported(TMementoType instrumentMemento)
        {
            try
            {
                // Only the Monitor mode needs the per-device check; every other mode is reported
                // as supported.
                if (instrumentMemento.MonitorMode.CurrentValue != MonitorMode.Monitor)
                    return true;

                foreach (var device in instrumentMemento.ActiveDevices)
                {
                    // Only devices that would trigger auto-launch into monitor mode are queried
                    // for debug-session capabilities.
                    if (SessionTypeInformation.ShouldAutoLaunchToMonitorMode(instrumentMemento.Server.CurrentValue, new List<string>{device}, null))
                    {
                        var deviceId = new DeviceIdentifier(device, instrumentMemento.Server.CurrentValue);
                        var remoteDebugAccessor =
                            DriverOperations.DeviceManager.GetDeviceCapabilities(deviceId) as IRemoteDebugAttributeAccessor;
                        // Any device whose debug session is unsupported or disabled makes the
                        // whole instrument unsupported.
                        if (!remoteDebugAccessor.IsDebugSessionSupported() || !remoteDebugAccessor.IsDebugSessionEnabled()) return false;
                    }
                }
                // Any exception in the check, including a capabilities object that is not an
                // IRemoteDebugAttributeAccessor, counts as "supported", so a failed query never
                // blocks the mode change.
                return true;
            }catch{return true;}
        }

        /// <summary>
        /// In Control and Monitor mode, session can be created only if the channel is active.
        /// In Standalone mode, sessions can be created only if the channels are inactive; returning all sources will fail the creation task.
        /// </summary>
        /// <param name="instrumentMemento"></param>
        /// <returns></returns>
        private IEnumerable<string> GetActiveSourcesInInstrument(TMementoType instrumentMemento)
        {
            // Distinct keeps a source listed by several channels from being passed to the driver
            // more than once.
            return instrumentMemento.ActiveSources.Distinct();
        }

        /// <summary>
        /// Checks if the general preferences for the product family are ok and the requested session type (in our case taken from mementos for  all the instrument channels) is not HardwateOnly and SimulatedOnly.
        /// Then checks if the instrument is in external debugging overriden mode.
        /// Finaly it checks if creating sessions using the hardware sessions of the devices will kick the product out of the standalone mode.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="preferredSessionType">The session types used by all the instrument channels.</param>
        private void ShouldAutoLaunchIntoMonitorMode(TMementoType instrumentMemento, SessionType preferredSessionType)
        {
            // Auto-launch checks apply only to vendors with auto monitoring when external
            // debugging is not disabled.
            if (!SupportsAutoMonitoring || IsDebuggingDisabled) return;            
            // Once the watcher is polling, it owns detection of new sessions, so the launch check
            // is not repeated on every update.
            if (_deviceStateChangeWatcher != null && _deviceStateChangeWatcher.IsStarted) return;
            // Only a standalone instrument can be moved into monitor mode by this check.
            if(!instrumentMemento.MonitorMode.CurrentValue.IsStandaloneMode(instrumentMemento.DebugStatus.CurrentValue)) return;

            var deviceIdentifiers = instrumentMemento.ActiveDevices.ToList();
            // One cache is shared by both queries below so device session information is looked up
            // once per call.
            var sessionInfoCache = new DeviceIdToSessionInfoCache();
            // Auto-launch is signalled only when the instrument is neither hardware-only nor
            // simulated-only, such as SimulateIfUnavailable used on the first update.
            if (preferredSessionType != SessionType.HardwareOnly && preferredSessionType != SessionType.SimulatedOnly
                && SessionTypeInformation.ShouldAutoLaunchToMonitorMode(instrumentMemento.Server.CurrentValue, deviceIdentifiers, sessionInfoCache)) 
                throw new StartInMonitorModeUponLaunchException();

            // Calibration sessions block monitoring whatever the preferred session type is.
            if (SessionTypeInformation.DoesCalibrationSessionsExistForAnyDevices(instrumentMemento.Server.CurrentValue, deviceIdentifiers, sessionInfoCache))
                throw new InstrumentFrameworkException(Resources.Strings.CannotMonitorCalibrationSessions);
        }

        /// <summary>
        /// Resets the instrument statistics if the we are not transitioning between StandaloneMode/UserRequest and MonitorMode/InstrumentControlled.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="previousMonitorMode">The monitor mode before the change.</param>
        /// <param name="previousDebugStatus">The debgug status before the change.</param>
        private void ResetStatistics(TMementoType instrumentMemento, MonitorMode previousMonitorMode,
                                     DebugStatus previousDebugStatus)
        {
            var currentMonitorMode = instrumentMemento.MonitorMode.CurrentValue;
            var currentDebugStatus = instrumentMemento.DebugStatus.CurrentValue;
            // The three variables are named for different transitions than the utility methods
            // they call; the behaviour follows the utility calls, and any one of them being true
            // keeps the statistics.
            var transitionFromStandaloneToMonitor =  InstrumentModeTransitionsUtility.
                          IsTransitioningFromMonitorToMonitorMode(previousMonitorMode, previousDebugStatus, currentMonitorMode, currentDebugStatus);
            var transitionFromStandaloneToControl =  InstrumentModeTransitionsUtility.
                          IsTransitioningFromMonitorToControlMode(previousMonitorMode, previousDebugStatus, currentMonitorMode, currentDebugStatus);
            var transitionFromInstrumentToStandalone =  InstrumentModeTransitionsUtility.
                          IsTransitioningFromControlToMonitorMode(previousMonitorMode, previousDebugStatus, currentMonitorMode, currentDebugStatus);
            if (transitionFromStandaloneToMonitor || transitionFromStandaloneToControl || transitionFromInstrumentToStandalone) return;
            ResetInstrumentStatistics(instrumentMemento);
        }

        /// <summary>
        /// If the mode is not Standalone, nothing is done.
        /// Otherwise, the watcher is started or stopped.
        /// </summary>
        /// <param name="instrumentMemento">>IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="preferredSessionType">The session types used by all the instrument channels.</param>
        private void ManageDeviceStateChangeWatcher(TMementoType instrumentMemento, SessionType preferredSessionType)
        {
            // In Monitor or Control mode the watcher is managed by ChangeMonitorMode, so
            // UpdateConfiguration leaves it alone there.
            if(!instrumentMemento.MonitorMode.CurrentValue.IsStandaloneMode(instrumentMemento.DebugStatus.CurrentValue)) return;
            if (ShouldStartDeviceStateChangeWatcher(instrumentMemento, preferredSessionType)) StartDeviceStateChangeWatcher(instrumentMemento);
            else StopDeviceStateChangeWatcher();
        }

        private bool ShouldStartDeviceStateChangeWatcher(TMementoType instrumentMemento, SessionType preferredSessionType)
        {
            //Monitoring should always be running when a user request occurs
            if (!instrumentMemento.MonitorMode.CurrentValue.IsStandaloneMode(instrumentMemento.DebugStatus.CurrentValue))return true;

            // A null cache is passed, so reservations are queried fresh each time this decision is
            // made.
            var atleastOneHardwareSessionsReserved = SessionTypeInformation.IsAtleastOneHardwareSessionReservedByThisTask(instrumentMemento.Server.CurrentValue, instrumentMemento.ActiveDevices,null);
            
            //We are in standalone because, someone else has a task reserved. This is to monitor if the reservation goes away.
            var occursInGeneralMonitoringContext = SupportsAutoMonitoring && preferredSessionType != SessionType.SimulatedOnly && atleastOneHardwareSessionsReserved;
            
            //This device state change watcher is relevant during a forcibly requested monitor mode since the usual instrument work observer wont be called on if there is no task.
            var occursInForciblyMonitoringRequestedScenario = ConnectionStatusChangeObserver != null && MonitorModeChangeObserver == null 
                                                              && preferredSessionType != SessionType.SimulatedOnly 
                                                             && (atleastOneHardwareSessionsReserved || preferredSessionType == SessionType.HardwareOnly);

            //User wants to monitor using external session, so we should rigorously look for sessions.
            var occursWhenExternalDebuggingOnly = SupportsAutoMonitoring && IsDebuggingDisabled && preferredSessionType != SessionType.SimulatedOnly;

            // A hardware-only instrument in standalone keeps polling so it can leave standalone
            // once a task's sessions appear.
            var occursWhenInstrumentPossibleStandalone = SupportsAutoMonitoring && preferredSessionType == SessionType.HardwareOnly;

            return occursInGeneralMonitoringContext || occursWhenInstrumentPossibleStandalone || occursInForciblyMonitoringRequestedScenario || occursWhenExternalDebuggingOnly;
        }

        /// <summary>
        /// Creates a new instance of DeviceStateWatcher if one does not exist. 
        /// Starts the device state watcher if one due to method call.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        private void StartDeviceStateChangeWatcher(TMementoType instrumentMemento)
        {
            // The watcher and its poll timer are created once and reused; calling Start again only
            // replaces the state-change worker for the current mode.
            if (_deviceStateChangeWatcher == null)
            {
                _deviceStateChangeWatcher = new DeviceStateChangeWatcher(_workSequencer,InstrumentWorkObserver,
                                                           DeviceStateChangePollIntervalInMilliseconds);
            }
            _deviceStateChangeWatcher.Start(instrumentMemento, MonitorModeChangeObserver,
                ConnectionStatusChangeObserver, DriverOperations, SessionTypeInformation,
                                            InstrumentDebugInformation);
        }

        /// <summary>
        /// Stops the device state watcher if one exists.
        /// </summary>
        private void StopDeviceStateChangeWatcher()
        {
            if (_deviceStateChangeWatcher == null) return;
            _deviceStateChangeWatcher.Stop();
            // Dropping the reference lets UpdateConnectionStatus treat "no watcher" as
            // disconnected and makes the next start build a fresh poll timer.
            _deviceStateChangeWatcher = null;
        }

        /// <summary>
        /// This method attempts to check and update the connection status of the driver being controller by the plugin.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="updateInformation">IUpdateInformation instance containing the change information.</param>
        /// <param name="firstCallFromUpdateConfiguration"></param>
        private void UpdateConnectionStatus(TMementoType instrumentMemento, IUpdateInformation updateInformation , bool firstCallFromUpdateConfiguration)
        {
             // A connection status the user or watcher just set is kept, except on the first
             // update, where it is always recomputed.
             if (updateInformation.ChangedDriverAttributes.Contains(instrumentMemento.ConnectionStatus) && !firstCallFromUpdateConfiguration) return;
             // Order matters: waiting-for-sessions wins over Active, and demo-mode channels count
             // as connected even without a watcher.
             if (instrumentMemento.MonitorMode.CurrentValue.IsWaitingForSessions(instrumentMemento.DebugStatus.CurrentValue))
                instrumentMemento.ConnectionStatus.CurrentValue = ConnectionStatus.Disconnected;
             else if (instrumentMemento.DebugStatus.CurrentValue == DebugStatus.Active)
                 instrumentMemento.ConnectionStatus.CurrentValue = ConnectionStatus.Connected;
             else if (instrumentMemento.Channels.Any(channel => channel.DevicePresence == DevicePresence.DemoMode))
                instrumentMemento.ConnectionStatus.CurrentValue = ConnectionStatus.Connected;
            else instrumentMemento.ConnectionStatus.CurrentValue = _deviceStateChangeWatcher!=null?ConnectionStatus.Connected:ConnectionStatus.Disconnected;
        }

        /// <summary>
        /// This method performs any operations required when we are in a disconnected state.
        /// If the connection status has just changed to disconnected, it checks whether the instrument should start in monitor mode
        /// and whether calibration sessions prevent monitoring. While disconnected, the hardware sessions are closed.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="updateInformation">IUpdateInformation instance containing the change information.</param>
        private void PerformDisconnectedStateOperations(TMementoType instrumentMemento, IUpdateInformation updateInformation)
        {
            if (updateInformation.ChangedDriverAttributes.Contains(instrumentMemento.ConnectionStatus) &&
                instrumentMemento.ConnectionStatus.CurrentValue == ConnectionStatus.Disconnected &&
                SupportsAutoMonitoring && !IsDebuggingDisabled)
            {
                var deviceIdentifiers = instrumentMemento.ActiveDevices.ToList();
                // The auto-launch query is repeated up to five times, and the first positive
                // answer throws; five negative answers fall through to the calibration check.
                for (var trialAttempts = 5; trialAttempts > 0; trialAttempts--)
                {
                    var occurs = SessionTypeInformation.ShouldAutoLaunchToMonitorMode(instrumentMemento.Server.CurrentValue, deviceIdentifiers, null);
                    if (occurs) throw new StartInMonitorModeUponLaunchException();
                }
                if (SessionTypeInformation.DoesCalibrationSessionsExistForAnyDevices(instrumentMemento.Server.CurrentValue, deviceIdentifiers, null))
                    throw new InstrumentFrameworkException(Resources.Strings.CannotMonitorCalibrationSessions);
            }
            // Hardware sessions are closed on every update while disconnected, not only when the
            // status has just changed.
            if (instrumentMemento.ConnectionStatus.CurrentValue==ConnectionStatus.Disconnected) DriverOperations.CloseHardwareSessions();
        }

        /// <summary>
        /// Returns the SessionType to be used for the instrument. 
        /// This is taken as a collection of session types returned by each of the channel reservation attempts.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="updateInformation">IUpdateInformation instance containing the change information.</param>
        /// <returns>SessionType</returns>
        private SessionType GetPreferredSessionType(TMementoType instrumentMemento, IUpdateInformation updateInformation)
        {
            // Before the constructor has set SessionTypeInformation, hardware-only is assumed.
            return SessionTypeInformation == null ? SessionType.HardwareOnly : SessionTypeInformation.GetPreferredSessionTypeForInstrument(instrumentMemento, updateInformation);
        }

        /// <summary>
        /// Configures the instrument so that it operates in standalone mode.
        /// </summary>
        /// <param name="instrumentMemento">IMemento instance containing the InstrumentModel specific information.</param>
        /// <param name="updateInformation">IUpdateInformation instance containing the change information.</param>
        /// <param name="previousMonitorMode">The monitor mode before the change.</param>
        /// <param name="previousDebugStatus">The debgug status before the change.</param>
        private void ConfigureInstrumentForStandaloneMode(TMementoType instrumentMemento, IUpdateInformation updateInformation, MonitorMode previousMonitorMode, DebugStatus previousDebugStatus)
        {
            //Workaround monitor version to Standalone
            var instrumentMonitorMode = MonitorMode.Monitor;
            // The driver is first put into Monitor and queried, then into Standalone; the query
            // results are not used, and only the fixed Standalone/Requested values are written to
            // the memento.
            DriverOperations.ConfigureMonitorMode(instrumentMemento.Server.CurrentValue,instrumentMonitorMode, Enumerable.Empty<string>());
            DriverOperations.QueryMonitorMode(ref instrumentMonitorMode, out var _);
            DriverOperations.ConfigureMonitorMode(instrumentMemento.Server.CurrentValue, MonitorMode.Standalone,
                                                  Enumerable.Empty<string>());
            DriverOperations.QueryMonitorMode(ref instrumentMonitorMode, out var _);

            instrumentMemento.MonitorMode.CurrentValue = MonitorMode.Standalone;
            instrumentMemento.DebugStatus.CurrentValue = DebugStatus.Requested;

            // A standalone-to-standalone transition skips the subclass mode change and the
            // statistics reset, so repeated fallbacks do not clear statistics.
            if (!InstrumentModeTransitionsUtility.IsTransitioningFromStandaloneToStandaloneMode(previousMonitorMode, previousDebugStatus, instrumentMemento.MonitorMode.CurrentValue, instrumentMemento.DebugStatus.CurrentValue))
            {
                ChangeInstrumentMonitorMode(instrumentMemento, updateInformation);
                ResetStatistics(instrumentMemento, previousMonitorMode, previousDebugStatus);
            }
            UpdateConnectionStatus(instrumentMemento,updateInformation,false);
        }
        #endregion
    }

    #region Ported From IFClasses

    /// <summary>
    /// Provides the exception that gets thrown when a requested monitor mode is not supported by the driver.
    /// </summary>
    [Serializable]
    public sealed class MonitorModeNotSupportedException : InstrumentFrameworkException
    {
        #region Constructors

        /// <summary>
        /// Instantiates a new instance of the <see cref="MonitorModeNotSupportedException"/> class.
        /// </summary>
        public MonitorModeNotSupportedException()
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="MonitorModeNotSupportedException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public MonitorModeNotSupportedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="MonitorModeNotSupportedException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public MonitorModeNotSupportedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="MonitorModeNotSupportedException"/> class from serialized data.
        /// </summary>
        /// <param name="serializationInfo">Holds the serialized object data.</param>
        /// <param name="streamingContext">Contains the source information of the stream.</param>
        private MonitorModeNotSupportedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion Constructors
    }

    /// <summary>
    /// Provides the exception that gets thrown when the instrument is required to start in monitor mode upon plugin launch.
    /// </summary>
    [Serializable]
    public sealed class StartInMonitorModeUponLaunchException : InstrumentFrameworkException
    {
        #region Constructors

        /// <summary>
        /// Instantiates a new instance of the <see cref="StartInMonitorModeUponLaunchException"/> class.
        /// </summary>
        public StartInMonitorModeUponLaunchException()
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="StartInMonitorModeUponLaunchException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public StartInMonitorModeUponLaunchException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="StartInMonitorModeUponLaunchException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public StartInMonitorModeUponLaunchException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="StartInMonitorModeUponLaunchException"/> class from serialized data.
        /// </summary>
        /// <param name="serializationInfo">
        /// A <see cref="SerializationInfo"/> holds all the data needed to serialize
        /// or deserialize an object.
        /// </param>
        /// <param name="streamingContext">
        /// <paramref name="streamingContext"/> contains the source information of the stream.
        /// </param>
        private StartInMonitorModeUponLaunchException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion Constructors
    }
    #endregion
}
