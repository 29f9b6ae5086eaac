/*
 * Presents an IntegerViewModelAttribute as a read-only entry of long values. Value, range,
 * interval, units and formatting are each read from the wrapped attribute on every access, and
 * assigning CurrentValue throws. CollectViewModelAttributeActionList adds six properties to the
 * list the base class builds, so the value, units, formatted text and range refresh on change.
 * Interval and ValueFormatter are not in that list.
 */
using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Wraps <see cref="IntegerViewModelAttribute"/> to provide the <see cref="IReadOnlyViewModelAttribute"/> properties.
    /// </summary>
    internal sealed class ReadOnlyIntegerViewModelAttribute : ReadOnlyViewModelAttribute<long>, IIntegerViewModelAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReadOnlyIntegerViewModelAttribute(IntegerViewModelAttribute integerViewModelAttribute)
            : base(integerViewModelAttribute)
        {
        }

        #region IIntegerViewModelAttribute Properties

        public long? CurrentValue
        {
            get { return IntegerViewModelAttribute.CurrentValue; }
            set { throw new NotImplementedException(); }
        }

        public string FormattedUnits
        {
            get { return IntegerViewModelAttribute.FormattedUnits; }
        }

        public long Minimum
        {
            get { return IntegerViewModelAttribute.Minimum; }
        }

        public long Maximum
        {
            get { return IntegerViewModelAttribute.Maximum; }
        }

        public long Interval
        {
            get { return IntegerViewModelAttribute.Interval; }
        }

        public IUnits Units
        {
            get { return IntegerViewModelAttribute.Units; }
        }

        public string FormattedValueWithUnits
        {
            get { return IntegerViewModelAttribute.FormattedValueWithUnits; }
        }

        public INumericValueFormatter ValueFormatter
        {
            get { return IntegerViewModelAttribute.ValueFormatter; }
        }

        #endregion

        private IIntegerViewModelAttribute IntegerViewModelAttribute
        {
            // Cast on each read from the base class's ViewModelAttribute, which the constructor
            // fills with the IntegerViewModelAttribute passed in; no separate reference is kept.
            get { return (IIntegerViewModelAttribute) ViewModelAttribute; }
        }

        /// <inheritdoc />
        protected override void CollectViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeNotificationList)
        {
            // Each Add takes a lambda that names the property rather than a string, so renaming
            // one of these properties keeps its entry in step.
            viewModelAttributeNotificationList.Add(
                this,
                () => CurrentValue);
            viewModelAttributeNotificationList.Add(
                this,
                () => Units);
            viewModelAttributeNotificationList.Add(
                this,
                () => FormattedUnits);
            viewModelAttributeNotificationList.Add(
                this,
                () => FormattedValueWithUnits);
            viewModelAttributeNotificationList.Add(
                this,
                () => Minimum);
            viewModelAttributeNotificationList.Add(
                this,
                () => Maximum);
        }
    }
}
