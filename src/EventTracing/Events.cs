namespace NationalInstruments.InstrumentFramework.EventTracing
{
    /// <summary>
    /// The events a <see cref="TracedEventAttribute"/> names.
    /// </summary>
    public enum Events
    {
        /// <summary>
        /// An instrument state machine transition started.
        /// </summary>
        InstrumentStateMachineTransitionStarted,

        /// <summary>
        /// An instrument state machine transition completed.
        /// </summary>
        InstrumentStateMachineTransitionComplete
    }
}
