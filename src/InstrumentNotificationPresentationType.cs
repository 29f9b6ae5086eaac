namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Where an instrument's notifications are presented.
    /// </summary>
    public enum InstrumentNotificationPresentationType
    {
        /// <summary>In a banner on the instrument's document.</summary>
        DocumentBanner
    }
}
