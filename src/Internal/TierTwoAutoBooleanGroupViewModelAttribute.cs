/*
 * Groups a primary view model attribute with an Auto toggle button built from a boolean attribute.
 * The constructor builds the toggle with this group as its parent, then sets the two as the
 * group's children: the primary first, the toggle second.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal class TierTwoAutoBooleanGroupViewModelAttribute : TierTwoGroupViewModelAttribute, ITierTwoAutoBooleanGroupViewModelAttribute
    {
        public TierTwoAutoBooleanGroupViewModelAttribute(
            IViewModelAttribute primaryViewModelAttribute,
            IBooleanAttribute autoBooleanAttribute,
            IAttributeUpdateStrategy attributeUpdateStrategy) :
            base(string.Empty, null, System.Windows.GridLength.Auto)
        {
            // The toggle gets this group as its parent and uses the given update strategy for
            // value changes.
            var autoBooleanViewModelAttribute = autoBooleanAttribute.CreateBooleanViewModelAttribute(
                attributeUpdateStrategy,
                this,
                Resources.Strings.AutoToggleButtonLabel,
                BooleanControlType.ToggleButton);
            var children = new List<IViewModelAttribute>
            {
                primaryViewModelAttribute,
                autoBooleanViewModelAttribute
            };
            Children = children;

            PrimaryViewModelAttribute = primaryViewModelAttribute;
            AutoBooleanViewModelAttribute = autoBooleanViewModelAttribute;
        }

        public IBooleanViewModelAttribute AutoBooleanViewModelAttribute { get; }

        public IViewModelAttribute PrimaryViewModelAttribute { get; }

        /// <summary>
        /// The body is empty, so candidate children are not checked here.
        /// </summary>
        protected override void ValidateChildren(IEnumerable<IViewModelAttribute> candidateChildren)
        {
        }
    }
}
