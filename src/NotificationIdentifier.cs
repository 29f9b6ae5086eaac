namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Identifies a notification, so that a later one of the same kind can replace it.
    /// </summary>
    public enum NotificationIdentifier
    {
        Undefined,
        GeneralDriverError,
        GeneralDriverWarning,
        InstrumentFrameworkError,
        InstrumentSpecificError,
        ContinuousSampleRateWarning,
        DataLimitExceededWarning,
        PlotVisibilityWarning
    }
}
