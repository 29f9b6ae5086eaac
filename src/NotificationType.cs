namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The kind of a notification.
    /// </summary>
    public enum NotificationType
    {
        None,
        Warning,
        Error
    }
}
