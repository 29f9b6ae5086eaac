/*
 * Holds a bool value with two display texts and builds the view-model attributes that show it:
 * boolean views (a check box by default), enum views, and read-only wrappers around either. Each
 * family of Create overloads chains toward its fullest overload, filling in defaults such as a
 * null parent, an empty name, a None control type, None options and a freshly built strategy. Only
 * the fullest overloads construct anything, always passing this attribute as the source. Copies
 * are made through the copy constructor, which Duplicate uses, or through DeepCopyAttribute, which
 * also forces the other attribute's current value into this one.
 */
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An attribute holding a <see cref="bool"/>, with the texts that show its two values.
    /// </summary>
    public class BooleanAttribute : Attribute<bool>, IBooleanAttribute
    {
        /// <summary>
        /// Creates a copy of <paramref name="that"/>.
        /// </summary>
        public BooleanAttribute(BooleanAttribute that)
            : base(that)
        {
            // The two display texts are set here from that, after the base constructor has been
            // given that as well.
            TrueValueAsString = that.TrueValueAsString;
            FalseValueAsString = that.FalseValueAsString;
        }

        /// <summary>
        /// Creates the attribute.
        /// </summary>
        public BooleanAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, bool value, string trueValueAsString, string falseValueAsString)
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
            // Neither text is checked, so a null text makes CurrentValueAsString return null
            // whenever the value it stands for is current.
            TrueValueAsString = trueValueAsString;
            FalseValueAsString = falseValueAsString;
        }

        /// <summary>
        /// Gets the text of the current value.
        /// </summary>
        public string CurrentValueAsString => CurrentValue ? TrueValueAsString : FalseValueAsString;

        /// <summary>
        /// Gets the text of <c>true</c>.
        /// </summary>
        public string TrueValueAsString { get; private set; }

        /// <summary>
        /// Gets the text of <c>false</c>.
        /// </summary>
        public string FalseValueAsString { get; private set; }

        /// <summary>
        /// Creates a copy of the attribute.
        /// </summary>
        public virtual IBooleanAttribute Duplicate()
        {
            // A BooleanAttribute is built even when this is called on a derived type, unless that
            // type overrides Duplicate.
            return new BooleanAttribute(this);
        }

        /// <inheritdoc />
        public override IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent)
        {
            // The default view is a check box named by Label under the given parent. It goes
            // through the options-taking overload, so it gets None options and a new strategy.
            return CreateBooleanViewModelAttribute(attributeUpdateStrategy, parent, Label, BooleanControlType.CheckBox);
        }

        /// <inheritdoc />
        public IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            // For a standalone view with no parent, no name and no control type, such as one
            // embedded in another control.
            return CreateBooleanViewModelAttribute(attributeUpdateStrategy, null, string.Empty, BooleanControlType.None);
        }

        /// <inheritdoc />
        public IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, BooleanControlType controlType)
        {
            return CreateBooleanViewModelAttribute(attributeUpdateStrategy, parent, name, controlType, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, BooleanControlType controlType, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // CreateStrategy runs on every call, so each view model built without an explicit
            // strategy gets its own strategy instead of sharing one.
            return CreateBooleanViewModelAttribute(attributeUpdateStrategy, parent, name, controlType, CreateStrategy(), viewModelAttributeOptions);
        }

        /// <inheritdoc />
        public IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, BooleanControlType controlType, IBooleanViewModelAttributeStrategy strategy)
        {
            return CreateBooleanViewModelAttribute(attributeUpdateStrategy, parent, name, controlType, strategy, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, BooleanControlType controlType, IBooleanViewModelAttributeStrategy strategy, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // The end of the boolean chain: every CreateBooleanViewModelAttribute overload ends
            // here with its defaults filled in.
            return new BooleanViewModelAttribute(attributeUpdateStrategy, this, parent, name, controlType, strategy, viewModelAttributeOptions);
        }

        /// <inheritdoc />
        public IBooleanViewModelAttribute CreateReadOnlyBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            // Same defaults as the standalone boolean view: no parent and an empty name.
            return CreateReadOnlyBooleanViewModelAttribute(attributeUpdateStrategy, null, string.Empty);
        }

        /// <inheritdoc />
        public IBooleanViewModelAttribute CreateReadOnlyBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name)
        {
            return CreateReadOnlyBooleanViewModelAttribute(attributeUpdateStrategy, parent, name, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IBooleanViewModelAttribute CreateReadOnlyBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // Builds an ordinary boolean view model with no control type and a fresh strategy,
            // then wraps it read-only. No read-only overload takes a strategy, so callers cannot
            // supply one here.
            return new ReadOnlyBooleanViewModelAttribute(
                new BooleanViewModelAttribute(attributeUpdateStrategy, this, parent, name, BooleanControlType.None, CreateStrategy(), viewModelAttributeOptions));
        }

        /// <inheritdoc />
        public IEnumViewModelAttribute CreateEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            return CreateEnumViewModelAttribute(attributeUpdateStrategy, null, string.Empty, EnumControlType.None);
        }

        /// <inheritdoc />
        public IEnumViewModelAttribute CreateEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, EnumControlType controlType)
        {
            return CreateEnumViewModelAttribute(attributeUpdateStrategy, parent, name, controlType, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IEnumViewModelAttribute CreateEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, EnumControlType controlType, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // Unlike the overload that takes a strategy, this passes no strategy, leaving
            // EnumViewModelAttribute to handle the bool values with its own behavior.
            return new EnumViewModelAttribute<bool>(attributeUpdateStrategy, this, parent, name, controlType, viewModelAttributeOptions);
        }

        /// <inheritdoc />
        public IEnumViewModelAttribute CreateEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, EnumControlType controlType, IEnumViewModelAttributeStrategy strategy)
        {
            // The strategy variant chains to its own fullest overload with None options, separate
            // from the strategy-free chain.
            return CreateEnumViewModelAttribute(attributeUpdateStrategy, parent, name, controlType, strategy, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IEnumViewModelAttribute CreateEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, EnumControlType controlType, IEnumViewModelAttributeStrategy strategy, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            return new EnumViewModelAttribute<bool>(attributeUpdateStrategy, this, parent, name, controlType, strategy, viewModelAttributeOptions);
        }

        /// <inheritdoc />
        public IEnumViewModelAttribute CreateReadOnlyEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            // No parent and an empty name, as with the standalone boolean view.
            return CreateReadOnlyEnumViewModelAttribute(attributeUpdateStrategy, null, string.Empty);
        }

        /// <inheritdoc />
        public IEnumViewModelAttribute CreateReadOnlyEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name)
        {
            return CreateReadOnlyEnumViewModelAttribute(attributeUpdateStrategy, parent, name, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IEnumViewModelAttribute CreateReadOnlyEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // Wraps a strategy-free enum view with no control type in the read-only enum type,
            // mirroring the read-only boolean path.
            return new ReadOnlyEnumViewModelAttribute<bool>(
                new EnumViewModelAttribute<bool>(attributeUpdateStrategy, this, parent, name, EnumControlType.None, viewModelAttributeOptions));
        }

        /// <inheritdoc />
        protected override void VerifyValue(bool value)
        {
            // Both values are valid.
        }

        /// <inheritdoc />
        protected override void ReformatFromValue(bool value)
        {
            // Booleans are not reformatted.
        }

        /// <inheritdoc />
        protected override void DeepCopyAttribute(Attribute<bool> other)
        {
            // The cast throws InvalidCastException if other is some other Attribute<bool>, so both
            // sides of a deep copy must be BooleanAttribute or derived from it.
            var that = (BooleanAttribute)other;
            TrueValueAsString = that.TrueValueAsString;
            FalseValueAsString = that.FalseValueAsString;
            // The value is set through ForceCurrentValue after the texts are copied, so by the
            // time the new value is in place, CurrentValueAsString reads it through the copied
            // texts.
            ForceCurrentValue(that.CurrentValueInternal);
        }

        private IBooleanViewModelAttributeStrategy CreateStrategy()
        {
            // Binds the strategy to this attribute and to its CreateUpdateAction method, which the
            // strategy holds as a delegate to use when an update is needed.
            return new BooleanViewModelAttributeStrategy(this, CreateUpdateAction);
        }
    }
}
