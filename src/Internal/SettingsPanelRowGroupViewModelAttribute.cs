/*
 * Describes a row group in the settings panel: an unnamed group that, unlike the block group,
 * carries tier-two information. It also stores row layout information as given. All constructor
 * inputs are kept without checks.
 */
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// <see cref="IGroupViewModelAttribute"/> that implements the <see cref="ISettingsPanelRowGroupViewModelAttribute"/>
    /// interface.
    /// </summary>
    internal sealed class SettingsPanelRowGroupViewModelAttribute : SettingsPanelGroupViewModelAttribute, ISettingsPanelRowGroupViewModelAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsPanelRowGroupViewModelAttribute(VisualFactory customVisualFactory, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, 
            SettingsPanelRowLayoutInformation rowLayoutInformation)
            : base("", customVisualFactory, settingsPanelGroupTierTwoInformation)
        {
            // Fixed after construction; the private setter is not called anywhere else in this
            // class.
            this.RowLayoutInformation = rowLayoutInformation;
        }
        /// <inheritdoc/>
        public SettingsPanelRowLayoutInformation RowLayoutInformation { get; private set; }
    }
}
