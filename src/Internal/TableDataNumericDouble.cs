/*
 * Adapts a double view model attribute to a numeric table cell. It passes through the attribute's
 * value, limits, units and formatter, and adds a coercion mode derived from the attribute.
 * Unavailable attributes show as null, and sorting puts nulls before numbers.
 */
using System;
using System.Globalization;

using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class TableDataNumericDouble : ITableDataNumericDoubleValue
    {
        private readonly IDoubleViewModelAttribute _viewModelAttribute;
        private readonly NumericCoercionMode _coercionMode;

        public TableDataNumericDouble(IDoubleViewModelAttribute viewModelAttribute)
        {
            _viewModelAttribute = viewModelAttribute;
            // Built once here, so the cell always hands the table the same coercion mode instance.
            _coercionMode = new DoubleCoercionMode(viewModelAttribute);
        }

        public object TableDataNumericValue
        {
            get => _viewModelAttribute.Available ? _viewModelAttribute.CurrentValue : null;
            // The value must be a boxed double or null; a boxed int fails the unboxing cast with
            // InvalidCastException.
            set => _viewModelAttribute.CurrentValue = (double?)value;
        }

        public object TableDataNumericDefaultValue
        {
            // Boxed 0.0, independent of the attribute's limits.
            get => default(double);
        }

        public object TableDataNumericMaximumValue
        {
            get => _viewModelAttribute.Maximum;
        }

        public object TableDataNumericMinimumValue
        {
            get => _viewModelAttribute.Minimum;
        }

        public string FormattedUnits
        {
            get => _viewModelAttribute.FormattedUnits;
        }

        public IValueFormatter TableDataValueFormatter => _viewModelAttribute.ValueFormatter;

        public NumericCoercionMode TableDataNumericCoercionMode
        {
            get => _coercionMode;
        }

        public int CompareTo(object obj)
        {
            // Objects of any other type make this cell report -1; two unavailable cells compare as
            // equal, 0.
            var returnValue = -1;
            if (obj is ITableDataNumericDoubleValue viewModelAttribute)
            {
                // An unavailable side yields null, which ranks before any available value.
                returnValue = Nullable.Compare((double?)this.TableDataNumericValue, (double?)viewModelAttribute.TableDataNumericValue);
            }
            return returnValue;
        }

        public override string ToString()
        {
            // Formats the value, possibly null, with the current culture and appends the units
            // after a space.
            return $"{TableDataValueFormatter.Format(TableDataNumericValue, new ValuePresenterArgs(this, CultureInfo.CurrentCulture))} {FormattedUnits}";
        }
    }
}
