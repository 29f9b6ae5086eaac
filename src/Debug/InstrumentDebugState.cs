namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Which of its four states a debugged instrument is in, as its debug attribute shows it.
    /// </summary>
    public enum InstrumentDebugState
    {
        Standalone,
        WaitingForSessions,
        Monitoring,
        Controlling
    }
}
