namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The numeric value of a table cell.
    /// </summary>
    public interface ITableDataNumericValue
    {
        /// <summary>
        /// Gets or sets the value; null when there is none.
        /// </summary>
        object TableDataNumericValue { get; set; }
    }
}
