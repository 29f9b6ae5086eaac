/*
 * Builds the settings-panel view-model attributes: sections, blocks, rows, custom items and
 * subheader rows. Each public overload fills the pieces it does not take with null, or with the
 * transparent default banner colour, and passes them to a few private factory helpers. Those
 * helpers turn FrameworkElement arguments into VisualFactory objects through the base builder's
 * CreateVisualFactory and then construct a section, block or row group attribute with its context
 * menu service attached. AddSection, AddBlock and AddRow give the group to PushGroup and return
 * its disposable handle to the caller. AddCustom* and the subheader methods give a finished item
 * to AddItem and return nothing. Subheader visuals are built inside CustomVisualFactory delegates,
 * and their style keys are chosen by whether the heading is the first in its section and whether
 * it is plain, badged or an error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Controls.Menu;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Builds ViewModels for Attributes based on request from Attribute authors. This allows them to append
    /// their own attributes from their constructors. They can also append groups.
    /// </summary>
    public sealed class SettingsPanelViewModelAttributeBuilder : ViewModelAttributeBuilder, ISettingsPanelViewModelAttributeBuilder
    {
        /// <summary>
        /// Resource key for the horizontal StackPanel that holds a badge and its heading. It is
        /// chosen when isFirstSubheaderInSection is true and looked up in
        /// InstrumentPanelsResources.Instance when the visual is built.
        /// </summary>
        private const string SubheaderBadgePanelStyle = "SettingsPanelSubheaderBadgePanelStyle";
        /// <summary>
        /// Badge-panel resource key used when the subheader is not the first in its section. Both
        /// badged overloads pick between this key and SubheaderBadgePanelStyle.
        /// </summary>
        private const string SeparatedSubheaderBadgePanelStyle = "SettingsPanelSeparatedSubheaderBadgePanelStyle";
        /// <summary>
        /// ARGB hex string with a zero alpha byte, so the banner is fully transparent. Block
        /// overloads that take no colour fall back to it, both for pushed blocks and for custom
        /// blocks.
        /// </summary>
        private const string DefaultBannerColor = "#00FFFFFF";

        /// <summary>
        /// Creates a builder that uses the supplied update strategy.
        /// </summary>
        public SettingsPanelViewModelAttributeBuilder(IAttributeUpdateStrategy updateStrategy)
            : base(updateStrategy)
        {
        }

        #region Groups

        /// <summary>
        /// Add a new group of attributes to the settings panel UI. The group shows the supplied <paramref name="title"/>.
        /// </summary>
        /// <param name="title">The title of the group</param>
        /// <returns>An IDisposable object that should be disposed when all group members have been added.</returns>
        public IDisposable AddSection(string title)
        {
            // The explicit cast is needed because a bare null fits both helper overloads
            // (FrameworkElement and VisualFactory). It selects the FrameworkElement path, which
            // wraps the nulls through CreateVisualFactory.
            var viewModel = CreateCompleteSettingsPanelSection(title, (FrameworkElement)null, null, null, null);
            // The handle from PushGroup is returned unchanged, so disposing it is the caller's
            // job. Sections never get a top separator here because hasTopSeparator keeps its
            // default of false.
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddSection(string title, ContextMenuService contextMenuService)
        {
            // Same as the title-only section except that the context menu service is passed
            // through and set on the created group.
            var viewModel = CreateCompleteSettingsPanelSection(title, (FrameworkElement)null, null, null, contextMenuService);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddSection(string title, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation)
        {
            // Tier-two information goes in the third position while the custom visual, header
            // controls and menu stay null.
            var viewModel = CreateCompleteSettingsPanelSection(title, (FrameworkElement)null, settingsPanelGroupTierTwoInformation, null, null);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddSection(string title, FrameworkElement headerControls)
        {
            var viewModel = CreateCompleteSettingsPanelSection(title, (FrameworkElement)null, null, headerControls, null);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddSection(string title, VisualFactory headerControlsFactory)
        {
            // No cast is needed because headerControlsFactory is typed VisualFactory, which
            // already selects the VisualFactory helper overload. The null custom visual then binds
            // as a VisualFactory.
            var viewModel = CreateCompleteSettingsPanelSection(title, null, null, headerControlsFactory, null);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddSection(string title, FrameworkElement headerControls, ContextMenuService contextMenuService)
        {
            // The header controls element is converted to a factory by the FrameworkElement helper
            // before the section attribute is built.
            var viewModel = CreateCompleteSettingsPanelSection(title, (FrameworkElement)null, null, headerControls, contextMenuService);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddSection(string title, VisualFactory headerControlsFactory, ContextMenuService contextMenuService)
        {
            var viewModel = CreateCompleteSettingsPanelSection(title, null, null, headerControlsFactory, contextMenuService);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddSection(string title, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, FrameworkElement headerControls)
        {
            var viewModel = CreateCompleteSettingsPanelSection(title, (FrameworkElement)null, settingsPanelGroupTierTwoInformation, headerControls, null);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddSection(string title, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, VisualFactory headerControlsFactory)
        {
            var viewModel = CreateCompleteSettingsPanelSection(title, null, settingsPanelGroupTierTwoInformation, headerControlsFactory, null);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddSection(string title, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, FrameworkElement headerControls, ContextMenuService contextMenuService)
        {
            var viewModel = CreateCompleteSettingsPanelSection(title, (FrameworkElement)null, settingsPanelGroupTierTwoInformation, headerControls, contextMenuService);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddSection(string title, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, VisualFactory headerControlsFactory, ContextMenuService contextMenuService)
        {
            var viewModel = CreateCompleteSettingsPanelSection(title, null, settingsPanelGroupTierTwoInformation, headerControlsFactory, contextMenuService);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomSection(string title, FrameworkElement customVisual, bool hasTopSeparator)
        {
            // A custom section is added as a single finished item through AddItem instead of being
            // pushed as an open group, so there is no handle to dispose. This overload family is
            // the only one that forwards hasTopSeparator.
            var viewModel = CreateCompleteSettingsPanelSection(title, customVisual, null, null, null, hasTopSeparator);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomSection(string title, VisualFactory customVisualFactory, bool hasTopSeparator)
        {
            // Factory form of the custom section: the factory is stored as given rather than being
            // wrapped by CreateVisualFactory.
            var viewModel = CreateCompleteSettingsPanelSection(title, customVisualFactory, null, null, null, hasTopSeparator);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomSection(string title, FrameworkElement customVisual, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, bool hasTopSeparator)
        {
            // Tier-two information is attached while the header controls and context menu stay
            // null.
            var viewModel = CreateCompleteSettingsPanelSection(title, customVisual, settingsPanelGroupTierTwoInformation, null, null, hasTopSeparator);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomSection(string title, VisualFactory customVisualFactory, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, bool hasTopSeparator)
        {
            var viewModel = CreateCompleteSettingsPanelSection(title, customVisualFactory, settingsPanelGroupTierTwoInformation, null, null, hasTopSeparator);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomSection(string title, FrameworkElement customVisual, FrameworkElement headerControls, bool hasTopSeparator)
        {
            var viewModel = CreateCompleteSettingsPanelSection(title, customVisual, null, headerControls, null, hasTopSeparator);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomSection(string title, VisualFactory customVisualFactory, VisualFactory headerControlsFactory, bool hasTopSeparator)
        {
            var viewModel = CreateCompleteSettingsPanelSection(title, customVisualFactory, null, headerControlsFactory, null, hasTopSeparator);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomSection(string title, FrameworkElement customVisual, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, FrameworkElement headerControls, bool hasTopSeparator)
        {
            // The FrameworkElement overload wraps both the custom visual and the header controls
            // before delegating.
            var viewModel = CreateCompleteSettingsPanelSection(title, customVisual, settingsPanelGroupTierTwoInformation, headerControls, null, hasTopSeparator);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomSection(string title, VisualFactory customVisualFactory, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, VisualFactory headerControlsFactory, bool hasTopSeparator)
        {
            var viewModel = CreateCompleteSettingsPanelSection(title, customVisualFactory, settingsPanelGroupTierTwoInformation, headerControlsFactory, null, hasTopSeparator);
            AddItem(viewModel);
        }

        /// <summary>
        /// Add a new group of attributes to the settings panel UI with a transparent banner.
        /// </summary>
        /// <param name="showSeparator">Whether to show a line separating this group from groups before and after it.</param>
        /// <returns>An IDisposable object that should be disposed when all group members have been added.</returns>
        public IDisposable AddBlock(bool showSeparator)
        {
            // A block without a colour argument uses DefaultBannerColor, so it is grouped without
            // a visible tint. The cast picks the FrameworkElement helper for the null custom
            // visual.
            var viewModel = CreateCompleteSettingsPanelBlock((FrameworkElement)null, showSeparator, DefaultBannerColor);
            return PushGroup(viewModel);
        }

        /// <summary>
        /// Add a new group of attributes to the settings panel UI. The group is dimmed with a colored banner.
        /// </summary>
        /// <param name="showSeparator">Whether to show a line separating this group from groups before and after it.</param>
        /// <param name="bannerColor">The color of the dim banner. Color can be specified using color name or hex code.</param>
        /// <returns>An IDisposable object that should be disposed when all group members have been added.</returns>
        public IDisposable AddBlock(bool showSeparator, string bannerColor)
        {
            // The colour string is passed through unchanged. Nothing in this builder parses or
            // validates it, so any check happens wherever the block attribute uses it.
            var viewModel = CreateCompleteSettingsPanelBlock((FrameworkElement)null, showSeparator, bannerColor);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddBlock(bool showSeparator, string bannerColor, ContextMenuService contextMenuService)
        {
            // The only block overload that sets a context menu service. The others leave the
            // helper's optional parameter at null.
            var viewModel = CreateCompleteSettingsPanelBlock((FrameworkElement)null, showSeparator, bannerColor, contextMenuService);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomBlock(bool showSeparator, FrameworkElement customVisual)
        {
            // Custom blocks are finished items added through AddItem. Without a colour argument
            // they also fall back to the transparent DefaultBannerColor.
            var viewModel = CreateCompleteSettingsPanelBlock(customVisual, showSeparator, DefaultBannerColor);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomBlock(bool showSeparator, VisualFactory customVisualFactory)
        {
            var viewModel = CreateCompleteSettingsPanelBlock(customVisualFactory, showSeparator, DefaultBannerColor);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomBlock(bool showSeparator, FrameworkElement customVisual, string bannerColor)
        {
            var viewModel = CreateCompleteSettingsPanelBlock(customVisual, showSeparator, bannerColor);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomBlock(bool showSeparator, VisualFactory customVisualFactory, string bannerColor)
        {
            var viewModel = CreateCompleteSettingsPanelBlock(customVisualFactory, showSeparator, bannerColor);
            AddItem(viewModel);
        }

        /// <summary>
        /// Add a new row of attributes to the settings panel UI.
        /// </summary>
        /// <returns>An IDisposable object that should be disposed when all row members have been added.</returns>
        public IDisposable AddRow()
        {
            // Rows are pushed as groups like sections and blocks, so attributes added before the
            // returned handle is disposed are meant to sit inside the row. All four helper
            // arguments are null here.
            var viewModel = CreateCompleteSettingsPanelRow((FrameworkElement)null, null, null, null);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddRow(ContextMenuService contextMenuService)
        {
            var viewModel = CreateCompleteSettingsPanelRow((FrameworkElement)null, null, null, contextMenuService);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddRow(SettingsPanelRowLayoutInformation rowLayoutInformation)
        {
            // Layout information is forwarded to the row attribute as given, with no tier-two
            // information or menu.
            var viewModel = CreateCompleteSettingsPanelRow((FrameworkElement)null, null, rowLayoutInformation, null);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddRow(SettingsPanelRowLayoutInformation rowLayoutInformation, ContextMenuService contextMenuService)
        {
            var viewModel = CreateCompleteSettingsPanelRow((FrameworkElement)null, null, rowLayoutInformation, contextMenuService);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public IDisposable AddRow(SettingsPanelRowLayoutInformation rowLayoutInformation, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation)
        {
            // Both tier-two information and row layout are set. The helper takes them in the order
            // tier-two, then layout.
            var viewModel = CreateCompleteSettingsPanelRow((FrameworkElement)null, settingsPanelGroupTierTwoInformation, rowLayoutInformation, null);
            return PushGroup(viewModel);
        }
        
        /// <inheritdoc />
        public IDisposable AddRow(SettingsPanelRowLayoutInformation rowLayoutInformation, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, ContextMenuService contextMenuService)
        {
            var viewModel = CreateCompleteSettingsPanelRow((FrameworkElement)null, settingsPanelGroupTierTwoInformation, rowLayoutInformation, contextMenuService);
            return PushGroup(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomRow(FrameworkElement customVisual)
        {
            // A custom row is a finished item, not an open group. It goes through the same row
            // helper that subheaders and AddCustomItem use.
            var viewModel = CreateCompleteSettingsPanelRow(customVisual, null, null, null);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddCustomRow(VisualFactory customVisualFactory)
        {
            var viewModel = CreateCompleteSettingsPanelRow(customVisualFactory, null, null, null);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public void AddSubheaderRow(string headingText, bool isFirstSubheaderInSection,
            IHelpSource helpSource = null)
        {
            // Selects the text style by position. For example, isFirstSubheaderInSection = true
            // gives "SettingsPanelSubheaderTextBlockStyle", and false gives the "Separated"
            // variant.
            var subheaderTextBlockStyleKey = isFirstSubheaderInSection
                ? "SettingsPanelSubheaderTextBlockStyle"
                : "SettingsPanelSeparatedSubheaderTextBlockStyle";

            CreateSubheaderRow(headingText, helpSource, subheaderTextBlockStyleKey);
        }

        /// <inheritdoc />
        public void AddSubheaderRow(string headingText, string badgeText, bool isFirstSubheaderInSection,
            IHelpSource helpSource = null)
        {
            // A null or empty badge falls back to the plain subheader overload with the same
            // heading, position and help source. That way no empty badge border is ever built.
            if(string.IsNullOrEmpty(badgeText))
            {
                AddSubheaderRow(headingText, isFirstSubheaderInSection, helpSource);
                return;
            }

            // In the badged form the position flag chooses only the panel style. The heading text
            // style below is the same fixed badged key in both cases.
            var panelBlockStyleKey = isFirstSubheaderInSection
                ? SubheaderBadgePanelStyle
                : SeparatedSubheaderBadgePanelStyle;

            CreateBadgedSubheaderRow(headingText, badgeText, helpSource, panelBlockStyleKey,
                "SettingsPanelSubheaderBadgedTextBlockStyle");
        }

        /// <inheritdoc />
        public void AddSubheaderError(string headingText, bool isFirstSubheaderInSection,
            IHelpSource helpSource = null)
        {
            // Error subheaders mirror AddSubheaderRow and differ only in the pair of text style
            // keys. For example, false selects
            // "SettingsPanelSeparatedSubheaderErrorTextBlockStyle".
            var subheaderTextBlockStyleKey = isFirstSubheaderInSection
                ? "SettingsPanelSubheaderErrorTextBlockStyle"
                : "SettingsPanelSeparatedSubheaderErrorTextBlockStyle";

            CreateSubheaderRow(headingText, helpSource, subheaderTextBlockStyleKey);
        }

        /// <inheritdoc />
        public void AddSubheaderError(string headingText, string badgeText, bool isFirstSubheaderInSection,
            IHelpSource helpSource = null)
        {
            // An empty or null badge reroutes to the unbadged error overload, so the error styling
            // is kept while the badge is dropped.
            if(string.IsNullOrEmpty(badgeText))
            {
                AddSubheaderError(headingText, isFirstSubheaderInSection, helpSource);
                return;
            }

            var panelBlockStyleKey = isFirstSubheaderInSection
                ? SubheaderBadgePanelStyle
                : SeparatedSubheaderBadgePanelStyle;

            // Shares the badge panel keys with the normal badged subheader. Only the heading's
            // text style switches to the badged error key.
            CreateBadgedSubheaderRow(headingText, badgeText, helpSource, panelBlockStyleKey,
                "SettingsPanelSubheaderBadgedErrorTextBlockStyle");
        }

        #endregion groups
        #region AddItems

        /// <inheritdoc />
        public override void AddCustomItem(FrameworkElement customVisual)
        {
            // Overrides the base builder so that any custom item added to this panel becomes a
            // settings-panel row attribute. This is exactly what AddCustomRow produces.
            var viewModel = CreateCompleteSettingsPanelRow(customVisual, null, null, null);
            AddItem(viewModel);
        }

        /// <inheritdoc />
        public override void AddCustomItem(VisualFactory customVisualFactory)
        {
            // Factory form: the factory is handed straight to the row helper without going through
            // CreateVisualFactory.
            var viewModel = CreateCompleteSettingsPanelRow(customVisualFactory, null, null, null);
            AddItem(viewModel);
        }

        #endregion addItems
        #region Helpers

        /// <summary>
        /// Converts the two element arguments through the base builder's CreateVisualFactory and
        /// delegates, so every section is constructed in the VisualFactory overload.
        /// hasTopSeparator defaults to false, which is what all AddSection overloads rely on.
        /// </summary>
        private IGroupViewModelAttribute CreateCompleteSettingsPanelSection(string title,
            FrameworkElement customVisual,
            ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation,
            FrameworkElement headerControls,
            ContextMenuService contextMenuService,
            bool hasTopSeparator = false)
        {
            return CreateCompleteSettingsPanelSection(title,
                CreateVisualFactory(customVisual),
                settingsPanelGroupTierTwoInformation,
                CreateVisualFactory(headerControls),
                contextMenuService,
                hasTopSeparator);
        }

        private IGroupViewModelAttribute CreateCompleteSettingsPanelSection(string title,
            VisualFactory customVisualFactory,
            ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation,
            VisualFactory headerControlsFactory,
            ContextMenuService contextMenuService,
            bool hasTopSeparator = false)
        {
            // The context menu service is set after construction through the object initializer.
            // Overloads without one leave the property null.
            return new SettingsPanelSectionGroupViewModelAttribute(title, customVisualFactory, settingsPanelGroupTierTwoInformation, headerControlsFactory, hasTopSeparator)
            {
                ContextMenuService = contextMenuService
            };
        }

        /// <summary>
        /// Element-to-factory adapter for blocks. Blocks take no title, and the optional context
        /// menu defaults to null.
        /// </summary>
        private IGroupViewModelAttribute CreateCompleteSettingsPanelBlock(FrameworkElement customVisual, bool showSeparator, string bannerColor, ContextMenuService contextMenuService = null)
        {
            return CreateCompleteSettingsPanelBlock(CreateVisualFactory(customVisual), showSeparator, bannerColor, contextMenuService);
        }

        private IGroupViewModelAttribute CreateCompleteSettingsPanelBlock(VisualFactory customVisualFactory, bool showSeparator, string bannerColor, ContextMenuService contextMenuService = null)
        {
            // The separator flag and the colour string go into the block attribute's constructor,
            // and the menu is assigned afterwards.
            return new SettingsPanelBlockGroupViewModelAttribute(customVisualFactory, showSeparator, bannerColor)
                {ContextMenuService = contextMenuService};
        }

        /// <summary>
        /// Row adapter that wraps the element with CreateVisualFactory and forwards tier-two
        /// information, layout and menu unchanged.
        /// </summary>
        private IGroupViewModelAttribute CreateCompleteSettingsPanelRow(FrameworkElement customVisual,
            ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation,
            SettingsPanelRowLayoutInformation rowLayoutInformation, ContextMenuService contextMenuService)
        {
            return CreateCompleteSettingsPanelRow(CreateVisualFactory(customVisual), settingsPanelGroupTierTwoInformation,
                rowLayoutInformation, contextMenuService);
        }

        private IGroupViewModelAttribute CreateCompleteSettingsPanelRow(VisualFactory customVisualFactory,
            ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation,
            SettingsPanelRowLayoutInformation rowLayoutInformation, ContextMenuService contextMenuService)
        {
            // The single construction point for every row attribute in this builder, including
            // custom rows, custom items and both kinds of subheader.
            return new SettingsPanelRowGroupViewModelAttribute(customVisualFactory, settingsPanelGroupTierTwoInformation,
                rowLayoutInformation) {ContextMenuService = contextMenuService};
        }

        private FrameworkElement CreateCustomVisualForSubheader(string headingText, string textBlockStyleKey)
        {
            // The cast requires the resource under textBlockStyleKey to be a Style. A resource of
            // any other type fails here when the visual is built.
            var customVisual = new TextBlock
            {
                Style = (Style) InstrumentPanelsResources.Instance[textBlockStyleKey],
                Text = headingText
            };
            // The behaviour is attached to this particular TextBlock. Each call creates a new
            // element, so the attachment is repeated every time.
            Interaction.GetBehaviors(customVisual).Add(new AutoToolTipServiceBehavior());
            return customVisual;
        }

        /// <summary>
        /// Shared by the plain and error subheaders, which differ only in the style key they pass
        /// in.
        /// </summary>
        private void CreateSubheaderRow(string headingText, IHelpSource helpSource, string textBlockStyleKey)
        {
            // The TextBlock is built inside the delegate given to CustomVisualFactory instead of
            // here. Each run of the delegate produces a new element from the captured heading,
            // help source and style key.
            var customVisualFactory = new CustomVisualFactory(() =>
            {
                var customVisual = CreateCustomVisualForSubheader(headingText, textBlockStyleKey);
                // The help source is optional. When it is null the heading carries no help source
                // id.
                if(helpSource != null)
                {
                    customVisual.SetHelpSourceId(helpSource.Identifier);
                }
                return customVisual;
            });

            // The subheader is added as a finished row with no tier-two information, layout or
            // context menu, so no group stays open after this call.
            var subheaderRow = CreateCompleteSettingsPanelRow(customVisualFactory, null, null, null);
            AddItem(subheaderRow);
        }

        /// <summary>
        /// Builds a two-part visual, a styled badge followed by the heading, and also defers
        /// construction into a CustomVisualFactory delegate.
        /// </summary>
        private void CreateBadgedSubheaderRow(string headingText, string badgeText, IHelpSource helpSource, string panelBlockStyleKey, string textBlockStyleKey)
        {
            var customVisualFactory = new CustomVisualFactory(() =>
            {
                // A horizontal StackPanel places its children left to right in the order they are
                // added, which puts the badge to the left of the heading.
                var customVisual = new StackPanel
                {
                    Style = (Style) InstrumentPanelsResources.Instance[panelBlockStyleKey],
                    Orientation = Orientation.Horizontal
                };

                // Add badge border on the left
                var badgeTextBlock = new TextBlock
                {
                    Style = (Style) InstrumentPanelsResources.Instance[
                        "SettingsPanelSubheaderBadgeTextStyle"],
                    Text = badgeText
                };
                // The badge text sits inside a Border so that the badge border style can frame it
                // separately from the heading.
                var badgeBorder = new Border
                {
                    Style = (Style) InstrumentPanelsResources.Instance[
                        "SettingsPanelSubheaderBadgeBorderStyle"],
                    Child = badgeTextBlock
                };

                // Add heading text to the right
                var headingTextBlock = new TextBlock
                {
                    Style = (Style) InstrumentPanelsResources.Instance[textBlockStyleKey],
                    Text = headingText
                };
                // Only the heading gets the AutoToolTipServiceBehavior. The badge TextBlock is
                // left without it.
                Interaction.GetBehaviors(headingTextBlock).Add(new AutoToolTipServiceBehavior());

                // The help source id is set on the heading TextBlock, not on the badge or the
                // panel.
                if(helpSource != null)
                {
                    headingTextBlock.SetHelpSourceId(helpSource.Identifier);
                }

                // Add badge and heading textblocks to parent customVisual based on the order specified
                customVisual.Children.Add(badgeBorder);
                // Adding the heading after the badge border is what fixes their left-to-right
                // order; reversing the two Add calls would put the heading first.
                customVisual.Children.Add(headingTextBlock);

                return customVisual;
            });

            // Like the plain subheader, the badged visual becomes a finished row added through
            // AddItem, without layout, tier-two information or menu.
            var subheaderRow = CreateCompleteSettingsPanelRow(customVisualFactory, null, null, null);
            AddItem(subheaderRow);
        }
        #endregion
    }
}
