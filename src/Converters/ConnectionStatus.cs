namespace NationalInstruments.InstrumentFramework.Converters
{
    /// <summary>
    /// The connection status of a device's session.
    /// </summary>
    public enum ConnectionStatus
    {
        Disconnected,
        Connected,
        Disconnecting,
        Active,
        PendingSessionChange
    }
}
