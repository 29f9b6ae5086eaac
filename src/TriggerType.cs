namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The kinds of trigger an instrument can arm on.
    /// </summary>
    public enum TriggerType
    {
        Immediate,
        AnalogEdge,
        AnalogLevel,
        AnalogWindow,
        Glitch,
        Hysteresis,
        Runt,
        Width
    }
}
