/*
 * Debug state that reports waiting to launch the debug UI while in the connected monitor mode that
 * shows the UI. On a mode change it moves to the standalone controller state, or to the active
 * monitor state once debugging privilege is granted for the new mode.
 */
namespace NationalInstruments.InstrumentFramework.Debug.Internal
{
    /// <summary>
    /// State that the instrument UI is in when externally-obtained sessions are available but cannot be launched from.
    /// </summary>
    internal sealed class WaitingForSessionsToMonitorState : IDebugState
    {
        #region IDebugState Implementation

        /// <inheritdoc/>
        public Converters.DebugStatus DebugStatus
        {
            get { return Converters.DebugStatus.WaitingToLaunchDebugUI; }
        }

        /// <inheritdoc/>
        public Converters.MonitorMode MonitorMode
        {
            get { return Converters.MonitorMode.ConnectedMonitorModeShowUI;}
        }

        /// <inheritdoc/>
        public void GoToNextState(IDebugStateMachineInternal debugStateMachineContext, Converters.MonitorMode newMonitorMode)
        {
            // Standalone is checked first, so no privilege request is made for it; if the request
            // for another mode fails, no state is set and this state stays current.
            if (newMonitorMode == Converters.MonitorMode.Standalone)
            {
                debugStateMachineContext.SetState(new StandaloneControllerState());
            }
            else if (debugStateMachineContext.DebugStateOperations.TryRequestDebuggingPrivilege(newMonitorMode))
            {
                debugStateMachineContext.SetState(new ActiveMonitorState());
            }
        }
        #endregion
    }
}
