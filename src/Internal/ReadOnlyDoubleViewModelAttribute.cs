/*
 * Presents a DoubleViewModelAttribute as a read-only grid entry. Value, unit, range and formatting
 * properties are read from the wrapped attribute on each access. The base
 * ReadOnlyViewModelAttribute supplies the shared read-only members. Writing CurrentValue or
 * calling Increment throws, and InteractionModes reports the enum's default.
 * CollectViewModelAttributeActionList names the properties that refresh when the wrapped attribute
 * changes.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.Controls;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Wraps <see cref="DoubleViewModelAttribute"/> to provide the <see cref="IReadOnlyViewModelAttribute"/> properties.
    /// </summary>
    internal class ReadOnlyDoubleViewModelAttribute : ReadOnlyViewModelAttribute<double>, IDoubleViewModelAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReadOnlyDoubleViewModelAttribute(DoubleViewModelAttribute doubleAttribute) 
            : base(doubleAttribute)
        {
            // Kept as its own reference typed as IDoubleViewModelAttribute, unlike the other
            // wrappers, which cast the base ViewModelAttribute on each read; both refer to the
            // same object.
            this.DoubleViewModelAttribute = doubleAttribute;
        }

        #region IDoubleViewModelAttribute Properties

        public double? CurrentValue
        {
            get { return DoubleViewModelAttribute.CurrentValue; }
            // Assigning throws NotImplementedException, so the value can only be read through this
            // wrapper.
            set { throw new NotImplementedException(); }
        }

        public string RawUnit
        {
            get { return DoubleViewModelAttribute.RawUnit; }
        }

        public string FormattedValue
        {
            get { return DoubleViewModelAttribute.FormattedValue; }
        }

        public string FormattedUnits
        {
            get { return DoubleViewModelAttribute.FormattedUnits; }
        }

        public string FormattedValueWithUnits
        {
            get { return DoubleViewModelAttribute.FormattedValueWithUnits; }
        }

        public INumericValueFormatter ValueFormatter
        {
            get { return DoubleViewModelAttribute.ValueFormatter; }
        }

        public double Minimum
        {
            get { return DoubleViewModelAttribute.Minimum; }
        }

        public double Maximum
        {
            get { return DoubleViewModelAttribute.Maximum; }
        }

        public double Interval
        {
            get { return DoubleViewModelAttribute.Interval; }
        }

        public NumericTextBoxInteractionModes InteractionModes
        {
            // Returns the enum's default value whatever the wrapped attribute holds, so the
            // wrapper does not take on the wrapped control's interaction modes.
            get { return default(NumericTextBoxInteractionModes); }
        }

        public IEnumerable<MetricPrefix> SupportedEntryPrefixes
        {
            // Goes through ValueFormatter's Units, so the prefixes follow whichever formatter the
            // wrapped attribute exposes at the time of the read.
            get { return this.ValueFormatter.Units.SupportedEntryPrefixes; }
        }

        public bool HasUnits
        {
            get { return DoubleViewModelAttribute.HasUnits; }
        }

        #endregion

        /// <summary>
        /// Set once in the constructor and never replaced.
        /// </summary>
        private IDoubleViewModelAttribute DoubleViewModelAttribute { get; }

        /// <inheritdoc />
        public double? Increment(int multiple)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        protected override void CollectViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // Important changes to these Properties or PropertyNames will require
            // an explicit implementation of CollectViewModelAttributeNotificationLists
            // to avoid NotSupportedExceptions on Fuse.
            viewModelAttributeActionList.AddMany(
                this,
                "CurrentValue",
                "FormattedUnits",
                "FormattedValue",
                "FormattedValueWithUnits",
                "Minimum",
                "Maximum");
        }
    }
}
