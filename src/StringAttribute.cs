/*
 * Implements a string-valued attribute on top of Attribute<string> that rejects null values, and
 * acts as a factory for string and color view models bound to it. Both constructors pass their
 * arguments to the base, then call Initialize, whose only step is the null check in VerifyValue.
 * Each factory family has shorter overloads that fill in defaults, such as
 * ViewModelAttributeOptions.None, and delegate to a full overload, which builds the view model
 * around this instance. The read-only variants build the editable view model first and wrap it in
 * a read-only type. The attribute is copied either through Duplicate, which uses the copy
 * constructor, or through DeepCopyAttribute, which forces another attribute's internal value into
 * this one.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An attribute of <see cref="string"/>.
    /// </summary>
    public class StringAttribute : Attribute<string>,
        IStringAttribute,
        IViewModelAttributeFactory,
        IStringViewModelAttributeFactory,
        IColorViewModelAttributeFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringAttribute"/> class.
        /// </summary>
        /// <param name="that">The attribute to copy from.</param>
        public StringAttribute(StringAttribute that)
            : base(that)
        {
            // Checks the source attribute's internal value after the base copy, so a null value
            // there throws ArgumentNullException from this constructor.
            Initialize(that.CurrentValueInternal);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringAttribute"/> class.
        /// </summary>
        /// <param name="accessBehavior">The access (read/write) behavior.</param>
        /// <param name="updateBehavior">The update (remote/local) behavior.</param>
        /// <param name="helpSource">Provides help content about this attribute.</param>
        /// <param name="value">The initial value.</param>
        public StringAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, string value)
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
            // The base receives the value before this check runs, so a null initial value fails
            // with ArgumentNullException after base construction.
            Initialize(value);
        }

        /// <inheritdoc />
        protected override JToken CurrentValueAsJson
        {
            get
            {
                // Serializes the current value as a JSON string token: the value abc becomes the
                // JSON string "abc".
                return JToken.FromObject(CurrentValue);
            }

            set
            {
                // Converts the token back to a string and assigns it through the CurrentValue
                // setter, whereas DeepCopyAttribute uses ForceCurrentValue.
                CurrentValue = value.ToObject<string>();
            }
        }

        /// <inheritdoc />
        public IStringViewModelAttribute CreateStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, ViewModelAttributeUtility.CanApplyStringDelegate canApplyDelegate = null, StringControlType controlType = StringControlType.TextBox)
        {
            // Supplies ViewModelAttributeOptions.None and otherwise passes every argument
            // unchanged to the full overload.
            return CreateStringViewModelAttribute(attributeUpdateStrategy, parent, name, canApplyDelegate, controlType, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IStringViewModelAttribute CreateStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, ViewModelAttributeUtility.CanApplyStringDelegate canApplyDelegate, StringControlType controlType, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // The view model is built around this attribute instance, so it works on this
            // attribute rather than on a copy.
            return new StringViewModelAttribute(attributeUpdateStrategy, this, parent, name, canApplyDelegate, controlType, viewModelAttributeOptions);
        }

        /// <inheritdoc />
        public IStringViewModelAttribute CreateStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, ViewModelAttributeUtility.CanApplyStringDelegate canApplyDelegate = null)
        {
            // Uses no parent and an empty name. It passes StringControlType.None, not the TextBox
            // default of the named overload, so callers of this form get no control type.
            return CreateStringViewModelAttribute(attributeUpdateStrategy, null, string.Empty, canApplyDelegate, StringControlType.None);
        }

        /// <inheritdoc />
        public IStringViewModelAttribute CreateReadOnlyStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, StringControlType controlType = StringControlType.TextBox)
        {
            return CreateReadOnlyStringViewModelAttribute(attributeUpdateStrategy, parent, name, controlType, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IStringViewModelAttribute CreateReadOnlyStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, StringControlType controlType, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // The inner editable view model is given a null can-apply delegate. Callers only
            // receive the ReadOnlyStringViewModelAttribute wrapped around it.
            return new ReadOnlyStringViewModelAttribute(new StringViewModelAttribute(attributeUpdateStrategy, this, parent, name, null, controlType, viewModelAttributeOptions));
        }

        /// <inheritdoc />
        public IStringViewModelAttribute CreateReadOnlyStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            // The read-only counterpart of the short editable overload: no parent, an empty name
            // and StringControlType.None.
            return CreateReadOnlyStringViewModelAttribute(attributeUpdateStrategy, null, string.Empty, StringControlType.None);
        }

        /// <inheritdoc />
        public IColorViewModelAttribute CreateColorViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, IEnumerable<string> customColors, string customColorsTitle, string colorBoxText, bool liveUpdate = false, bool participatesInMultiSelect = true)
        {
            // With the optional arguments left out, liveUpdate is false and
            // participatesInMultiSelect is true. Options are None.
            return CreateColorViewModelAttribute(attributeUpdateStrategy, parent, name, customColors, customColorsTitle, colorBoxText, liveUpdate, participatesInMultiSelect, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IColorViewModelAttribute CreateColorViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, IEnumerable<string> customColors, string customColorsTitle, string colorBoxText, bool liveUpdate, bool participatesInMultiSelect, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            return new ColorViewModelAttribute(attributeUpdateStrategy, this, parent, name, customColors, customColorsTitle, colorBoxText, liveUpdate, participatesInMultiSelect, viewModelAttributeOptions);
        }

        /// <inheritdoc />
        public IColorViewModelAttribute CreateReadOnlyColorViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, string colorBoxText, bool liveUpdate = false, bool participatesInMultiSelect = true)
        {
            return CreateReadOnlyColorViewModelAttribute(attributeUpdateStrategy, parent, name, colorBoxText, liveUpdate, participatesInMultiSelect, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc />
        public IColorViewModelAttribute CreateReadOnlyColorViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, string colorBoxText, bool liveUpdate, bool participatesInMultiSelect, ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // The read-only color view model gets null custom colors and a null custom colors
            // title. Only colorBoxText, liveUpdate, participatesInMultiSelect and the options are
            // passed on from the caller.
            return new ReadOnlyColorViewModelAttribute(new ColorViewModelAttribute(attributeUpdateStrategy, this, parent, name, null, null, colorBoxText, liveUpdate, participatesInMultiSelect, viewModelAttributeOptions));
        }

        /// <inheritdoc />
        public override IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent)
        {
            // The generic factory names the view model after the attribute's Label and uses a
            // TextBox control, no can-apply delegate and no options. The parent is passed through
            // unchanged.
            return new StringViewModelAttribute(attributeUpdateStrategy, this, parent, Label, null, StringControlType.TextBox, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc/>
        public override string CollectConfiguration()
        {
            // The collected configuration is the raw current value, with no quoting or escaping
            // added.
            return CurrentValue;
        }

        /// <inheritdoc/>
        public virtual IStringAttribute Duplicate()
        {
            // This implementation always returns a plain StringAttribute built by the copy
            // constructor. Because the method is virtual, a derived class can return its own type
            // instead.
            return new StringAttribute(this);
        }

        /// <inheritdoc />
        protected override void DeepCopyAttribute(Attribute<string> other)
        {
            // Throws InvalidCastException if other is an Attribute<string> that is not a
            // StringAttribute.
            var that = (StringAttribute)other;
            // Copies the other attribute's internal value by way of ForceCurrentValue, not through
            // the CurrentValue setter.
            ForceCurrentValue(that.CurrentValueInternal);
        }

        /// <inheritdoc />
        protected override void VerifyValue(string value)
        {
            // Only null is rejected here, so an empty string is accepted.
            if (value == null)
            {
                // The exception is built from the NullNotSupported resource string.
                throw new ArgumentNullException(Strings.NullNotSupported);
            }
        }

        /// <inheritdoc />
        protected override void ReformatFromValue(string value)
        {
            // strings are not reformatted
        }

        /// <summary>
        /// Shared by both constructors. Its only work is the null check, which it runs on the
        /// initial value.
        /// </summary>
        private void Initialize(string value)
        {
            VerifyValue(value);
        }
    }
}
