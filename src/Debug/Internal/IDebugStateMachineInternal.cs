namespace NationalInstruments.InstrumentFramework.Debug.Internal
{
    /// <summary>
    /// The debug state machine as its states see it: the driver's operations, and the state swap.
    /// </summary>
    internal interface IDebugStateMachineInternal
    {
        /// <summary>
        /// Gets the driver plugin's debugging operations.
        /// </summary>
        IDebugStateOperations DebugStateOperations { get; }

        /// <summary>
        /// Replaces the current state.
        /// </summary>
        void SetState(IDebugState newState);
    }
}
