/*
 * Immutable holder for a settings-panel group's tier-two identifier, tier-two item identifier and
 * help source. All three are taken from the constructor as given, without checks, and the private
 * setters are not called after construction.
 */
namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Implements <see cref="ISettingsPanelGroupTierTwoInformation"/>.
    /// </summary>
    internal sealed class SettingsPanelGroupTierTwoInformation : ISettingsPanelGroupTierTwoInformation
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsPanelGroupTierTwoInformation(string tierTwoIdentifier, string tierTwoItemIdentifier, IHelpSource helpSource)
        {
            this.TierTwoIdentifier = tierTwoIdentifier;
            this.TierTwoItemIdentifier = tierTwoItemIdentifier;
            this.HelpSource = helpSource;
        }

        /// <inheritdoc/>
        public string TierTwoIdentifier { get; private set; }

        /// <inheritdoc/>
        public string TierTwoItemIdentifier { get; private set; }

        /// <inheritdoc/>
        public IHelpSource HelpSource { get; private set; }
    }
}
