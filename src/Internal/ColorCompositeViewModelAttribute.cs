/*
 * Presents several color view-model attributes as one. Each read property reports the shared value
 * when all children agree and a neutral value otherwise, and each write is pushed to every child.
 * The child list is cast and copied from ViewModelAttributes on first use and then cached, so
 * later changes to that base sequence are not reflected. Every getter calls First, so an empty set
 * throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class ColorCompositeViewModelAttribute : CompositeViewModelAttribute, IColorViewModelAttribute
    {
        private IEnumerable<IColorViewModelAttribute> _colorViewModelAttributes;
        /// <summary>
        /// The cast throws InvalidCastException if a base child is not an IColorViewModelAttribute.
        /// </summary>
        private IEnumerable<IColorViewModelAttribute> ColorViewModelAttributes => _colorViewModelAttributes ?? (_colorViewModelAttributes = ViewModelAttributes.Cast<IColorViewModelAttribute>().ToList());

        /// <inheritdoc />
        public ColorCompositeViewModelAttribute(IEnumerable<IColorViewModelAttribute> viewModelAttributes, IInstrument instrument, bool showAttributeCount)
            : base(instrument, viewModelAttributes, showAttributeCount)
        {
        }

        /// <inheritdoc />
        public string CurrentValue
        {
            // Mixed colors read as "Transparent": children Red and Red give Red, but Red and Blue
            // give Transparent.
            get => ColorViewModelAttributes.All(
                attribute => attribute.CurrentValue == ColorViewModelAttributes.First().CurrentValue)
                ? ColorViewModelAttributes.First().CurrentValue
                : "Transparent";
            set
            {
                // All children are written under one InstrumentUpdateLock on the instrument.
                using (new InstrumentUpdateLock(Instrument))
                {
                    foreach (IColorViewModelAttribute attribute in ColorViewModelAttributes)
                    {
                        attribute.CurrentValue = value;
                    }
                }
            }
        }

        /// <inheritdoc />
        public IEnumerable<string> CustomColors
        {
            get
            {
                // The check is one-sided, so a child whose colors all appear in the first child's
                // list passes. For example, first {Red, Blue} and other {Red} returns {Red, Blue},
                // while other {Green} returns an empty list.
                var firstCustomColors = ColorViewModelAttributes.First().CustomColors;
                foreach (var viewModelAttribute in ColorViewModelAttributes)
                {
                    if (viewModelAttribute.CustomColors.Except(firstCustomColors).Any())
                    {
                        return Enumerable.Empty<string>();
                    }
                }
                return firstCustomColors;
            }
        }

        /// <inheritdoc />
        public bool GradientEnabled => ColorViewModelAttributes.All(
            attribute => attribute.GradientEnabled == ColorViewModelAttributes.First().GradientEnabled) && ColorViewModelAttributes.First().GradientEnabled;

        /// <inheritdoc />
        bool IColorViewModelAttribute.GradientEnabled
        {
            get => GradientEnabled;
            // This setter is reachable only through the interface and sets every child. The getter
            // is true only when every child is enabled, so true and false give false.
            set => ColorViewModelAttributes.ToList().ForEach(attribute => attribute.GradientEnabled = value);
        }

        /// <inheritdoc />
        public string CustomColorsTitle => ColorViewModelAttributes.All(
            attribute => attribute.CustomColorsTitle == ColorViewModelAttributes.First().CustomColorsTitle)
            ? ColorViewModelAttributes.First().CustomColorsTitle
            : string.Empty;

        /// <inheritdoc />
        public string ColorBoxText => ColorViewModelAttributes.All(
            attribute => attribute.ColorBoxText == ColorViewModelAttributes.First().ColorBoxText)
            ? ColorViewModelAttributes.First().ColorBoxText
            : string.Empty;

        /// <summary>
        /// Object access maps to the string CurrentValue; a value that is not a string fails the
        /// cast.
        /// </summary>
        public override object CurrentValueAsObject
        {
            get => CurrentValue;
            set => CurrentValue = (string)value;
        }

        /// <inheritdoc />
        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            foreach (var attribute in ColorViewModelAttributes)
            {
                // Each child is registered with a getter for the composite's combined value rather
                // than its own.
                viewModelAttributeActionList.Add(attribute, () => CurrentValue);
            }
        }
    }
}
