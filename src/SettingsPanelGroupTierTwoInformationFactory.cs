using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A factory for creating settings panel second tier information instances
    /// </summary>
    public static class SettingsPanelGroupTierTwoInformationFactory
    {
        /// <summary>
        /// A typed null so the three-argument overload is selected without a cast.
        /// </summary>
        private const IHelpSource NoHelpSource = null;

        /// <summary>
        /// The method to create an instance of a settings panel second tier information
        /// </summary>
        /// <param name="tierTwoIdentifier">
        /// The property group name to relate to a second tier header name the item belongs to.
        /// (Case sensitive - must exact match value provided in property group name to be formed within a group.
        /// Avoid adding whitespaces directly after strings a given name such as "Channels" should not be "Channels   ".</param>
        /// <param name="tierTwoItemIdentifier">
        /// The identifier which will be bound to the settings panel item control.  Must be unique to this item.</param>
        /// <param name="helpSource">(Optional) The index into the help file to navigate to if the user clicks on the help icon for this specific settings panel item.</param>
        /// <returns>An instance of a settings panel second tier information object</returns>
        public static ISettingsPanelGroupTierTwoInformation CreateSettingsPanelTierTwoInformation(
            string tierTwoIdentifier,
            string tierTwoItemIdentifier,
            IHelpSource helpSource)
        {
            // No validation happens here. Identifiers are stored as given, so case and trailing
            // whitespace still matter for group matching.
            return new SettingsPanelGroupTierTwoInformation(tierTwoIdentifier, tierTwoItemIdentifier, helpSource);
        }

        /// <summary>
        /// The method to create an instance of a settings panel second tier information with no help specified.
        /// </summary>
        /// <param name="tierTwoIdentifier">
        /// The property group name to relate to a second tier header name the item belongs to.
        /// (Case sensitive - must exact match value provided in property group name to be formed within a group.
        /// Avoid adding whitespaces directly after strings a given name such as "Channels" should not be "Channels   ".</param>
        /// <param name="tierTwoItemIdentifier">
        /// The identifier which will be bound to the settings panel item control.  Must be unique to this item.</param>
        /// <returns>An instance of a settings panel second tier information object without help specified.</returns>
        public static ISettingsPanelGroupTierTwoInformation CreateSettingsPanelTierTwoInformation(
            string tierTwoIdentifier,
            string tierTwoItemIdentifier)
        {
            // Delegates to the full overload so both forms build the same type, with no help
            // source.
            return CreateSettingsPanelTierTwoInformation(tierTwoIdentifier, tierTwoItemIdentifier, NoHelpSource);
        }
    }
}
