/*
 * Presents a ColorViewModelAttribute as read-only. Getters forward to the wrapped attribute held
 * by the base class, and both setters throw NotSupportedException.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A read-only attribute view for instruments holding color values.
    /// </summary>
    internal sealed class ReadOnlyColorViewModelAttribute : ReadOnlyViewModelAttribute<string>, IColorViewModelAttribute
    {
        public ReadOnlyColorViewModelAttribute(ColorViewModelAttribute colorViewModelAttribute) :
            base(colorViewModelAttribute)
        {
        }

        #region IColorViewModelAttribute
        /// <inheritdoc />
        public string CurrentValue
        {
            get { return ColorViewModelAttribute.CurrentValue; }
            // Writes are refused; the colour can only be changed on the wrapped attribute.
            set { throw new NotSupportedException(); }
        }

        /// <inheritdoc />
        public IEnumerable<string> CustomColors => ColorViewModelAttribute.CustomColors;

        /// <inheritdoc />
        public string CustomColorsTitle => ColorViewModelAttribute.CustomColorsTitle;

        /// <inheritdoc />
        public bool GradientEnabled
        {
            get { return ColorViewModelAttribute.GradientEnabled; }
            // Toggling the gradient is refused here for the same reason.
            set { throw new NotSupportedException(); }
        }

        /// <inheritdoc />
        public string ColorBoxText => ColorViewModelAttribute.ColorBoxText;

        #endregion

        #region Internal

        /// <summary>
        /// The cast holds because the constructor always passes a ColorViewModelAttribute to the
        /// base.
        /// </summary>
        private IColorViewModelAttribute ColorViewModelAttribute => (IColorViewModelAttribute)ViewModelAttribute;

        #endregion


        #region IViewModelAttributeActionListProvider
        protected override void CollectViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeNotificationList)
        {
            // Only CurrentValue is registered. CustomColors, CustomColorsTitle, GradientEnabled
            // and ColorBoxText raise no notification through this list.
            viewModelAttributeNotificationList.Add(this, () => CurrentValue);
        }
        #endregion
    }
}
