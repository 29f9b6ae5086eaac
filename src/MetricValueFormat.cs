namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// How a formatter shows a value's metric prefix.
    /// </summary>
    public enum MetricValueFormat
    {
        ValueOnly,
        ValueWithPrefix
    }
}
