/*
 * Presents several double-valued view-model attributes as one editable value. Getters report a
 * shared value, unit or formatted text only while every member agrees, and otherwise fall back to
 * null, an empty string or the unit-mismatch text. The numeric range is the overlap of the
 * members' ranges. Setting a value or incrementing fans out to each member under one
 * InstrumentUpdateLock. Members are cast to IDoubleViewModelAttribute lazily on first access and
 * cached in _doubleViewModelAttributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Internal
{
    sealed partial class DoubleCompositeViewModelAttribute : CompositeViewModelAttribute, IDoubleViewModelAttribute
    {
        public DoubleCompositeViewModelAttribute(IEnumerable<IDoubleViewModelAttribute> viewModelAttributes, IInstrument instrument, bool showAttributeCount)
            : base(instrument, viewModelAttributes, showAttributeCount)
        {
        }

        public double? CurrentValue
        {
            get
            {
                // Reading DoubleViewModelAttributes first fills the cached list, so the later
                // lines can use the _doubleViewModelAttributes field directly. The composite value
                // is non-null only when every member holds the same value in the same raw unit.
                var firstValue = DoubleViewModelAttributes.First().CurrentValue;
                var firstUnits = _doubleViewModelAttributes.First().RawUnit;
                if (!_doubleViewModelAttributes.All(attribute => attribute.CurrentValue == firstValue)
                    || !_doubleViewModelAttributes.All(attribute => attribute.RawUnit == firstUnits))
                {
                    return null;
                }
                return _doubleViewModelAttributes.First().CurrentValue;
            }
            set
            {
                // With no instrument the write is dropped, since no update lock can be taken.
                if (Instrument == null)
                {
                    return;
                }
                using (new InstrumentUpdateLock(Instrument))
                {
                    foreach (var viewModel in DoubleViewModelAttributes)
                    {
                        // A null value is handed to each member as is; DoubleViewModelAttribute
                        // ignores null, so a null write changes nothing.
                        viewModel.CurrentValue = value;
                    }
                }
            }
        }

        public string RawUnit
        {
            get
            {
                var rawUnits = DoubleViewModelAttributes.First().RawUnit;
                // When members differ in base unit, the resource text for a unit mismatch is
                // returned instead of a unit.
                return !_doubleViewModelAttributes.All(attribute => attribute.RawUnit == rawUnits)
                    ? Strings.UnitMismatch
                    : rawUnits;
            }
        }

        public string FormattedValue
        {
            get
            {
                var firstCurrentValue = DoubleViewModelAttributes.First().FormattedValue;
                return _doubleViewModelAttributes.All(attribute => attribute.FormattedValue == firstCurrentValue)
                    ? firstCurrentValue
                    : String.Empty;
            }
        }

        public string FormattedUnits
        {
            get
            {
                var firstUnits = DoubleViewModelAttributes.First().FormattedUnits;
                // If formatted units differ, this falls back to RawUnit. That is the shared raw
                // unit when only the formatting differs, or the mismatch text when the raw units
                // also differ.
                return _doubleViewModelAttributes.All(attribute => attribute.FormattedUnits == firstUnits)
                    ? firstUnits
                    : RawUnit;
            }
        }

        public string FormattedValueWithUnits
        {
            get
            {
                var firstCurrentValueWithUnit = DoubleViewModelAttributes.First().FormattedValueWithUnits;
                return _doubleViewModelAttributes.All(attribute => attribute.FormattedValueWithUnits == firstCurrentValueWithUnit)
                    ? firstCurrentValueWithUnit
                    : String.Empty;
            }
        }

        public IUnits Units
        {
            // Only the first attribute's units are used, like its formatter.
            get { return ValueFormatter.Units; }
        }

        public INumericValueFormatter ValueFormatter
        {
            get { return DoubleViewModelAttributes.First().ValueFormatter; }
        }

        public bool Available
        {
            get
            {
                var firstRawUnit = DoubleViewModelAttributes.First().RawUnit;
                // Members with different raw units make the composite unavailable, even when the
                // base class reports it available.
                return base.Available
                    && _doubleViewModelAttributes.All(attribute => attribute.RawUnit == firstRawUnit);
            }
        }

        public double Minimum
        {
            get
            {
                // The composite range is the intersection of member ranges. For example, minimums
                // 0 and 5 with maximums 10 and 20 give 5 to 10.
                return DoubleViewModelAttributes.Max(attribute => attribute.Minimum);
            }
        }

        public double Maximum
        {
            get
            {
                return DoubleViewModelAttributes.Min(attribute => attribute.Maximum);
            }
        }

        public double Interval
        {
            get
            {
                // The finest step among the members is used.
                return DoubleViewModelAttributes.Min(attribute => attribute.Interval);
            }
        }

        public NumericTextBoxInteractionModes InteractionModes
        {
            // Bitwise AND of the flags keeps only the interaction modes that every member allows.
            get { return DoubleViewModelAttributes.Select(attribute => attribute.InteractionModes).Aggregate((x, y) => x & y); }
        }

        public IEnumerable<MetricPrefix> SupportedEntryPrefixes
        {
            get { return ValueFormatter.Units.SupportedEntryPrefixes; }
        }

        public bool HasUnits
        {
            get { return Units.HasUnits; }
        }

        public override object CurrentValueAsObject
        {
            get { return CurrentValue; }
            // Casting the boxed value to double? passes null through as null.
            set { CurrentValue = (double?) value; }
        }
        
        // This helper is necessary to be lazy because of double minimums, maximums, and
        // intervals across multiple attributes in the query that may create this object prior
        // to when all of the attributes have been initializaed. We can wait until the user
        // asks for this during runtime to actually do predicate the types.
        IEnumerable<IDoubleViewModelAttribute> DoubleViewModelAttributes
        {
            get
            {
                // ToList takes a snapshot, so later changes to ViewModelAttributes are not seen
                // after the first access.
                return _doubleViewModelAttributes ?? (_doubleViewModelAttributes = ViewModelAttributes.Cast<IDoubleViewModelAttribute>().ToList());
            }
        }

        public double? Increment(int multiple)
        {
            // Incrementing is skipped when members disagree (CurrentValue is null) or there is no
            // instrument. Each member then steps by its own rules.
            if (CurrentValue.HasValue && Instrument != null)
            {
                using (new InstrumentUpdateLock(Instrument))
                {
                    foreach (var d in DoubleViewModelAttributes)
                    {
                        d.Increment(multiple);
                    }
                }
            }
            // Recomputed after the members update. It can be null if they end up with different
            // values, for example when one is already at its own limit.
            return CurrentValue;
        }
        
        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            foreach (var viewModelAttribute in DoubleViewModelAttributes)
            {
                // Pairs every member with each composite property that depends on it, so a change
                // in any member can surface on the composite.
                viewModelAttributeActionList.Add(viewModelAttribute, () => CurrentValue);
                viewModelAttributeActionList.Add(viewModelAttribute, () => Units);
                viewModelAttributeActionList.Add(viewModelAttribute, () => FormattedUnits);
                viewModelAttributeActionList.Add(viewModelAttribute, () => FormattedValue);
                viewModelAttributeActionList.Add(viewModelAttribute, () => FormattedValueWithUnits);
                viewModelAttributeActionList.Add(viewModelAttribute, () => Minimum);
                viewModelAttributeActionList.Add(viewModelAttribute, () => Maximum);
            }
        }
        
        IEnumerable<IDoubleViewModelAttribute> _doubleViewModelAttributes;
    }
}
