namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Tries to parse one data item from its text.
    /// </summary>
    public delegate bool TryParseDataItemDelegate<T>(string data, out T result);
}
