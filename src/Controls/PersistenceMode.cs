namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// How long a graph keeps showing earlier data behind the new.
    /// </summary>
    public enum PersistenceMode
    {
        Disabled,
        TwoHundredFiftyMilliseconds,
        FiveHundredMilliseconds,
        OneSecond,
        TwoSeconds,
        FiveSeconds,
        TenSeconds,
        Infinite
    }
}
