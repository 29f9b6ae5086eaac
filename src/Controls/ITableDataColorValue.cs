namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The value type of a table cell that shows a color box rather than text.
    /// </summary>
    public interface ITableDataColorValue
    {
    }
}
