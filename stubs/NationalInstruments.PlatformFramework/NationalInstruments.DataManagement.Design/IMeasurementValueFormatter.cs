// Stand-in for NationalInstruments.DataManagement.Design.IMeasurementValueFormatter of the maker's data management assembly.
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.DataManagement.Design
{
    /// <summary>
    /// A value formatter for measurements, which can show the value with its unit.
    /// </summary>
    public interface IMeasurementValueFormatter : IValueFormatter
    {
        /// <summary>
        /// Gets the formatter that does the formatting, for the controls that take a <see cref="ValueFormatter"/>.
        /// </summary>
        ValueFormatter ConcreteFormatter { get; }

        /// <summary>
        /// Formats the value followed by its unit.
        /// </summary>
        string FormatValueWithUnit<TValue>(TValue value, ValuePresenterArgs args);
    }
}
