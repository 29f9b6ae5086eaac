namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Where a running instrument stands with respect to its trigger.
    /// </summary>
    public enum TriggerState
    {
        Stopped,
        WaitingForTrigger,
        Triggered,
        AutoTriggered,
        WaitingForGenerationToComplete
    }
}
