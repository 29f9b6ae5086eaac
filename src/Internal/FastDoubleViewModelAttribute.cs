/*
 * A DoubleViewModelAttribute whose change notifications cover only CurrentValue and
 * FormattedValue. The other properties, such as range and units, are not part of its action list.
 */
using NationalInstruments.Controls;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class FastDoubleViewModelAttribute : DoubleViewModelAttribute
    {
        public FastDoubleViewModelAttribute( IAttributeUpdateStrategy attributeUpdateStrategy,
                                             IDoubleAttribute doubleAttribute,
                                             IGroupViewModelAttribute parent,
                                             string name,
                                             NumericTextBoxInteractionModes interactionModes,
                                             ViewModelAttributeOptions viewModelAttributeOptions)
            : base(attributeUpdateStrategy, doubleAttribute, parent, name, interactionModes, viewModelAttributeOptions)
        {
        }

        /// <summary>
        /// Limiting the list to the two value properties keeps per-update notification work small.
        /// </summary>
        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            viewModelAttributeActionList.AddMany(this,
                nameof(CurrentValue),
                nameof(FormattedValue));
        }
    }
}
