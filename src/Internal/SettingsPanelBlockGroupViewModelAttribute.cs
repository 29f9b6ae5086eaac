/*
 * Describes a block group in the settings panel: an unnamed group built with a custom visual
 * factory, holding a banner color string and a separator flag, both fixed at construction. It uses
 * the base constructor that supplies no tier-two information.
 */
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// <see cref="IGroupViewModelAttribute"/> that implements the <see cref="ISettingsPanelBlockGroupViewModelAttribute"/>
    /// interface.
    /// </summary>
    internal sealed class SettingsPanelBlockGroupViewModelAttribute : SettingsPanelGroupViewModelAttribute, ISettingsPanelBlockGroupViewModelAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SettingsPanelBlockGroupViewModelAttribute(VisualFactory customVisualFactory, bool showSeparator, string bannerColor) : base("",customVisualFactory)
        {
            this.BannerColor = bannerColor;
            this.ShowSeparator = showSeparator;
        }

        /// <inheritdoc/>
        public string BannerColor { get; private set; }

        /// <inheritdoc/>
        public bool ShowSeparator { get; private set; }
    }
}
