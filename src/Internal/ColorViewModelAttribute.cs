/*
 * Binds a string model attribute to a color-picker view model. Reads prefer a pending value, then
 * the model value when it is available, and otherwise give an empty string; writes go through the
 * base UpdateAttribute. The custom color list, title and box text are fixed at construction, while
 * GradientEnabled stays writable.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <inheritdoc />
    internal sealed class ColorViewModelAttribute : ViewModelAttribute<string>, IColorViewModelAttribute
    {
        /// <inheritdoc />
        public ColorViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IStringAttribute stringAttribute,
            IGroupViewModelAttribute parent,
            string name,
            IEnumerable<string> customColors,
            string customColorsTitle,
            string colorBoxText,
            bool liveUpdate,
            bool participatesInMultiselect,
            ViewModelAttributeOptions viewModelAttributeOptions)
            : base(
                attributeUpdateStrategy,
                stringAttribute,
                parent,
                name,
                viewModelAttributeOptions)
        {
            //We are passing the liveUpdate and participatesInMulltiSelect parameters now just for backwards compatibility on the method call.
            CustomColors = customColors;
            CustomColorsTitle = customColorsTitle;
            // Gradient starts disabled; only the public setter turns it on, for example the
            // composite's interface setter.
            GradientEnabled = false;
            ColorBoxText = colorBoxText;
        }

        /// <inheritdoc />
        public override Type ValueType => typeof(string);

        /// <inheritdoc />
        public string CurrentValue
        {
            get
            {
                // While Pending is set, reads return PendingValue whatever the model attribute
                // holds.
                if (Pending)
                {
                    return PendingValue;
                }

                // An unavailable attribute reads as an empty string rather than its stored value.
                return Available ? StringAttribute.CurrentValue : string.Empty;
            }
            set
            {
                UpdateAttribute(StringAttribute, value);
            }
        }

        /// <inheritdoc />
        public IEnumerable<string> CustomColors { get; private set; }

        /// <inheritdoc />
        public string CustomColorsTitle { get; private set; }

        /// <inheritdoc />
        public bool GradientEnabled { get; set; }

        /// <inheritdoc />
        public string ColorBoxText { get; private set; }

        /// <inheritdoc />
        public override bool IsCellInlineEditable => false;

        /// <inheritdoc />
        public override object CurrentValueAsObject
        {
            get => CurrentValue;
            set => CurrentValue = (string)value;
        }

        /// <summary>
        /// Casts ModelAttribute back to the string attribute; any other attribute type throws
        /// InvalidCastException.
        /// </summary>
        private IStringAttribute StringAttribute => (IStringAttribute)ModelAttribute;

        /// <inheritdoc />
        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // Registers itself with a getter for its own CurrentValue.
            viewModelAttributeActionList.Add(this, () => CurrentValue);
        }
    }
}
