using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The numeric value of a table cell, with its range, units, formatter and coercion.
    /// </summary>
    public interface ITableDataNumericValue
    {
        /// <summary>
        /// Gets or sets the value; null when there is none.
        /// </summary>
        object TableDataNumericValue { get; set; }

        /// <summary>
        /// Gets the value a new cell starts with.
        /// </summary>
        object TableDataNumericDefaultValue { get; }

        /// <summary>
        /// Gets the largest value allowed.
        /// </summary>
        object TableDataNumericMaximumValue { get; }

        /// <summary>
        /// Gets the smallest value allowed.
        /// </summary>
        object TableDataNumericMinimumValue { get; }

        /// <summary>
        /// Gets the units shown after the value.
        /// </summary>
        string FormattedUnits { get; }

        /// <summary>
        /// Gets the formatter of the value.
        /// </summary>
        IValueFormatter TableDataValueFormatter { get; }

        /// <summary>
        /// Gets how entered values are coerced.
        /// </summary>
        NumericCoercionMode TableDataNumericCoercionMode { get; }
    }
}
