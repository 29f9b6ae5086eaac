using System;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The integer value of a table cell; cells sort by value.
    /// </summary>
    public interface ITableDataNumericLongValue : ITableDataNumericValue, IComparable
    {
    }
}
