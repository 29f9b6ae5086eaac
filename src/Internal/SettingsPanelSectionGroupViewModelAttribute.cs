/*
 * Describes a titled section group in the settings panel. The title becomes the group name, and
 * the tier-two information passes to the base. The section also keeps a header-controls factory
 * and a flag for a top separator.
 */
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// <see cref="IGroupViewModelAttribute"/> that implements the <see cref="ISettingsPanelSectionGroupViewModelAttribute"/>
    /// interface.
    /// </summary>
    internal sealed class SettingsPanelSectionGroupViewModelAttribute : SettingsPanelGroupViewModelAttribute, ISettingsPanelSectionGroupViewModelAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsPanelSectionGroupViewModelAttribute(string title, VisualFactory customVisualFactory,
            ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation,
            VisualFactory headerControlsFactory, 
            bool hasTopSeparator) : base(title, customVisualFactory, settingsPanelGroupTierTwoInformation)
        {
            // HeaderControls calls this factory's Create on every read, so each access yields a
            // new element; it yields null when the factory is null.
            this.HeaderControlsFactory = headerControlsFactory;
            this.HasTopSeparator = hasTopSeparator;
        }

        /// <inheritdoc/>
        public System.Windows.FrameworkElement HeaderControls => this.HeaderControlsFactory?.Create().AsFrameworkElement;

        /// <inheritdoc/>
        public VisualFactory HeaderControlsFactory { get; }

        /// <inheritdoc/>
        public bool HasTopSeparator { get; }
    }
}
