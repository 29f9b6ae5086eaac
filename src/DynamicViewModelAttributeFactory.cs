using System;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Factory for creating dynamic view model attributes.
    /// </summary>
    public static class DynamicViewModelAttributeFactory
    {
        /// <summary>
        /// Creates a dynamic double view model attribute.
        /// </summary>
        /// <param name="instrument">The instrument interface associated with the dynamic attribute.</param>
        /// <param name="dynamicDoubleAttribute">The function that returns the dynamic double attribute.</param>
        /// <param name="parent">The parent group view model attribute.</param>
        /// <param name="name">The name.</param>
        /// <param name="liveUpdate">Whether the attribute should support live updates from the front panel.</param>
        /// <param name="participatesInMultiSelect">Whether the attribute participates in multiselect.</param>
        /// <param name="interactionMode">The numeric interaction mode.</param>
        /// <returns>A dynamic double view model attribute.</returns>
        public static IDoubleViewModelAttribute CreateDynamicDoubleViewModelAttribute(IInstrument instrument, Func<IDoubleAttribute> dynamicDoubleAttribute, IGroupViewModelAttribute parent, string name, bool liveUpdate = false, bool participatesInMultiSelect = true, NumericTextBoxInteractionModes interactionMode = NumericTextBoxInteractionModes.IncrementIndicator)
        {
            // The factory's parameter order differs from the constructor's: interactionMode moves
            // ahead of liveUpdate and participatesInMultiSelect.
            return new DynamicDoubleViewModelAttribute(instrument, dynamicDoubleAttribute, parent, name, interactionMode, liveUpdate, participatesInMultiSelect);
        }
    }
}
