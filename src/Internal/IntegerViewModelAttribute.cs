/*
 * Adapts one IIntegerAttribute model attribute so it can be shown and edited as a table cell.
 * Reads prefer a pending edit, then the model value when the attribute is available, and otherwise
 * report nothing. Writes go through the base class's UpdateAttribute. For the grid, the value is
 * exposed as a TableDataNumericLong wrapper around this object rather than as a raw long.
 */
using System;
using System.Linq.Expressions;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class IntegerViewModelAttribute : ViewModelAttribute<long>, IIntegerViewModelAttribute
    {
        private readonly ITableDataNumericLongValue _tableDataNumericValue;

        public IntegerViewModelAttribute(IAttributeUpdateStrategy modelAttributeStrategy,
            IIntegerAttribute integerAttribute, IGroupViewModelAttribute parent, string name,
            ViewModelAttributeOptions viewModelAttributeOptions) : base(modelAttributeStrategy, integerAttribute, parent,
            name, viewModelAttributeOptions)
        {
            // The wrapper is created once, and every read of CurrentValueAsObject returns this
            // same instance.
            _tableDataNumericValue = new TableDataNumericLong(this);
        }

        private IIntegerAttribute IntegerAttribute
        {
            get { return (IIntegerAttribute) ModelAttribute; }
        }

        #region IIntegerViewModelAttribute Members

        public long? CurrentValue
        {
            get
            {
                // A pending value takes priority over Available, so an unavailable attribute with
                // a pending edit of 7 still reads 7.
                if (Pending)
                    return PendingValue;

                return Available ? IntegerAttribute.CurrentValue : (long?) null;
            }
            // Null, from a cleared cell or from the composite when children disagree, writes
            // nothing.
            set
            {
                if (value.HasValue)
                    UpdateAttribute(IntegerAttribute, value.Value);
            }
        }

        public string FormattedUnits
        {
            get { return IntegerAttribute.FormattedUnits; }
        }

        public long Minimum
        {
            get { return IntegerAttribute.Minimum; }
        }

        public long Maximum
        {
            get { return IntegerAttribute.Maximum; }
        }

        public long Interval
        {
            get { return IntegerAttribute.Interval; }
        }

        public IUnits Units
        {
            get { return IntegerAttribute.Units; }
        }

        public string FormattedValueWithUnits
        {
            // An unavailable attribute shows an empty string, which DisplayString also returns.
            get { return Available ? IntegerAttribute.FormattedValueWithUnits : string.Empty; }
        }

        public INumericValueFormatter ValueFormatter
        {
            get
            {
                return IntegerAttribute.ValueFormatter;
            }
        }

        #endregion

        #region ViewModelAttribute overrides

        public override Type ValueType
        {
            // This reports the wrapper interface type, matching what CurrentValueAsObject returns,
            // rather than long.
            get { return typeof(ITableDataNumericLongValue); }
        }

        public override bool IsCellInlineEditable
        {
            get { return true; }
        }

        public override object CurrentValueAsObject
        {
            get
            {
                return _tableDataNumericValue;
            }
            set
            {
                // The incoming value must implement ITableDataNumericValue, or the cast throws.
                // Its inner value is unboxed to long?, so a null writes nothing and a non-long
                // boxed value throws InvalidCastException.
                ITableDataNumericValue tableDataValue = (ITableDataNumericValue)value;
                object pendingValue = tableDataValue.TableDataNumericValue;
                CurrentValue = (long?)pendingValue;
            }
        }

        public override string DisplayString
        {
            get { return FormattedValueWithUnits; }
        }

        #endregion

        protected override void CreateViewModelAttributeActionList(
            IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // The names are plain strings, so renaming any of these properties leaves them
            // unchanged here.
            viewModelAttributeActionList.AddMany(this,
                "Minimum",
                "Maximum",
                "Interval",
                "CurrentValue",
                "Units");
        }
    }
}
