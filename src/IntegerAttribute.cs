using System.Globalization;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.DataManagement.Design;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides a 64-bit, signed integer <see cref="IAttribute"/> used along with <see cref="IntegerValueFormatter"/>.
    /// </summary>
    public class IntegerAttribute : NumericAttribute<long>, IIntegerAttribute,
        IIntegerViewModelAttributeFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerAttribute"/>
        /// class by copying properties from another <see cref="IntegerAttribute"/> instance.
        /// </summary>
        /// <param name="other">The other channel from which properties are copied.</param>
        public IntegerAttribute(IntegerAttribute other) : base(other)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerAttribute"/> class.
        /// </summary>
        /// <param name="accessBehavior">The access behavior of the attribute.</param>
        /// <param name="updateBehavior">The update behavior of the attribute.</param>
        /// <param name="helpSource">The associated help source.</param>
        /// <param name="minimum">The value of the <see cref="IAttribute{T}.Minimum"/> property.</param>
        /// <param name="maximum">The value of the <see cref="IAttribute{T}.Maximum"/> property.</param>
        /// <param name="value">The value of the <see cref="IAttribute{T}.CurrentValue"/> property.</param>
        /// <param name="interval">The value of the <see cref="IntegerAttribute"/>.Interval property.</param>
        /// <param name="valueFormatter">The value of the <see cref="IAttribute{T}.ValueFormatter"/> property.</param>
        public IntegerAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior,
            IHelpSource helpSource, long minimum, long maximum, long value, long interval, INumericValueFormatter valueFormatter)
            : base(accessBehavior, updateBehavior, helpSource, minimum, maximum, value,
                   interval, valueFormatter)
        {
        }

        /// <inheritdoc />
        public string FormattedValueWithUnits => ValueFormatter.FormatValueWithUnit(CurrentValue, new ValuePresenterArgs(null, CultureInfo.CurrentCulture));

        /// <inheritdoc />
        public string FormattedUnits => Units.FormattedUnits;

        /// <inheritdoc />
        public IIntegerViewModelAttribute CreateIntegerViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name)
        {
            // Overloads without options fall back to ViewModelAttributeOptions.None.
            return CreateIntegerViewModelAttribute(attributeUpdateStrategy, parent, name, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IIntegerViewModelAttribute CreateIntegerViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            return new IntegerViewModelAttribute(attributeUpdateStrategy, this, parent, name, viewModelAttributeOptions);
        }

        /// <inheritdoc />
        public IIntegerViewModelAttribute CreateIntegerViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            // With no parent and an empty name, the view model attribute stands alone.
            return CreateIntegerViewModelAttribute(attributeUpdateStrategy, null, string.Empty);
        }

        /// <inheritdoc />
        public IIntegerViewModelAttribute CreateReadOnlyIntegerViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name)
        {
            return CreateReadOnlyIntegerViewModelAttribute(attributeUpdateStrategy, parent, name, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IIntegerViewModelAttribute CreateReadOnlyIntegerViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // The read-only form wraps an ordinary integer view model attribute and does not
            // create a separate type over the attribute.
            return new ReadOnlyIntegerViewModelAttribute(
                new IntegerViewModelAttribute(attributeUpdateStrategy, this, parent, name, viewModelAttributeOptions));
        }

        /// <inheritdoc />
        public IIntegerViewModelAttribute CreateReadOnlyIntegerViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            return CreateReadOnlyIntegerViewModelAttribute(attributeUpdateStrategy, null, string.Empty);
        }

        /// <summary>
        /// Returns a view model attribute to represent the attribute based on type.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The update strategy for the view model attribute to read with and write to.</param>
        /// <param name="parent">The parent to be associated with the view model attribute.</param>
        /// <returns>The view model attribute that represents this attribute.</returns>
        public override IViewModelAttribute CreateViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent)
        {
            // Uses the attribute's Label as the name, unlike the overloads that take an explicit
            // name.
            return new IntegerViewModelAttribute(attributeUpdateStrategy, this, parent, Label, ViewModelAttributeOptions.None);
        }

        /// <summary>
        /// Returns a string representation of the <see cref="IAttribute.CurrentValue"/> that can later be passed to
        /// <see cref="IAttribute.UpdateFromString"/>. The base attribute returns the const configuration
        /// <see cref="BaseConfigurationLexicon.Disabled"/> when <see cref="IAttribute.AccessBehavior"/> is
        /// <see cref="AttributeAccessBehavior.Mockable"/>.
        /// </summary>
        /// <returns>The string representation of <see cref="IAttribute.CurrentValue"/></returns>
        public override string CollectConfiguration()
        {
            // Formats with the current culture, so the saved text depends on the machine culture.
            return ValueFormatter.Format(CurrentValue, new ValuePresenterArgs(null, CultureInfo.CurrentCulture));
        }

        /// <inheritdoc />
        public virtual IIntegerAttribute Duplicate()
        {
            return new IntegerAttribute(this);
        }

        /// <summary>
        /// Updates <see cref="Interval"/> based on <see cref="IAttribute{T}.CurrentValue"/> and <see cref="IAttribute{T}.Minimum"/>.
        /// </summary>
        public void UpdateIntervalBasedOnCurrentValue()
        {
            // At zero the exponent of the value cannot be taken, and at the minimum the interval
            // is left as it is.
            if (CurrentValue == 0 || CurrentValue == Minimum)
            {
                // Using log() is not usable in this case.
                return;
            }

            // The interval is 5% of the power of ten for the value's exponent; for example an
            // exponent of 3 gives 1000 × 0.05 = 50.
            var overUsableRange = System.Math.Pow(10, MetricUnitsUtility.GetExponent(CurrentValue)) * 0.05;
            // Rounding away from zero keeps a half step from rounding to zero; for an exponent of
            // 1, 0.5 becomes 1, and an exponent of 0 gives 0.05, which rounds to 0.
            Interval = (int)System.Math.Round(overUsableRange, System.MidpointRounding.AwayFromZero);
        }
    }
}
