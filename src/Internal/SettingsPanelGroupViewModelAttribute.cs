/*
 * Common base for the settings-panel group kinds. It passes the name and custom visual factory to
 * InstrumentPanelsGroupViewModelAttribute and keeps the tier-two information. The shorter
 * constructor chains to the longer one with null, so groups built through it report no tier-two
 * information.
 */
using NationalInstruments.InstrumentFramework.Shell;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// An abstract <see cref="IGroupViewModelAttribute"/> implementation of <see cref="ISettingsPanelGroupViewModelAttribute"/>.
    /// </summary>
    internal abstract class SettingsPanelGroupViewModelAttribute : InstrumentPanelsGroupViewModelAttribute, ISettingsPanelGroupViewModelAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsPanelGroupViewModelAttribute(string name, VisualFactory customVisualFactory, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation)
            : base(name, customVisualFactory)
        {
            // Null when the object is built through the two-argument constructor.
            this.SettingsPanelGroupTierTwoInformation = settingsPanelGroupTierTwoInformation;
        }

        /// <inheritdoc/>
        public SettingsPanelGroupViewModelAttribute(string name, VisualFactory customVisualFactory)
            : this(name, customVisualFactory, null) { }

        /// <inheritdoc/>
        public ISettingsPanelGroupTierTwoInformation SettingsPanelGroupTierTwoInformation { get; private set; }
    }
}
