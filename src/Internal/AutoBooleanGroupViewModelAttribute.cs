/*
 * Pairs a primary view-model attribute with an automatic toggle button that is built from a
 * boolean attribute. The two are exposed as the group's children, primary first. The constructor
 * builds the toggle through the boolean attribute's CreateBooleanViewModelAttribute. It passes
 * this group, the shared auto-button label and the ToggleButton control type, and adds a display
 * strategy only when one is supplied.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Shell;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class AutoBooleanGroupViewModelAttribute : InstrumentPanelsGroupViewModelAttribute, IAutoBooleanGroupViewModelAttribute
    {
        /// <summary>
        /// The cast gives the null a type, so this call reaches the four-argument constructor with
        /// no strategy.
        /// </summary>
        public AutoBooleanGroupViewModelAttribute(
            IViewModelAttribute primaryViewModelAttribute,
            IBooleanAttribute autoBooleanAttribute,
            IAttributeUpdateStrategy attributeUpdateStrategy)
            : this(
                primaryViewModelAttribute,
                autoBooleanAttribute,
                attributeUpdateStrategy,
                (IBooleanViewModelAttributeStrategy?)null)
        {
        }

        public AutoBooleanGroupViewModelAttribute(
                IViewModelAttribute primaryViewModelAttribute,
                IBooleanAttribute autoBooleanAttribute,
                IAttributeUpdateStrategy attributeUpdateStrategy,
                IBooleanViewModelAttributeStrategy? booleanViewModelStrategy)
            : base("", null)
        {
            PrimaryViewModelAttribute = primaryViewModelAttribute;
            // A null strategy selects the overload that takes no strategy argument; otherwise the
            // supplied strategy is passed through.
            AutoBooleanViewModelAttribute = booleanViewModelStrategy == null ?
                autoBooleanAttribute.CreateBooleanViewModelAttribute(
                    attributeUpdateStrategy,
                    this,
                    Resources.Strings.AutoToggleButtonLabel,
                    BooleanControlType.ToggleButton) :
                autoBooleanAttribute.CreateBooleanViewModelAttribute(
                    attributeUpdateStrategy,
                    this,
                    Resources.Strings.AutoToggleButtonLabel,
                    BooleanControlType.ToggleButton,
                    booleanViewModelStrategy);
            // The children are the two attributes created above, in a fixed order: primary, then
            // auto toggle.
            Children =
                new List<IViewModelAttribute> { PrimaryViewModelAttribute, AutoBooleanViewModelAttribute };
        }

        public IBooleanViewModelAttribute AutoBooleanViewModelAttribute
        {
            get;
        }

        public IViewModelAttribute PrimaryViewModelAttribute
        {
            get;
        }

        /// <summary>
        /// Left empty, so no check runs on candidate children for this group.
        /// </summary>
        protected override void ValidateChildren(IEnumerable<IViewModelAttribute> candidateChildren)
        {
        }
    }
}
