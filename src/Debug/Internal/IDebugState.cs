using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug.Internal
{
    /// <summary>
    /// A state of the <see cref="DebugStateMachine"/>: the monitor mode and debug status it stands for, and the next state for a requested mode.
    /// </summary>
    internal interface IDebugState
    {
        /// <summary>
        /// Gets the debug status of this state.
        /// </summary>
        DebugStatus DebugStatus { get; }

        /// <summary>
        /// Gets the monitor mode of this state.
        /// </summary>
        MonitorMode MonitorMode { get; }

        /// <summary>
        /// Moves the state machine on to the state that follows this one for the requested monitor mode.
        /// </summary>
        void GoToNextState(IDebugStateMachineInternal debugStateMachineContext, MonitorMode newMonitorMode);
    }
}
