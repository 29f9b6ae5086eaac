using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Debug.Internal;
using System.Collections.Generic;
using System.Linq;
using ExternalSessionOverride = NationalInstruments.InstrumentFramework.Converters.ExternalSessionOverride;
using ConnectionStatus = NationalInstruments.InstrumentFramework.Converters.ConnectionStatus;
using ExternalSessionStatus = NationalInstruments.InstrumentFramework.Converters.ExternalSessionStatus;
namespace NationalInstruments.InstrumentFramework.Debug.Internal
{
    /// <summary>
    /// State that the instrument UI is in when it is first loaded.
    /// It determines what the next state should be.
    /// </summary>
    internal class StateChangeWorkerForStandaloneMode : IStateChangeWorker
    {
        /// <summary>
        /// Both reserved-source lists are computed once here from the memento and are not refreshed
        /// while polling, so later channel or source edits are not seen by the checks that use
        /// them.
        /// </summary>
        private readonly ISessionTypeInformation _sessionTypeInformation;
        private readonly IInstrumentMemento _instrumentMemento;
        private readonly IInstrumentDebugInformation _instrumentDebugInformation;
        private readonly IReadOnlyList<string> _activeDevices;
        private readonly IMonitorModeChangeObserver _monitorModeChangeObserver;
        private readonly IConnectionStatusChangeObserver _connectionStatusChangeObserver;
        private enum DeferredWork { None, MonitorModeChanged, ConnectionStatusChanged };

        /// They keep track of state changes that the StateChangeWorker would like to send as change notifications, but does not want to send them
        /// right away because the notification functions are not guaranteed to be thread safe.
        /// It would want to send them on the main thread through a main thread work item.
        private DeferredWork _deferredWork = DeferredWork.None;

        /// <summary>
        /// Sources for which a regular or high priority session is reserved once the app is launched, not necessarily by this task.
        /// </summary>
        private readonly IEnumerable<string> _sourcesWithHardwareSessionsReserved;

        /// <summary>
        /// Sources for which a regular or high priority session is reserved by any task right before the app is launched.
        /// </summary>
        private readonly IEnumerable<string> _sourcesWithAnyHardwareSessionsReserved;

        /// <summary>
        /// If the worker is stopped, there is no need to keep polling for state changes.
        /// </summary>
        private bool _shouldStopPollingForChanges = true;


        internal StateChangeWorkerForStandaloneMode(IMonitorModeChangeObserver monitorModeChangeObserver, 
            IConnectionStatusChangeObserver connectionStatusChangeObserver, ISessionTypeInformation sessionTypeInformation, IInstrumentMemento instrumentMemento, 
            IInstrumentDebugInformation instrumentDebugInformation)
        {
            _monitorModeChangeObserver = monitorModeChangeObserver;
            _connectionStatusChangeObserver = connectionStatusChangeObserver;
            _sessionTypeInformation = sessionTypeInformation;
            _instrumentMemento = instrumentMemento;
            _instrumentDebugInformation = instrumentDebugInformation;
            // Copied with ToList so the device list used on every poll is fixed at construction.
            _activeDevices = instrumentMemento.ActiveDevices.ToList();

            // Sources with hardware sessions reserved are computed when we launch the UI in ConnectedMonitorMode and ConnectedMonitorDebugMode. We launch the UI only when sources
            // to which hardware sessions are bound are no longer reserved by the application process. We do not know which sources will have sessions reserved once the 
            // application finishes. This list is used to determine if we have new sessions reserved while the user is interacting with the UI.
            DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = new DeviceIdToSessionInfoCache();
            // Snapshot of sources whose hardware session this task holds at launch; a later poll
            // reports a disconnect when one of them is held by someone else instead.
            _sourcesWithHardwareSessionsReserved = instrumentMemento.Channels
                .Select(channel => channel.Source.CurrentValue)
                .Where(sourceName => _sessionTypeInformation.IsHardwareSessionReservedForSourceInCurrentTask(instrumentMemento.Server.CurrentValue, sourceName, deviceIdToSessionInfoCache))
                .Distinct()
                .ToList();
            // Left as a lazy query, so it is evaluated again on every poll and reads the memento's
            // current server and active sources each time.
            _sourcesWithAnyHardwareSessionsReserved = instrumentMemento.ActiveSources
                .Where(sourceName => _sessionTypeInformation.IsHardwareSessionReservedForSource(instrumentMemento.Server.CurrentValue, sourceName, deviceIdToSessionInfoCache))
                .Distinct();
        }


