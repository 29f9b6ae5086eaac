namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The states of the instrument's lifecycle.
    /// </summary>
    public enum InstrumentState
    {
        Unknown,
        Initialized,
        InitializedAndReset,
        MonitorModeChanged,
        Updated,
        Queried,
        Started,
        Stopped,
        Closed,
        Shutdown,
        Errored
    }
}
