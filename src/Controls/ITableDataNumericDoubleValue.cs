using System;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The floating-point value of a table cell; cells sort by value.
    /// </summary>
    public interface ITableDataNumericDoubleValue : ITableDataNumericValue, IComparable
    {
    }
}
