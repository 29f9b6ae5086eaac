/*
 * Wraps one IDoubleAttribute for display and editing. It reports the pending value during an
 * update and NaN or NaN-formatted text while the attribute is unavailable. For table cells it
 * exposes a TableDataNumericDouble wrapper and writes through UpdateAttribute. Increment steps the
 * value by a multiple scaled by the attribute's metric multiplier, with a finer SI step near
 * bounds that exclude zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.DataManagement.Design;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal class DoubleViewModelAttribute : ViewModelAttribute<double>, IDoubleViewModelAttribute
    {
        public DoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy,
                                        IDoubleAttribute doubleAttribute,
                                        IGroupViewModelAttribute parent,
                                        string name,
                                        NumericTextBoxInteractionModes interactionModes,
                                        ViewModelAttributeOptions viewModelAttributeOptions)
            : base(attributeUpdateStrategy, doubleAttribute, parent, name, viewModelAttributeOptions)
        {
            DoubleAttribute = doubleAttribute;
            // The wrapper is created once and is what table cells get from CurrentValueAsObject.
            _tableDataNumericValue = new TableDataNumericDouble(this);
            InteractionModes = interactionModes;
        }

        public double? CurrentValue
        {
            get
            {
                // While an update is pending, the value already written is shown rather than the
                // attribute's older value.
                if (Pending)
                {
                    return PendingValue;
                }
                return Available ? DoubleAttribute.CurrentValue : double.NaN;
            }
            set
            {
                // Null, from a cleared cell or from the composite when members differ, writes
                // nothing.
                if (value.HasValue)
                {
                    // Only non-null values are written; the update strategy decides how and when
                    // the attribute changes.
                    UpdateAttribute(DoubleAttribute, value.Value);
                }
            }
        }

        public string RawUnit
        {
            get { return DoubleAttribute.Units.BaseUnits; }
        }

        public string FormattedValue
        {
            get
            {
                return Available
                    ? DoubleAttribute.FormattedValue
                    : " " + ValueFormatter.Format(double.NaN, new ValuePresenterArgs(null, CultureInfo.CurrentCulture)) + " ";
            }
        }

        public string FormattedUnits
        {
            get { return DoubleAttribute.FormattedUnits; }
        }

        public string FormattedValueWithUnits
        {
            get { return Available ? DoubleAttribute.FormattedValueWithUnits : ValueFormatter.FormatValueWithUnit(double.NaN, new ValuePresenterArgs(null, CultureInfo.CurrentCulture)); }
        }

        public INumericValueFormatter ValueFormatter
        {
            get { return DoubleAttribute.ValueFormatter; }
        }

        public double Minimum
        {
            get { return DoubleAttribute.Minimum; }
        }

        public double Maximum
        {
            get { return DoubleAttribute.Maximum; }
        }

        public double Interval
        {
            get { return DoubleAttribute.Interval; }
        }
        
        public NumericTextBoxInteractionModes InteractionModes { get; }

        public IEnumerable<MetricPrefix> SupportedEntryPrefixes
        {
            get { return ValueFormatter.Units.SupportedEntryPrefixes; }
        }

        public override Type ValueType
        {
            get { return typeof(ITableDataNumericDoubleValue); }
        }

        public override bool IsCellInlineEditable
        {
            get { return true; }
        }

        public override object CurrentValueAsObject
        {
            get { return _tableDataNumericValue; }
            set
            {
                // A table cell hands back an ITableDataNumericValue; its numeric value is
                // unwrapped and cast to double? before the normal setter runs.
                var valueAsDouble = ((ITableDataNumericValue)value).TableDataNumericValue;
                CurrentValue = (double?)valueAsDouble;
            }
        }

        public override string DisplayString
        {
            get { return FormattedValueWithUnits; }
        }

        private IDoubleAttribute DoubleAttribute { get; }

        public bool HasUnits
        {
            get { return DoubleAttribute.Units.HasUnits; }
        }

        public double? Increment(int multiple)
        {
            // Already at the minimum and stepping down, or at the maximum and stepping up (within
            // tolerance), returns the current value unchanged. This check is skipped while an
            // update is pending.
            if (!Pending && ((multiple < 0 && EqualityUtility.EqualWithinTolerance(CurrentValue.Value, Minimum)) || (multiple > 0 && EqualityUtility.EqualWithinTolerance(CurrentValue.Value, Maximum))))
            {
                return CurrentValue;
            }
            var currentValue = CurrentValue;
            // The step is the multiple divided by the attribute's metric multiplier, so it is
            // expressed in the displayed prefix.
            var increment = multiple / this.DoubleAttribute.MetricMultiplier;
            currentValue += increment;
            // Applies only when the allowed range excludes zero, the displayed-unit step leaves
            // that range, and the step heads toward the range's own side of zero. Example: minimum
            // 0.001, maximum 1, value 0.002, multiple -1, multiplier 1. The value would become
            // -0.998, so the step becomes -0.001 and the result is 0.001.
            if ((Minimum > 0 || Maximum < 0)
                && (currentValue < Minimum || currentValue > Maximum)
                && (CurrentValue < 0 ? multiple >= 0 : multiple < 0))
            {
                // If outside the bounds of the guaranteed units, increment by the SI base units, not the displayed units
                var SIIncrement = increment / 1000;
                currentValue = CurrentValue + SIIncrement;
            }
            // Goes through the setter, so the write uses the same update strategy as user edits.
            CurrentValue = currentValue;
            return CurrentValue;
        }

        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // These are the properties this attribute's change notifications cover.
            viewModelAttributeActionList.AddMany(this,
                nameof(Minimum),
                nameof(Maximum),
                nameof(Interval),
                nameof(RawUnit),
                nameof(ValueFormatter),
                nameof(CurrentValue),
                nameof(FormattedUnits),
                nameof(FormattedValue),
                nameof(FormattedValueWithUnits),
                nameof(SupportedEntryPrefixes));
        }

        readonly ITableDataNumericDoubleValue _tableDataNumericValue;
    }
}
