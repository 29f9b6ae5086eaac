using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug.Internal
{
    /// <summary>
    /// The debug state machine as its states see it: its current mode and the driver's operations, and the state swap.
    /// </summary>
    internal interface IDebugStateMachineInternal
    {
        /// <summary>
        /// Gets the debug status of the current state.
        /// </summary>
        DebugStatus DebugStatus { get; }

        /// <summary>
        /// Gets the monitor mode of the current state.
        /// </summary>
        MonitorMode MonitorMode { get; }

        /// <summary>
        /// Gets the driver plugin's debugging operations.
        /// </summary>
        IDebugStateOperations DebugStateOperations { get; }

        /// <summary>
        /// Whether the current state waits for sessions to monitor.
        /// </summary>
        bool IsWaitingForSessions();

        /// <summary>
        /// Whether the current state is standalone.
        /// </summary>
        bool IsStandaloneMode();

        /// <summary>
        /// Whether the current state controls the debugged program's sessions.
        /// </summary>
        bool IsControlMode();

        /// <summary>
        /// Whether the current state monitors the debugged program's sessions.
        /// </summary>
        bool IsMonitorMode();

        /// <summary>
        /// Requests a new monitor mode; the current state decides the next state.
        /// </summary>
        void ChangeMonitorMode(MonitorMode newMonitorMode);

        /// <summary>
        /// Replaces the current state.
        /// </summary>
        void SetState(IDebugState newState);
    }
}
