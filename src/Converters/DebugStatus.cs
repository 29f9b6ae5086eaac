namespace NationalInstruments.InstrumentFramework.Converters
{
    /// <summary>
    /// The debug status of a device.
    /// </summary>
    public enum DebugStatus
    {
        NotDebugging,
        Disabled,
        Requested,
        WaitingToLaunchDebugUI,
        Active,
        ActivelyDebugging,
        Stopped,
        Cancelled
    }
}
