using NationalInstruments.InstrumentFramework.Internal;
using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Holds attribute factory methods for <see cref="IGroupViewModelAttribute"/> common across instrument panels.
    /// </summary>
    [Obsolete("Attribute factory has been superseded by ViewModelAttributeBuilder.")]
    public static class InstrumentPanelsGroupViewModelAttributeFactory
    {
        /// <summary>
        /// Creates the Tier Two Group.
        /// </summary>
        /// <param name="labelText">The label text to be shown in the group.</param>
        /// <returns>Returns the Tier Two Group.</returns>
        public static IGroupViewModelAttribute CreateTierTwoGroup(string labelText)
        {
            // Only the label is set; every other option is left empty or off.
            return new SettingsPanelSectionGroupViewModelAttribute(
                labelText,
                customVisualFactory: null,
                settingsPanelGroupTierTwoInformation: null,
                headerControlsFactory: null,
                hasTopSeparator: false);
        }
    }
}