        /// <summary>
        /// Returns a value indicating whether debugging functionality has been disabled and should not be performed.
        /// </summary>
        private bool IsDebuggingDisabled
        {
            get
            {
                // A null debug information object counts as debugging enabled.
                return _instrumentDebugInformation?.ExternalSessionOverride == ExternalSessionOverride.SuppressExternalSessionDetection;
            }
        }

        #region IStateChangeWorker Implementation

        /// <summary>
        /// Must be called to start the state change worker. Without this call, the state change worker won't work.
        /// </summary>
        public void Start()
        {
            // Polling starts stopped; until this runs, GetWorkItemsForPollingDeviceStateChanges
            // returns null.
            _shouldStopPollingForChanges = false;
        }

        /// <summary>
        /// Returns null when stopped. Otherwise returns a background item that decides what
        /// changed, followed by a main thread item that sends the notification, because the
        /// observers are not guaranteed to be thread safe.
        /// </summary>
        public IEnumerable<WorkItem> GetWorkItemsForPollingDeviceStateChanges()
        {
            if (_shouldStopPollingForChanges)
            {
                return null;
            }

            List<WorkItem> workItems = new List<WorkItem>()
            {
                WorkItem.CreateBackgroundWorkItem(
                    () =>
                    {
                        // Cleared first so that a result left from an earlier poll is never sent
                        // twice.
                        _deferredWork = DeferredWork.None;

                        using (_instrumentMemento.GuardStateChangeWatcher())
                        {
                            // A fresh cache for each poll, so session information is shared by the
                            // checks in this pass but never carried over between passes.
                            DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = new DeviceIdToSessionInfoCache();

                            // The checks are ordered. A monitor mode change wins over a connection
                            // status change, and either one stops polling because the UI is about
                            // to change state.
                            if (ShouldNotifyMonitorModeChanged(deviceIdToSessionInfoCache))
                            {
                                _shouldStopPollingForChanges = true;
                                _deferredWork = DeferredWork.MonitorModeChanged;
                            }
                            else if (ShouldNotifyConnectionStatusChanged(deviceIdToSessionInfoCache))
                            {
                                _shouldStopPollingForChanges = true;
                                _deferredWork = DeferredWork.ConnectionStatusChanged;
                            }
                            else if (IsDebuggingDisabled)
                            {
                                // Polling continues while debugging is disabled, because a
                                // conflicting session can appear at any later time.
                                _shouldStopPollingForChanges = false;

                                // If we detect a status change that would normally duplicate granted sessions while debugging is disabled,
                                // we should end the session automatically. Notify of this event on the main thread.
                                if (NotifyChangesWhenDebugIsTurnedOff(deviceIdToSessionInfoCache))
                                {
                                    _deferredWork = DeferredWork.ConnectionStatusChanged;
                                }
                            }
                        }
                    }),

                WorkItem.CreateMainThreadWorkItem(
                    () =>
                    {
                        // Runs on the main thread after the background item and reads the flag
                        // that item set.
                        switch (_deferredWork)
                        {
                            case DeferredWork.MonitorModeChanged:
                                _monitorModeChangeObserver.OnMonitorModeChanged(this, Converters.MonitorMode.ConnectedMonitorModeShowUI);
                                break;
                            case DeferredWork.ConnectionStatusChanged:
                                _connectionStatusChangeObserver.OnConnectionStatusChanged(this, Converters.ConnectionStatus.Disconnected);
                                break;
                            case DeferredWork.None:
                            default:
                                break;
                        }

                        // Reset after dispatch so the same notification is not repeated.
                        _deferredWork = DeferredWork.None;
                    }, false)
            };

            return workItems;
        }

        public void Stop()
        {
            _shouldStopPollingForChanges = true;
        }
        #endregion

        /// <summary>
        /// Determines whether the monitor mode changed due to a new session created in another process.
        /// </summary>
        private bool ShouldNotifyMonitorModeChanged(DeviceIdToSessionInfoCache deviceIdToSessionInfoCache)
        {
            // A missing observer or disabled debugging means no notification.
            if (_monitorModeChangeObserver == null || IsDebuggingDisabled)
            {
                return false;
            }
            var newMonitorMode = _sessionTypeInformation.ShouldAutoLaunchToMonitorMode(_instrumentMemento.Server.CurrentValue, _activeDevices, deviceIdToSessionInfoCache);
            var isCreatedSessionOwned = _sessionTypeInformation.IsAtLeastOneHighPrioritySessionReservedByThisTask(_instrumentMemento.Server.CurrentValue, _activeDevices, deviceIdToSessionInfoCache);

            // Only sessions not reserved by this task trigger the switch; a high priority session
            // this task owns does not count as an outside change.
            return newMonitorMode && !isCreatedSessionOwned;
        }

