/*
 * Adapts an integer view model attribute to a numeric table cell holding long values. It forwards
 * the value, limits, units and formatter, and switches coercion off. An unavailable attribute
 * reads as null, and comparisons between cells rank null first.
 */
using System;
using System.Globalization;

using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class TableDataNumericLong : ITableDataNumericLongValue
    {
        private readonly IntegerViewModelAttribute _viewModelAttribute;

        public TableDataNumericLong(IIntegerViewModelAttribute viewModelAttribute)
        {
            // The cast requires the concrete IntegerViewModelAttribute; any other implementation
            // throws InvalidCastException.
            _viewModelAttribute = (IntegerViewModelAttribute)viewModelAttribute;
        }

        public object TableDataNumericValue
        {
            get => _viewModelAttribute.Available ? _viewModelAttribute.CurrentValue : null;
            // Only a boxed long or null can be assigned; a boxed int throws InvalidCastException
            // when unboxed.
            set => _viewModelAttribute.CurrentValue = (long?)value;
        }

        public object TableDataNumericDefaultValue
        {
            get => default(long);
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
            // No coercion mode is supplied, unlike the double cell.
            get => NumericCoercionMode.None;
        }

        public int CompareTo(object obj)
        {
            // Non-long cells yield -1; for example, a cell holding 5 compared against one holding
            // 3 yields 1.
            var returnValue = -1;
            if (obj is ITableDataNumericLongValue viewModelAttribute)
            {
                // A null value from an unavailable attribute sorts before any present value.
                returnValue = Nullable.Compare((long?)this.TableDataNumericValue, (long?)viewModelAttribute.TableDataNumericValue);
            }
            return returnValue;
        }

        public override string ToString()
        {
            // Appends the units after a space to the value formatted with the current culture.
            return $"{TableDataValueFormatter.Format(TableDataNumericValue, new ValuePresenterArgs(this, CultureInfo.CurrentCulture))} {FormattedUnits}";
        }
    }
}
