namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Whether a notification is announced to the user.
    /// </summary>
    public enum NotificationAnnouncementType
    {
        Announce,
        DontAnnounce
    }
}
