using System;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Debug.Internal;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// State machine used to determine monitor mode and debug status. Will store the state locally w/o changing values in the device.
    /// </summary>
    public class DebugStateMachine : IDebugStateMachineInternal
    {
        private IDebugState _currentState;

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugStateMachine"/> class.
        /// Starts in state <see cref="StandaloneControllerState"/>.
        /// </summary>
        /// <param name="debugStateOperations">Provides debugging methods from the driver plugin for use by the framework.</param>
        /// <exception cref="ArgumentNullException"><paramref name="debugStateOperations"/> was null</exception>
        public DebugStateMachine(IDebugStateOperations debugStateOperations)
        {
            // A null argument throws ArgumentNullException before any state is set.
            Verifier.VerifyArgumentIsNotNull(debugStateOperations, nameof(debugStateOperations));
            DebugStateOperations = debugStateOperations;
            // Every machine starts standalone; states move through GoToNextState and set the next
            // state via the explicit SetState, which is not reachable from the public type.
            _currentState = new StandaloneControllerState();
        }

        /// <inheritdoc/>
        public DebugStatus DebugStatus => _currentState.DebugStatus;

        /// <inheritdoc/>
        public MonitorMode MonitorMode => _currentState.MonitorMode;

        /// <inheritdoc/>
        public IDebugStateOperations DebugStateOperations { get; }

        /// <inheritdoc/>
        public bool IsWaitingForSessions()
        {
            return MonitorMode.IsWaitingForSessions(DebugStatus);
        }

        /// <inheritdoc/>
        public bool IsStandaloneMode()
        {
            return MonitorMode.IsStandaloneMode(DebugStatus);
        }

        /// <inheritdoc/>
        public bool IsControlMode()
        {
            return MonitorMode.IsControlMode(DebugStatus);
        }

        /// <inheritdoc/>
        public bool IsMonitorMode()
        {
            return MonitorMode.IsMonitorMode(DebugStatus);
        }

        /// <inheritdoc/>
        public void ChangeMonitorMode(MonitorMode newMonitorMode)
        {
            // The current state decides the next one, so the requested mode may not be the one
            // that ends up in use.
            _currentState.GoToNextState(this, newMonitorMode);
        }

        /// <summary>
        /// Explicit implementation keeps SetState off the public surface, so only holders of the
        /// internal interface can swap state directly.
        /// </summary>
        void IDebugStateMachineInternal.SetState(IDebugState newState)
        {
            _currentState = newState;
        }
    }
}
