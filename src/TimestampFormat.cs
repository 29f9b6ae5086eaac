namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Which parts of a timestamp a formatter shows, and in which order.
    /// </summary>
    public enum TimestampFormat
    {
        DateTime,
        TimeDate,
        DateOnly,
        TimeOnly
    }
}
