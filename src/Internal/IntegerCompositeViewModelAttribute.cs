/*
 * Presents several integer view-model attributes as one. Reads return the shared value, units or
 * formatted text when every child agrees. When the children differ, reads return null or an empty
 * string instead. Numeric limits are combined so that the reported range fits every child. Writes
 * go to every child inside one InstrumentUpdateLock scope. The typed child list is built lazily
 * from the base class's ViewModelAttributes and then cached.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed partial class IntegerCompositeViewModelAttribute : CompositeViewModelAttribute, IIntegerViewModelAttribute
    {
        private IEnumerable<IIntegerViewModelAttribute> _integerViewModelAttributes;

        /// <summary>
        /// The arguments reach the base in a different order than they are received, and nothing
        /// else is stored here.
        /// </summary>
        public IntegerCompositeViewModelAttribute(IEnumerable<IIntegerViewModelAttribute> viewModelAttributes,
            IInstrument instrument, bool showAttributeCount) : base(instrument, viewModelAttributes, showAttributeCount)
        {
        }

        #region IIntegerViewModelAttribute properties

        public long? CurrentValue
        {
            get
            {
                // First() throws on an empty set, so a composite needs at least one attribute.
                // Reads through IntegerViewModelAttributes, which builds the cached list on first use.
                long? currentValue = IntegerViewModelAttributes.First().CurrentValue;
                // For example, children holding 3 and 3 give 3, and children holding 3 and 4 give
                // null. Children that are all null compare equal and also give null.
                if (IntegerViewModelAttributes.All(attribute => attribute.CurrentValue == currentValue))
                    return currentValue;

                return null;
            }

            set
            {
                // With no instrument, the value is dropped and no child is written.
                if (Instrument != null)
                {
                    // The lock scope covers the whole loop and is disposed even if a child's
                    // setter throws.
                    using (new InstrumentUpdateLock(Instrument))
                    {
                        foreach (var attribute in IntegerViewModelAttributes)
                        {
                            attribute.CurrentValue = value;
                        }
                    }
                }
            }
        }

        public string FormattedUnits
        {
            get
            {
                string formattedUnits = IntegerViewModelAttributes.First().FormattedUnits;
                // This uses the same agreement rule as CurrentValue, but a mismatch yields an
                // empty string rather than null.
                if (IntegerViewModelAttributes.All(attribute => attribute.FormattedUnits == formattedUnits))
                    return formattedUnits;

                return string.Empty;
            }
        }

        public IUnits Units
        {
            // Only the first attribute's units are used, like its formatter.
            get { return IntegerViewModelAttributes.First().Units; }
        }

        public INumericValueFormatter ValueFormatter
        {
            get
            {
                return IntegerViewModelAttributes.First().ValueFormatter;
            }
        }

        public long Minimum
        {
            // Minimum is the largest child minimum and Maximum is the smallest child maximum, so
            // the result is the overlap of all ranges. For example, children [0, 100] and [10, 50]
            // give 10 to 50.
            get { return IntegerViewModelAttributes.Max(attribute => attribute.Minimum); }
        }

        public long Maximum
        {
            get { return IntegerViewModelAttributes.Min(attribute => attribute.Maximum); }
        }

        public long Interval
        {
            get
            {
                // The smallest child interval is reported, so intervals of 5 and 2 give 2.
                return IntegerViewModelAttributes.Min(attribute => attribute.Interval);
            }
        }

        public string FormattedValueWithUnits
        {
            get
            {
                string formattedValueWithUnits = IntegerViewModelAttributes.First().FormattedValueWithUnits;
                if (IntegerViewModelAttributes.All(attribute => attribute.FormattedValueWithUnits == formattedValueWithUnits))
                    return formattedValueWithUnits;

                return string.Empty;
            }
        }

        #endregion

        #region ViewModelAttribute overrides

        public override object CurrentValueAsObject
        {
            get { return CurrentValue; }
            // The value is unboxed to long?, so null passes through as null. A boxed value of any
            // other type, such as an int, throws InvalidCastException.
            set { CurrentValue = (long?)value; }
        }

        #endregion

        private IEnumerable<IIntegerViewModelAttribute> IntegerViewModelAttributes
        {
            get
            {
                // The list is materialized once, on first access, so children added to
                // ViewModelAttributes later are not seen. Cast throws InvalidCastException here if
                // any child is not an IIntegerViewModelAttribute.
                return _integerViewModelAttributes ??
                       (_integerViewModelAttributes =
                           ViewModelAttributes.Cast<IIntegerViewModelAttribute>().ToList());
            }
        }

        protected override void CreateViewModelAttributeActionList(
            IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // Each child is paired with the composite's CurrentValue, Units, Minimum and Maximum
            // expressions. Interval and the formatted strings are not registered.
            foreach (var attribute in IntegerViewModelAttributes)
            {
                viewModelAttributeActionList.Add(attribute, () => CurrentValue);
                viewModelAttributeActionList.Add(attribute, () => Units);
                viewModelAttributeActionList.Add(attribute, () => Minimum);
                viewModelAttributeActionList.Add(attribute, () => Maximum);
            }
        }
    }
}
