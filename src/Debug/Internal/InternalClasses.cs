/*
 * Holds the debug state machine states, the poll-driven watcher for device state changes, and the
 * worker it uses in debug mode. Each state reports a fixed DebugStatus and MonitorMode pair. On a
 * mode request it moves to a successor based on whether debugging privilege can be obtained and
 * whether hardware sessions are active. The watcher owns a poll timer and observes it itself. On
 * each tick it asks its current worker for work items and passes timer exceptions to the
 * instrument work observer.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug.Internal
{
    /// <summary>
    /// State reported as Active with Monitor mode, reached when debugging privilege for Monitor is
    /// held.
    /// </summary>
    internal sealed class ActiveMonitorState : IDebugState
    {
        public DebugStatus DebugStatus => DebugStatus.Active;
        public MonitorMode MonitorMode => MonitorMode.Monitor;
        public void GoToNextState(IDebugStateMachineInternal debugStateMachineContext, MonitorMode newMonitorMode)
        {
            Verifier.VerifyArgumentIsNotNull(debugStateMachineContext, "debugStateMachineContext");
            if (newMonitorMode == MonitorMode.Monitor)
            {
                // Re-requesting Monitor only matters when no hardware session remains. In that
                // case the machine drops to waiting; otherwise the state is kept.
                if (!debugStateMachineContext.DebugStateOperations.HasActiveHardwareSessions)
                    debugStateMachineContext.SetState(new WaitingForSessionsToMonitorState());
            }
            else
            {
                // The Monitor privilege request runs only if the requested mode was refused. If
                // that fallback succeeds, no SetState happens and the machine stays in this state.
                // Only when both requests fail does it move to waiting.
                if(debugStateMachineContext.DebugStateOperations.TryRequestDebuggingPrivilege(newMonitorMode))debugStateMachineContext.SetState(new DebugControllerState());
                else if(!debugStateMachineContext.DebugStateOperations.TryRequestDebuggingPrivilege(MonitorMode.Monitor))
                    debugStateMachineContext.SetState(new WaitingForSessionsToMonitorState());
            }
        }
    }

    /// <summary>
    /// State reported as Active with Standalone mode, entered from ActiveMonitorState once
    /// privilege for a non-Monitor mode is granted.
    /// </summary>
    internal sealed class DebugControllerState : IDebugState
    {
        public DebugStatus DebugStatus => DebugStatus.Active;
        public MonitorMode MonitorMode => MonitorMode.Standalone;
        public void GoToNextState(IDebugStateMachineInternal debugStateMachineContext, MonitorMode newMonitorMode)
        {
            Verifier.VerifyArgumentIsNotNull(debugStateMachineContext, "debugStateMachineContext");
            // As in ActiveMonitorState, repeating the current mode only demotes to waiting when no
            // hardware sessions are active.
            if (newMonitorMode == MonitorMode.Standalone)
            {
                if (!debugStateMachineContext.DebugStateOperations.HasActiveHardwareSessions)
                    debugStateMachineContext.SetState(new WaitingForSessionsToMonitorState());
            }
            else
            {
                // Both the granted request and the successful Monitor fallback end in
                // ActiveMonitorState. Only a double refusal leads to waiting.
                if (!debugStateMachineContext.DebugStateOperations.TryRequestDebuggingPrivilege(newMonitorMode))
                {
                    if (!debugStateMachineContext.DebugStateOperations.TryRequestDebuggingPrivilege(MonitorMode.Monitor))
                        debugStateMachineContext.SetState(new WaitingForSessionsToMonitorState());
                    else debugStateMachineContext.SetState(new ActiveMonitorState());
                }
                else
                {
                    debugStateMachineContext.SetState(new ActiveMonitorState());
                }
            }
        }
    }


    /// <summary>
    /// Periodically produces work items that detect device state changes, using a worker chosen
    /// from the memento's mode at each Start.
    /// </summary>
    internal sealed class DeviceStateChangeWatcher : IPollTimerObserver
    {
        #region Member variables
        private readonly IWorkObserver _instrumentWorkObserver;
        private readonly IPollTimer _pollTimer;
        private IStateChangeWorker _activeStateChangeWorker;
        private bool _isStarted;
        #endregion

        #region Constructors
        public DeviceStateChangeWatcher(IWorkSequencer workSequencer, IWorkObserver instrumentWorkObserver, double pollIntervalInMilliseconds)
        {
            // The timer runs its work through the supplied sequencer. Its interval and observer
            // are set before any Start can run it.
            _pollTimer = PollTimer.CreateAsynchronousPollTimer(workSequencer, true);
            _pollTimer.SetInterval(pollIntervalInMilliseconds);
            _pollTimer.Observer = this;
            _instrumentWorkObserver = instrumentWorkObserver;
        }
        #endregion

        #region IDeviceStateChangeWatcher Members

        public bool IsStarted => _isStarted;

        public void Start(IInstrumentMemento instrumentMemento,  IMonitorModeChangeObserver monitorModeChangeObserver, IConnectionStatusChangeObserver connectionStatusChangeObserver, IDriverOperations driverOperations,ISessionTypeInformation sessionTypeInformation, IInstrumentDebugInformation instrumentDebugInformation)
        {
            if (_pollTimer == null) return;
            // The worker is rebuilt on every Start, so calling Start again after a mode change
            // swaps in a worker that matches the new mode.
            _activeStateChangeWorker = GetStateChangeWorker(instrumentMemento, monitorModeChangeObserver, connectionStatusChangeObserver, driverOperations, sessionTypeInformation, instrumentDebugInformation);
            // The timer is started only when the watcher is not already running. Repeated Start
            // calls just replace and start the worker.
            if (!_isStarted) _pollTimer.Start();
            _isStarted = true;
            _activeStateChangeWorker.Start();
        }

        public void Stop()
        {
            if (_pollTimer==null) return;
            // Stopping the timer first keeps new polling ticks from asking the worker for items
            // after it is told to stop.
            _pollTimer.Stop();
            _activeStateChangeWorker.Stop();
            _isStarted = false;
        }

        public IReadOnlyList<WorkItem> OnCreatePollWorkItems(IPollTimer timer)
        {
            var workItemsForPolling = _activeStateChangeWorker.GetWorkItemsForPollingDeviceStateChanges();
            // A null from the worker is passed through as null. Otherwise the items are copied
            // into a list to meet the IReadOnlyList return type.
            return workItemsForPolling == null ? null : new List<WorkItem>(workItemsForPolling);
        }

        public void OnCancel(IPollTimer timer)
        {
        }

        public void OnException(IPollTimer timer, AggregateException exception)
        {
            // Timer failures are not handled here; they go to the instrument's work observer.
            _instrumentWorkObserver.OnWorkException(exception);
        }

        #endregion

        #region Private methods

        private IStateChangeWorker GetStateChangeWorker(IInstrumentMemento instrumentMemento, IMonitorModeChangeObserver monitorModeChangeObserver,
                                                        IConnectionStatusChangeObserver connectionStatusChangeObserver, IDriverOperations driverOperations,
                                                        ISessionTypeInformation sessionTypeInformation, IInstrumentDebugInformation instrumentDebugInformation)
        {
            // In standalone mode the worker gets session and debug information to look for
            // sessions. In any other mode it only needs driver operations to poll for driver state
            // changes.
            return instrumentMemento.MonitorMode.CurrentValue.IsStandaloneMode(instrumentMemento.DebugStatus.CurrentValue)
                           ? new StateChangeWorkerForStandaloneMode(monitorModeChangeObserver,
                                                                    connectionStatusChangeObserver,
                                                                    sessionTypeInformation, instrumentMemento,
                                                                    instrumentDebugInformation)
                           : (IStateChangeWorker)new StateChangeWorkerForDebugMode(monitorModeChangeObserver,
                                                                                   driverOperations);
        }
        #endregion
    }

    /// <summary>
    /// Standalone state reported as Requested. Only a request for Monitor leaves it, moving to
    /// waiting for sessions; every other mode keeps it.
    /// </summary>
    internal sealed class StandaloneControllerState : IDebugState
    {
        #region IDebugState Members
        public DebugStatus DebugStatus => DebugStatus.Requested;
        public MonitorMode MonitorMode => MonitorMode.Standalone;        
        public void GoToNextState(IDebugStateMachineInternal debugStateMachineContext, MonitorMode newMonitorMode)
        {
            if (newMonitorMode == MonitorMode.Monitor)  debugStateMachineContext.SetState(new WaitingForSessionsToMonitorState());
        }
        #endregion        
    }


    /// <summary>
    /// Worker that checks the driver on each poll and, on the first detected change, notifies the
    /// monitor mode observer once and stops producing work.
    /// </summary>
    internal class StateChangeWorkerForDebugMode : IStateChangeWorker
    {
        #region Member variables
        private readonly IMonitorModeChangeObserver _monitorModeChangeObserver;
        private readonly IDriverOperations _driverOperations;
        private bool _driverStateChanged;
        /// <summary>
        /// Starts true so that no work items are produced until Start is called.
        /// </summary>
        private bool _shouldStopPollingForChanges = true;
        #endregion
        internal StateChangeWorkerForDebugMode(IMonitorModeChangeObserver monitorModeChangeObserver,IDriverOperations driverOperations)
        {
            _monitorModeChangeObserver = monitorModeChangeObserver;
            _driverOperations = driverOperations;
        }

        public void Start()
        {
            _shouldStopPollingForChanges =  false;
        }

        public IEnumerable<WorkItem> GetWorkItemsForPollingDeviceStateChanges()
        {
           // Null tells the watcher that there is nothing to poll this tick.
           if(_shouldStopPollingForChanges) return null;
            var workItems = new List<WorkItem>();
            workItems.Add(WorkItem.CreateBackgroundWorkItem(() =>
                                                            {
                                                                // The driver query runs on a background work item. A
                                                                // detected change sets both flags, so later ticks
                                                                // return null and the change is reported once.
                                                                var driverStateChanged = _driverOperations.DeviceStateChanged();
                                                                if (driverStateChanged)
                                                                {
                                                                    _shouldStopPollingForChanges = true;
                                                                    _driverStateChanged = true;
                                                                }
                                                            }));
            // The notification is delivered from a main-thread item in the same batch, which reads
            // the flag set by the background item.
            workItems.Add(WorkItem.CreateMainThreadWorkItem(() =>
                                                            {
                                                                if (_driverStateChanged)
                                                                {
                                                                    // The flag is cleared before notifying, so the
                                                                    // observer callback is not repeated.
                                                                    _driverStateChanged = false;
                                                                    // A driver change is always reported to the observer
                                                                    // as a switch to Monitor mode.
                                                                    _monitorModeChangeObserver.OnMonitorModeChanged(this, MonitorMode.Monitor);
                                                                }
                                                            }, false));
            return workItems;
        }

        public void Stop()
        {
            _shouldStopPollingForChanges = true;
        }
    }
}