        /// <summary>
        /// Determines whether the connection status changed from "Connected in Monitor Mode" to "Disconnected" due to a new session creation in another process.
        /// </summary>
        private bool ShouldNotifyConnectionStatusChanged(DeviceIdToSessionInfoCache deviceIdToSessionInfoCache)
        {
            if (_connectionStatusChangeObserver == null || IsDebuggingDisabled)
            {
                return false;
            }

            // This method only checks if a session bound to a source has been granted to another task by another process. This work is performed
            // by the method `ShouldAutoLaunchToMonitorMode()`. This method only adds a check on top. There is no point calling it if no sessions are reserved.
            if (!_sourcesWithHardwareSessionsReserved.Any())
            {
                return false;
            }

            // This method is time-consuming, for each channel in the instrument.
            foreach (string sourceName in _sourcesWithHardwareSessionsReserved)
            {
                // True when a source that this task held at launch no longer belongs to this task
                // but is still reserved, meaning another task has taken it.
                if (!_sessionTypeInformation.IsHardwareSessionReservedForSourceInCurrentTask(_instrumentMemento.Server.CurrentValue, sourceName, deviceIdToSessionInfoCache) &&
                    _sessionTypeInformation.IsHardwareSessionReservedForSource(_instrumentMemento.Server.CurrentValue, sourceName, deviceIdToSessionInfoCache))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if granted and/or held sessions should be terminated when debugging is disabled.
        /// </summary>
        private bool NotifyChangesWhenDebugIsTurnedOff(DeviceIdToSessionInfoCache deviceIdToSessionInfoCache)
        {
            bool shouldNotifyConnectionStatusChanged = false;
            // Starts as Connected and NoExternalSessionsInfo, so when no conflict is found the
            // external status is set back to that value.
            ConnectionStatus newConnectionStatus = ConnectionStatus.Connected;
            ExternalSessionStatus newExternalSessionStatus = ExternalSessionStatus.NoExternalSessionsInfo;

            // This method is time-consuming.
            foreach (string sourceName in _sourcesWithAnyHardwareSessionsReserved)
            {
                if (!_sessionTypeInformation.IsHardwareSessionReservedForSourceInCurrentTask(_instrumentMemento.Server.CurrentValue, sourceName, deviceIdToSessionInfoCache))
                {
                    // We should turn off debugging if a hardware session with higher priority was created.
                    if (_sessionTypeInformation.DoesHighPrioritySessionExistForSource(_instrumentMemento.Server.CurrentValue, sourceName, deviceIdToSessionInfoCache))
                    {
                        newConnectionStatus = ConnectionStatus.Disconnected;
                        newExternalSessionStatus = ExternalSessionStatus.VisaSessionHighPriority;
                        // A high priority session is the strongest reason and ends the search. A
                        // shared-session conflict does not break, so a later source can still
                        // upgrade it to high priority.
                        break;
                    }

                    // We should turn off debugging only if an external non-hardware session, a session that falls under COMPANION_DRIVER,
                    // conflicts with a hardware session that the Instrument UI acquires.
                    var firstChannelWithMatchingSource = _instrumentMemento.Channels.FirstOrDefault(channel => channel.Source.CurrentValue == sourceName);
                    // Only an enabled channel on the source counts; disabled channels do not
                    // conflict.
                    if (firstChannelWithMatchingSource != null && firstChannelWithMatchingSource.Enabled.CurrentValue &&
                        _sessionTypeInformation.IsHardwareSessionReservedForSource(_instrumentMemento.Server.CurrentValue, sourceName, deviceIdToSessionInfoCache))
                    {
                        newConnectionStatus = ConnectionStatus.Disconnected;
                        newExternalSessionStatus = ExternalSessionStatus.ObtainedSharedSession;
                    }
                }
            }

            // Notify only on a real transition, not when the status is already Disconnected.
            if (newConnectionStatus == ConnectionStatus.Disconnected &&
                _instrumentMemento.ConnectionStatus.CurrentValue != ConnectionStatus.Disconnected &&
                _connectionStatusChangeObserver != null)
            {
                shouldNotifyConnectionStatusChanged = true;
            }

            // This dereference throws if the debug information is null, even though the next line
            // uses a null-conditional call.
            if (_instrumentDebugInformation.ExternalSessionStatus != newExternalSessionStatus)
            {
                _instrumentDebugInformation?.OnExternalSessionStatusChanged(this, newExternalSessionStatus);
            }

            return shouldNotifyConnectionStatusChanged;
        }
    }
}
