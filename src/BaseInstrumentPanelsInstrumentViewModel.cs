using NationalInstruments.Composition;
using NationalInstruments.ContextualHelp;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Controls.Menu;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Plugins;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.InstrumentFramework.TestStandIntegration;
using NationalInstruments.Semiconductor.Specifications;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The base class for instrument plugin View Models with instrument panels.
    /// </summary>
    public abstract class BaseInstrumentPanelsInstrumentViewModel : BaseInstrumentViewModel, IInstrumentPanelsInstrumentViewModel, IContextMenuDataProvider, IDynamicMenuDataProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseInstrumentPanelsInstrumentViewModel"/> class.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="host">The composition host.</param>
        protected BaseInstrumentPanelsInstrumentViewModel(IInstrument instrument, ICompositionHost host)
            : base(instrument, host)
        {
            // Both providers are given this instance as their data provider, so the menus come
            // from the explicit interface methods below.
            MenuProvider = new MenuProvider(this);
            MenuProvider.AddMenuDataProvider(this);
            ContextMenuProvider = new ContextMenuProvider(this);
            ContextMenuProvider.AddContextMenuDataProvider(this);
            RegisterAttributeNotificationList();
            // First throws if the instrument offers no pin map service. The constructor needs at
            // least one to be registered.
            PinMapService = Instrument.QueryService<IPinMapService>().First();
        }

        #region Public Members

        public abstract string HeaderTitle { get; }

        public abstract IEnumerable<IChannel> ChannelsForHeaderSubtitle { get; }

        public virtual bool ShowScrollableRegionSeparator => false;

        public abstract string UnlocalizedInstrumentName { get; }

        public event EventHandler<ActiveDocumentChangedEventArgs> ActiveDocumentChangedEvent;

        public Action RedrawSettingsPanelDelegate { get; set; }

        public Action ClearTierTwoContentDelegate { get; set; }

        public Action NotifyHeaderPropertiesDelegate { get; set; }

        /// <summary>
        /// Gets the menu provider of the instrument.
        /// </summary>
        public IMenuProvider MenuProvider { get; }

        /// <summary>
        /// Gets the context menu provider of the instrument.
        /// </summary>
        public IContextMenuProvider ContextMenuProvider { get; }

        #endregion

        /// <summary>
        /// Gets the minimum height based on the panel presentation.
        /// </summary>
        public override double MinimumHeight =>
            ((IInstrumentPanelsInstrumentViewModel)this).PanelPresentation == PanelPresentation.Full
            ? GetLargePanelMinimumHeight()
            : GetSmallPanelMinimumHeight();

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.PanelPresentation"/>
        PanelPresentation IInstrumentPanelsInstrumentViewModel.PanelPresentation { get; set; }

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.HeaderSubtitle"/>
        public virtual string HeaderSubtitle => GetHeaderSubtitle(GetHeaderSubtitleContent(), Instrument);

        /// <summary>
        /// Gets whether the panels are created for the supported presentations.
        /// </summary>
        bool IInstrumentPanelsInstrumentViewModel.ShouldCreateDisplayPanelVisual =>
            _presentationsRequiringDisplayPanel.Contains(((IInstrumentPanelsInstrumentViewModel)this).PanelPresentation);

        /// <summary>
        /// Gets whether the panels are created for the supported presentations.
        /// </summary>
        bool IInstrumentPanelsInstrumentViewModel.ShouldCreateSettingsPanelVisual =>
            _presentationsRequiringSettingsPanel.Contains(((IInstrumentPanelsInstrumentViewModel)this).PanelPresentation);

        /// <summary>
        /// Gets the string for header subtipe for all the sites that are matched to channels.
        /// </summary>
        /// <value>
        /// The sites for header subtitle.
        /// </value>
        protected string SitesForHeaderSubtitle
        {
            get
            {
                // With no active pin map there is no site text at all; GetHeaderSubtitleContent
                // uses the product names instead.
                if (!PinMapService.IsActive)
                {
                    return string.Empty;
                }

                // An invalid pin map file still shows the sites label, followed by the invalid
                // message, rather than an empty subtitle.
                if (!PinMapService.FileIsValid)
                {
                    return Strings.Sites + Strings.InvalidPinMapMessage;
                }

                var siteNumbers = new HashSet<int>();
                var hasSiteAware = false;
                // Resource names are compared case-insensitively, so device names that differ only
                // in case still match the pin map connections.
                var pinMapDevices = Instrument.Memento.DevicesForPinMapMatching.ToHashSet(StringComparer.CurrentCultureIgnoreCase);

                foreach (IConnection connection in PinMapService.Connections)
                {
                    // Only connections whose instrument resource belongs to this instrument's
                    // matching devices add to the subtitle.
                    if (pinMapDevices.Contains(connection.Instrument.GetResourceName()))
                    {
                        // A connection that includes the system-level site marks the instrument as
                        // having system pins, and none of that connection's site numbers are added
                        // to the list.
                        if (connection.SiteNumbers.Contains(PinSiteConfigurationAttribute.PinSiteConstants.SystemLevelSite))
                        {
                            hasSiteAware = true;
                        }
                        else
                        {
                            siteNumbers.AddRange(connection.SiteNumbers);
                        }
                    }
                }
                // Numbered sites take precedence over system pins; the system pins label is shown
                // only when no numbered site matched.
                if (siteNumbers.Any())
                {
                    // The numbers are turned into strings before sorting, so the order is by text,
                    // not by value. Example: sites 2, 10, 3 are listed as "10, 2, 3".
                    var sitesStringArray = siteNumbers.Select(x => x.ToString()).ToArray();
                    return Strings.Sites + string.Join(Strings.ItemSeparator, sitesStringArray.OrderBy(siteNumber => siteNumber));
                }
                else if (hasSiteAware)
                {
                    return Strings.Sites + Strings.SystemPinsSiteFilterValue;
                }

                // This is reached when the pin map is valid but none of its connections belong to
                // this instrument's devices.
                return Strings.Sites + Strings.NoMatchingConnectionsInPinMap;
            }
        }

        #region Setting Menu Option Constants

        /// <summary>
        /// Gets a value indicating whether to [show user manual menu option].
        /// This option is conditional - if resourceStringID is defined.
        /// </summary>
        protected virtual bool ShowUserManualMenuOption => true;

        /// <summary>
        /// Gets a value indicating whether to [show specifications menu option].
        /// This option is conditional - if resourceStringID is defined.
        /// </summary>
        protected virtual bool ShowSpecificationsMenuOption => true;

        /// <summary>
        /// Gets a value indicating whether to [show pinouts menu option].
        /// </summary>
        protected virtual bool ShowPinoutsMenuOption => true;

        /// <summary>
        /// Gets a value indicating whether to [show calibration menu option].
        /// </summary>
        protected virtual bool ShowCalibrationMenuOption => true;

        #endregion

        /// <summary>
        /// An instrument pinmap service.
        /// </summary>
        public IPinMapService PinMapService { get; }

        /// <summary>
        /// Only the full presentation creates a display panel; the settings panel is created for
        /// both tier two and full.
        /// </summary>
        private readonly IReadOnlyList<PanelPresentation> _presentationsRequiringDisplayPanel = new[]
        {
            PanelPresentation.Full
        };

        private readonly IReadOnlyList<PanelPresentation> _presentationsRequiringSettingsPanel = new[]
        {
            PanelPresentation.TierTwo,
            PanelPresentation.Full
        };

        private readonly IDictionary<ISystemModelContent, HardwareCalibrationView> _calibrationViewForDevice = new Dictionary<ISystemModelContent, HardwareCalibrationView>();

        private const double DefaultSubMenuWeight = 0;
        private const string NotImplementedText = "Not Implemented";
        private static readonly ICommand _disabledCommand = new RelayCommand(o => { }, o => false);

        /// <summary>
        /// A string for the product names whose instances are in the instrument.
        /// </summary>
        private string ProductNamesForHeaderSubtitle
        {
            // Product names are collected in a set, so several channels on the same product give
            // one name. The set's order decides the joined order.
            get
            {
                // There are no visible channels.
                if (!ChannelsForHeaderSubtitle.Any())
                    return string.Empty;

                // Collect unique product names from live devices.
                var productNames = new HashSet<string>();
                foreach (var channel in ChannelsForHeaderSubtitle)
                {
                    // Each channel's source must resolve to device information here; no lookup
                    // failure is handled in this loop.
                    var deviceInfo = Instrument.DeviceManager.GetDeviceInformationForSource(channel.SourceIdInfo);
                    productNames.Add(deviceInfo.ProductName);
                }
                return string.Join(Strings.ItemSeparator, productNames);
            }
        }

        /// <summary>
        /// Used to simulate menu click with simulation label text and "Not Implemented" message.
        /// </summary>
        /// <param name="labelText">The label text</param>
        /// <param name="canExecute">Whether the command can execute.</param>
        /// <returns>A <see cref="RelayCommand"/></returns>
        public static RelayCommand NoOpsWithNotImplementedAction(string labelText, bool canExecute = true) =>
            new RelayCommand(executeParam => MessageBox.Show(NotImplementedText, labelText, MessageBoxButton.OK));

        /// <summary>
        /// Builds the device information display string.
        /// </summary>
        /// <param name="deviceInformation">The device information.</param>
        /// <returns>A device information display string, otherwise empty.</returns>
        public static string BuildDeviceInformationDisplayString(IDeviceInformation deviceInformation)
        {
            var deviceFields = new List<string>
            {
                deviceInformation.Name,
                deviceInformation.ProductName
            };

            ulong chassisOrParentSlot = deviceInformation.ChassisOrParentSlot;
            // The slot is added only when it differs from this value; otherwise the string has
            // only the name and product.
            if (chassisOrParentSlot != 4294963201ul)
            {
                deviceFields.Add(string.Format(Strings.SlotNumberFormat, chassisOrParentSlot));
            }

            // This separator string is also used for the TestStand prefix in GetHeaderSubtitle, so
            // the header segments match visually.
            return string.Join("  ·  ", deviceFields);
        }

        /// <summary>
        /// Builds the device information display string.
        /// </summary>
        /// <param name="deviceIdInfo">The device identification information.</param>
        /// <param name="instrument">The instrument.</param>
        /// <returns>A device information display string, otherwise empty.</returns>
        public static string BuildDeviceInformationDisplayString(
            DeviceIdentificationInformation deviceIdInfo,
            IInstrument instrument)
        {
            // If the device manager does not know the device, the caller gets an empty string
            // instead of an exception.
            if (instrument.DeviceManager.TryGetDeviceInformation(deviceIdInfo,
                out IDeviceInformation deviceInformation))
            {
                return BuildDeviceInformationDisplayString(deviceInformation);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets header subtitle content depending on the pin map.
        /// </summary>
        /// <param name="headerSubtitleContent">Content of the header subtitle.</param>
        /// <param name="instrument">An instance of the instrument.</param>
        /// <returns></returns>
        public static string GetHeaderSubtitle(string headerSubtitleContent, IInstrument instrument)
        {
            var stringPrefix = instrument.TestStandEditModeInProgress ? Strings.HeaderSubTitlePrefixForTestStandEdit + "  ·  " : string.Empty;
            // Missing hardware is always displayed.
            if (instrument.IsAnyDeviceOffline)
            {
                return stringPrefix + Strings.HeaderStatusMissingHardware;
            }

            var productClassString = string.Empty;

            // Show External Session only when clients are connected.
            var currentDebugState = instrument.Memento.DebugConfiguration.InstrumentDebugState.CurrentValue;
            // Both monitoring and controlling show the external session status; waiting for
            // sessions has its own text.
            if (currentDebugState == InstrumentDebugState.Monitoring || currentDebugState == InstrumentDebugState.Controlling)
            {
                productClassString = Strings.HeaderStatusExternalSession;
            }
            else if (currentDebugState == InstrumentDebugState.WaitingForSessions)
            {
                productClassString = Strings.HeaderStatusWaitingForSessions;
            }

            // Show Disconnected unless waiting for sessions.
            if (instrument.Memento.ConnectionStatus.CurrentValue == ConnectionStatus.Disconnected && currentDebugState != InstrumentDebugState.WaitingForSessions)
            {
                productClassString = Strings.HeaderStatusDisconnected;
            }

            // If TestStand is in edit mode, append indication along with existing header state.
            if (instrument.TestStandEditModeInProgress)
            {
                // The prefix is applied here and, when the prefix branch was taken, only once.
                productClassString = string.IsNullOrEmpty(productClassString)
                    ? string.Format(Strings.HeaderSubTitleForTestStandEditFormat, Strings.HeaderSubTitlePrefixForTestStandEdit)
                    : stringPrefix + productClassString;
            }

            var subtitleString = productClassString + headerSubtitleContent;
            // The remote server suffix is applied only when there is site or product content. A
            // subtitle made only of status text is left without it.
            if (instrument.Memento.Server.CurrentValue.IsRemote && !string.IsNullOrEmpty(headerSubtitleContent))
            {
                subtitleString = string.Format(Strings.RemotePanelNameWithSuffix, subtitleString);
            }

            return subtitleString;
        }

        /// <summary>
        /// Gets the minimum height for panel presentation small.
        /// </summary>
        public virtual double GetSmallPanelMinimumHeight() => 235;

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.OnRedrawSettingsPanel"/>
        public void OnRedrawSettingsPanel() => RedrawSettingsPanelDelegate?.Invoke();

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.OnClearTierTwoContent"/>
        public void OnClearTierTwoContent() => ClearTierTwoContentDelegate?.Invoke();

        /// <summary>
        /// Raises an event to monitor Active <see cref="IShellDocument"/> changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ActiveDocumentChangedEventArgs"/> instance containing the event data.</param>
        public void OnActiveDocumentChanged(object sender, ActiveDocumentChangedEventArgs e) => ActiveDocumentChangedEvent?.Invoke(sender, e);

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.OnPinSiteAwarePreferencesChanged"/>
        public virtual void OnPinSiteAwarePreferencesChanged()
        {
            NotifyHeaderPropertiesDelegate?.Invoke();
            if (SupportsPinSelection)
            {
                UpdateForPinAware();
            }
        }

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.CollectTierTwoInformation"/>
        public abstract IReadOnlyDictionary<string, InstrumentPanelsTierTwoHostInformation> CollectTierTwoInformation();

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.CollectAuxiliaryTierTwoCommandSources"/>
        public abstract IEnumerable<InstrumentPanelsAuxiliaryTierTwoCommandSource> CollectAuxiliaryTierTwoCommandSources();

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.OnSiteFilterChanged"/>
        public void OnSiteFilterChanged(int chosenSite)
        {
            var memento = Instrument.Memento;
            // The chosen site is stored in the memento before the instrument is notified, so
            // handlers read the new value.
            memento.ChosenSite = chosenSite;
            Instrument.OnSiteFilterSettingsChanged(this, chosenSite);
            if (SupportsPinSelection)
            {
                UpdateForPinAware();
            }
        }

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.CreateHeaderPanelCustomSection"/>
        public abstract FrameworkElement CreateHeaderPanelCustomSection();

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.CreateSettingsPanelViewModelAttributes"/>
        public abstract IEnumerable<IViewModelAttribute> CreateNonScrollableSettingsPanelViewModelAttributes();

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.CreateSettingsPanelViewModelAttributes"/>
        public abstract IEnumerable<IViewModelAttribute> CreateSettingsPanelViewModelAttributes();

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.GetLargePanelMinimumHeight"/>
        public abstract double GetLargePanelMinimumHeight();

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.GetAttributesCausingMinimumHeightChange"/>
        public abstract IEnumerable<IAttribute> GetAttributesCausingMinimumHeightChange();

        /// <inheritdoc cref="IInstrumentPanelsInstrumentViewModel.GetAttributesCausingTierTwoClear"/>
        public abstract IEnumerable<IAttribute> GetAttributesCausingTierTwoClear();

        /// <summary>
        /// Collects the menu items specific to the derived instrument.
        /// </summary>
        /// <param name="commandParameter">The command parameter.</param>
        /// <returns>The instrument specific menu items.</returns>
        protected abstract IEnumerable<IMenuItem> CollectInstrumentSpecificDynamicMenuItems(object commandParameter);

        /// <summary>
        /// Collects the context menu items specific to the derived instrument.
        /// </summary>
        /// <param name="commandParameter">The command parameter.</param>
        /// <returns>The instrument specific context menu items.</returns>
        protected abstract IEnumerable<IMenuItem> CollectInstrumentSpecificContextMenuItems(object commandParameter);

        /// <summary>
        /// Adds a device heading to visual settings panel viewmodel.
        /// </summary>
        /// <param name="builder">A settings panel view model attribute builder to build the heading.</param>
        /// <param name="channel">Channel.</param>
        /// <param name="isFirstDevice">A boolean that indicates if this device is the first one.</param>
        /// <param name="badgeText">The text the badge will display.</param>
        public void AddDeviceHeadingToSettingsPanel(
            ISettingsPanelViewModelAttributeBuilder builder,
            IChannel channel,
            bool isFirstDevice,
            string badgeText = "")
        {
            string deviceInformation = BuildDeviceInformationDisplayString(channel.DeviceIdInfo, Instrument);
            // Live devices get a plain subheader. Missing and demo mode devices get an error
            // subheader with a help link. Any other presence value throws.
            switch (channel.DevicePresence)
            {
                case DevicePresence.Live:
                    builder.AddSubheaderRow(deviceInformation, badgeText, isFirstDevice);
                    break;
                case DevicePresence.Missing:
                    var deviceHeadingForMissingDevice = GetDeviceHeadingForMissingDevices(deviceInformation);
                    builder.AddSubheaderError(deviceHeadingForMissingDevice, badgeText, isFirstDevice, new HelpSource("InstrumentPanels.DeviceMissing"));
                    break;
                case DevicePresence.DemoMode:
                    var deviceHeadingForDemoModeDevice = GetDeviceHeadingForDemoModeDevices(deviceInformation);
                    builder.AddSubheaderError(deviceHeadingForDemoModeDevice, badgeText, isFirstDevice, new HelpSource("InstrumentPanels.DeviceDemoMode"));
                    break;
                default:
                    throw new ArgumentException($"Your device should not have an unknown presence.");
            }
        }

        /// <summary>
        /// Closes all the calibration windows for devices in the instrument.
        /// </summary>
        public void CloseCalibrationWindows()
        {
            // The values are copied to a list first because each Close raises Closed, whose
            // handler removes the entry from the dictionary being enumerated.
            foreach (var view in _calibrationViewForDevice.Values.ToList())
            {
                view.Close();
            }
            // This clears any entries whose Closed handler did not remove them, so the map is
            // empty afterwards.
            _calibrationViewForDevice.Clear();
        }

        IEnumerable<IMenuItem> IDynamicMenuDataProvider.CollectDynamicMenuItems(object commandParameter)
        {
            var menu = new MenuBuilder();

            // Add the device menu items.
            CreateMenuItemsForDevices(menu);

            // The debug settings of the system's debuggable devices, above the separator.
            if (SupportsDebugMonitorMode && CanConfigureDebugSession)
            {
                menu.AddMenu(MenuItemFactory.CreateMenuItem(new RelayCommand(o => ShowDebugSettings()), Strings.ConfigureDebugSessionMenuItem, 1999.8));
            }

            // Add another separator right above Add Device menu.
            menu.AddMenu(MenuItemFactory.CreateSeparator(1999.9));

            // Gets all the sub-menu items from the derived instruments that inherit this class and adds them to the top-most menu.
            var customInstrumentMenuItems = CollectInstrumentSpecificDynamicMenuItems(commandParameter);

            // Instrument-specific items are appended after the base menu; their weights decide
            // where they appear.
            return menu.MenuItems.Concat(customInstrumentMenuItems);
        }

        IEnumerable<IMenuItem> IContextMenuDataProvider.CollectContextMenuItems(object commandParameter) =>
            CollectInstrumentSpecificContextMenuItems(commandParameter);

        /// <summary>
        /// In pin-aware mode, only channels matching the user filters are visible in the panel.
        /// Filter them so that we don't need to call <see cref="IChannel.MatchesUserFilter"/>
        /// redundantly in the derived classes.
        /// </summary>
        /// <param name="channelList">The list of channels to filter.</param>
        /// <returns>The list of only visible channels (those that match user filters).</returns>
        public IEnumerable<IChannel> GetFilteredChannelsForTierTwoForPinAware(IEnumerable<IChannel> channelList)
        {
            // The list is copied and sorted, so the result is ordered by site and then name,
            // whatever the input order.
            var filteredChannels = channelList.Where(ch => ch.MatchesUserFilter).ToList();
            filteredChannels.Sort(); // Sort from base class: () => 1. site, 2. name 
            return filteredChannels;
        }

        /// <summary>
        /// The heading string, which includes the site and/or punch card name, used in the settings panel
        /// to indicate that particular channel(s) applied to that site and/or punch card.
        /// </summary>
        /// <param name="channel">The channel to get the heading from.</param>
        /// <returns>The heading string if we need one, or an empty string if we don't.</returns>
        public string GetPinSiteHeadingString(IChannel channel)
        {
            var channelSite = channel.PinSiteConfiguration.Site.CurrentValue;
            // Unconnected channels get no heading; the site heading helper skips empty strings, so
            // such channels have no heading row.
            if (channelSite == PinSiteConfigurationAttribute.PinSiteConstants.UnconnectedSite)
            {
                return string.Empty;
            }
            if (channelSite != PinSiteConfigurationAttribute.PinSiteConstants.SystemLevelSite)
            {
                return string.Format(Resources.Strings.SiteFormatStringForHeadingRow, channelSite.ToString());
            }

            return Resources.Strings.SystemPinsSiteFilterValue;
        }

        /// <summary>
        /// Since changing the site dynamically hid channels here, this provides the text that states how many channels
        /// were hidden and whether they were actively being used.
        /// </summary>
        public string HiddenPinCountsText
        {
            get
            {
                var numberOfHiddenChannels = 0;
                var numberOfActiveHiddenChannels = 0;
                // Mapped channels that are not selected count as hidden. The active count relies
                // on IsPinAwareChannelIdle, which by default returns false, so every hidden
                // channel counts as active.
                foreach (var hardwareChannel in MappedPinAwareChannels.Where(x => !x.PinSiteConfiguration.IsPinSelected.CurrentValue))
                {
                    numberOfHiddenChannels++;
                    if (!IsPinAwareChannelIdle(hardwareChannel))
                    {
                        numberOfActiveHiddenChannels++;
                    }
                }

                return string.Format(
                    CultureInfo.CurrentCulture,
                    Strings.HiddenPinCountsTextFormat,
                    numberOfHiddenChannels,
                    numberOfActiveHiddenChannels);
            }
        }

        /// <summary>
        /// Whether there are any hidden mapped channels.
        /// </summary>
        /// <remarks>
        /// Bound to visibility of the element that shows hidden pin counts and related alerts.
        /// </remarks>
        public bool AnyHiddenMappedPinAwareChannels => HiddenMappedPinAwareChannels.Any();

        /// <summary>
        /// Derived classes must override this method to build the channel to go under the site and/or punch card heading in
        /// the settings panel.
        /// </summary>
        /// <param name="builder">An attribute builder to be used.</param>
        /// <param name="channel">The channel to visualize.</param>
        /// <param name="showBlockSeparator">Whether to show a separator at the end.</param>
        protected virtual void AddSettingsPanelViewModelAttributesForChannelForPinAware(
            ISettingsPanelViewModelAttributeBuilder builder,
            IChannel channel,
            bool showBlockSeparator)
        {
        }

        /// <summary>
        /// This method acts just like <see cref="CreateSettingsPanelViewModelAttributes"/>, but it is specifically
        /// used when PatternMap matching is active, and handles all the logic for putting each hardware channel
        /// under the appropriate heading. The derived class needs only override the method
        /// AddSettingsPanelViewModelAttributesForChannelForPinAware and is done.
        /// </summary>
        /// <param name="builder">An attribute builder to be used.</param>
        protected void CreateSettingsPanelViewModelAttributesForPinAware(
            ISettingsPanelViewModelAttributeBuilder builder)
        {
            var hardwareChannelsWithoutPinSiteIndex = new List<IChannel>();
            var hardwareChannelsUnconnectedSite = new List<IChannel>();
            var hardwareChannelsWithPinSiteIndex = new List<IChannel>();
            var hardwareChannelsForSwitchedChannelCategory = new List<IChannel>();
            foreach (var hardwareChannel in PinAwareChannels)
            {
                // Channels that do not match the user's site or pin filter are left out of every
                // category.
                if (!hardwareChannel.MatchesUserFilter)
                {
                    continue;
                }

                // Switched channels are grouped under their own heading whatever their site value,
                // so they are checked before the site value is read.
                if (hardwareChannel.PinSiteConfiguration.IsSwitchedChannel)
                {
                    hardwareChannelsForSwitchedChannelCategory.Add(hardwareChannel);
                }
                else
                {
                    var channelSite = hardwareChannel.PinSiteConfiguration.Site.CurrentValue;
                    // The unconnected and system-level sites are sentinel site values, not real
                    // site numbers. Only the remaining values are grouped per site.
                    if (channelSite == PinSiteConfigurationAttribute.PinSiteConstants.UnconnectedSite)
                    {
                        hardwareChannelsUnconnectedSite.Add(hardwareChannel);
                    }
                    else if (channelSite == PinSiteConfigurationAttribute.PinSiteConstants.SystemLevelSite)
                    {
                        hardwareChannelsWithoutPinSiteIndex.Add(hardwareChannel);
                    }
                    else
                    {
                        hardwareChannelsWithPinSiteIndex.Add(hardwareChannel);
                    }
                }
            }

            // Despite its name, this flag becomes true once any heading has been written. The
            // negation passed to each heading is therefore true only for the very first category
            // shown.
            var isFirstSiteCategory = false;
            // Categories are emitted in a fixed order: numbered sites, then system-level pins,
            // then switched channels, then unmapped channels. Each later category depends on the
            // flag set by the earlier ones.
            if (hardwareChannelsWithPinSiteIndex.Count > 0)
            {
                // Sort by site number for grouping, and within a site, sort by name.
                hardwareChannelsWithPinSiteIndex.Sort(); // Sort from base class: () => 1. site, 2. name 
                var currentlyVisibleSites = new List<int>();
                for (var i = 0; i < hardwareChannelsWithPinSiteIndex.Count; i++)
                {
                    var hardwareChannel = hardwareChannelsWithPinSiteIndex[i];
                    var site = (int)hardwareChannel.PinSiteConfiguration.Site.CurrentValue;

                    // This is the first channel in this particular "site category", so we need to add a heading.
                    // No need to add any inconsistent sites banners, since this channel was mapped in the pin map.
                    if (!currentlyVisibleSites.Contains(site))
                    {
                        currentlyVisibleSites.Add(site);
                        AddSiteHeadingToSettingsPanelForPinAware(builder, hardwareChannel, !isFirstSiteCategory);
                        isFirstSiteCategory = true; // default for everything to the right of the first heading.
                    }

                    // We should show the channel's separator if the next one will have a heading for the same site.
                    var showBlockSeparator = (i != hardwareChannelsWithPinSiteIndex.Count - 1)
                        && hardwareChannelsWithPinSiteIndex[i + 1].PinSiteConfiguration.Site.CurrentValue == site;
                    AddSettingsPanelViewModelAttributesForChannelForPinAware(builder, hardwareChannel, showBlockSeparator);
                }
            }
            if (hardwareChannelsWithoutPinSiteIndex.Count > 0)
            {
                // All system-level channels share one heading, built from the first channel.
                // GetPinSiteHeadingString returns the system pins label for any of them.
                AddSiteHeadingToSettingsPanelForPinAware(
                    builder,
                    hardwareChannelsWithoutPinSiteIndex.First(),
                    !isFirstSiteCategory);
                isFirstSiteCategory = true; // default for everything to the right of the first heading.

                // Every channel but the last in the group gets a trailing separator; the same rule
                // holds for the switched and unmapped groups below.
                for (var i = 0; i < hardwareChannelsWithoutPinSiteIndex.Count; i++)
                {
                    var hardwareChannel = hardwareChannelsWithoutPinSiteIndex[i];
                    AddSettingsPanelViewModelAttributesForChannelForPinAware(
                        builder,
                        hardwareChannel,
                        i != hardwareChannelsWithoutPinSiteIndex.Count - 1);
                }
            }

            if (hardwareChannelsForSwitchedChannelCategory.Count > 0)
            {
                builder.AddSubheaderRow(Strings.SwitchedChannelsLabel, !isFirstSiteCategory);
                isFirstSiteCategory = true;

                for (var i = 0; i < hardwareChannelsForSwitchedChannelCategory.Count; i++)
                {
                    var hardwareChannel = hardwareChannelsForSwitchedChannelCategory[i];
                    AddSettingsPanelViewModelAttributesForChannelForPinAware(
                        builder,
                        hardwareChannel,
                        (i != hardwareChannelsForSwitchedChannelCategory.Count - 1));
                }
            }

            // Only if all sites are selected, show unmapped channels.
            // The Banner this would go under can only be seen if all sites are chosen.
            if (Instrument.Memento.ChosenSite == PinSiteConfigurationAttribute.PinSiteConstants.UnconnectedSite && hardwareChannelsUnconnectedSite.Count > 0)
            {
                builder.AddSubheaderRow(
                    Strings.UnmappedChannels,
                    !isFirstSiteCategory);

                for (var i = 0; i < hardwareChannelsUnconnectedSite.Count; i++)
                {
                    var hardwareChannel = hardwareChannelsUnconnectedSite[i];
                    AddSettingsPanelViewModelAttributesForChannelForPinAware(
                        builder,
                        hardwareChannel,
                        i != hardwareChannelsUnconnectedSite.Count - 1);
                }
            }
        }

        /// <summary>
        /// Gets all matching device information for the given device information that's not
        /// already available in the instrument memento.
        /// </summary>
        /// <param name="deviceManager">Device manager from the <see cref="IInstrument"/> used to query for matching devices.</param>
        /// <param name="originalDeviceInformation">The device information for which we need to query for matching devices.</param>
        /// <returns>Collection of matching devices available in the system but already not added to instrument memento (sfp).</returns>
        protected virtual IEnumerable<IDeviceInformation> GetMatchingDeviceInformation(
            IDeviceManager deviceManager,
            IDeviceInformation originalDeviceInformation) => deviceManager.GetDeviceInfosWithMatchingProductId(originalDeviceInformation.ProductIdentifier);

        /// <summary>
        /// Provides device manager extensibility to plugins to add any additional arguments during device calibration
        /// after getting the external calibration service.
        /// </summary>
        /// <param name="deviceInformation">Device information to perform calibration on.</param>
        /// <param name="builder">Builder for adding context menu item.</param>
        /// <param name="previousWeight">Weight for the new context menu</param>
        protected virtual void AddDeviceSpecificCalibrationMenu(IDeviceInformation deviceInformation, IMenuBuilder builder, ref double previousWeight)
        {
            // The weight is incremented before use, so the item sorts after whatever the caller
            // added last.
            builder.AddMenu(
                    MenuItemFactory.CreateMenuItem(
                        GetHardwareCalibrationCommand(deviceInformation),
                        Strings.HardwareCalibration,
                        ++previousWeight));
        }

        /// <summary>
        /// Gets the command that opens the calibration window for the given device.
        /// </summary>
        /// <param name="deviceInformation">Device to show calibration information for.</param>
        /// <returns>The calibration command.</returns>
        protected RelayCommand GetHardwareCalibrationCommand(IDeviceInformation deviceInformation) =>
            new RelayCommand(o => ShowCalibrationInformationAsync(deviceInformation), o => CanExecuteCalibrationCommand(deviceInformation));

        /// <summary>
        /// Gets whether calibration information can be shown for the given device.
        /// </summary>
        /// <param name="deviceInformation">Device to check.</param>
        /// <returns>True if the instrument is connected and the device is live.</returns>
        protected bool CanExecuteCalibrationCommand(IDeviceInformation deviceInformation) =>
            Instrument.Memento.ConnectionStatus.CurrentValue == ConnectionStatus.Connected
            && deviceInformation.DevicePresence == DevicePresence.Live;

        /// <summary>
        /// Gets whether the given pin-aware channel is idle.
        /// </summary>
        /// <param name="channel">The channel to check.</param>
        /// <returns>True if the channel is idle.</returns>
        protected virtual bool IsPinAwareChannelIdle(IChannel channel) => false;

        /// <summary>
        /// Gets the channels shown in pin-aware mode, or none if the pin map file is not valid.
        /// </summary>
        public virtual IEnumerable<IChannel> PinAwareChannels
        {
            get
            {
                // An invalid pin map file hides all pin-aware channels, which also makes the
                // hidden counts zero.
                if (!PinMapService.FileIsValid)
                {
                    return Enumerable.Empty<IChannel>();
                }

                IEnumerable<IChannel> hardwareChannels = Instrument.Memento.HardwareChannels;
                return hardwareChannels;
            }
        }

        /// <summary>
        /// Gets the mapped channels that are not selected and therefore hidden.
        /// </summary>
        protected IEnumerable<IChannel> HiddenMappedPinAwareChannels =>
            MappedPinAwareChannels.Where(ch => !ch.PinSiteConfiguration.IsPinSelected.CurrentValue);

        /// <summary>
        /// Gets the channels mapped to the currently selected site.
        /// </summary>
        private IEnumerable<IChannel> MappedPinAwareChannels =>
            PinAwareChannels.Where(ch => ch.PinSiteConfiguration.MappedToCurrentlySelectedSite
                && ch.PinSiteConfiguration.Site.CurrentValue != PinSiteConfigurationAttribute.PinSiteConstants.UnconnectedSite);

        /// <summary>
        /// Adds a text block stating how many mapped channels are hidden.
        /// </summary>
        /// <param name="builder">An attribute builder to be used.</param>
        protected void AddHiddenPinCountsTextBlock(ISettingsPanelViewModelAttributeBuilder builder)
        {
            // Without any mapped channels no text block is added. When mapped channels exist but
            // none are hidden, the binding below collapses it.
            if (!MappedPinAwareChannels.Any())
            {
                return;
            }

            builder.AddCustomItem(new CustomVisualFactory(() =>
            {
                var textBlock = new TextBlock
                {
                    Style = (Style)InstrumentPanelsResources.Instance["SettingsPanelHiddenPinCountsTextBlockStyle"],
                    DataContext = this,
                };
                // The text and visibility are bound by property name to this instance, so renaming
                // these properties breaks the bindings without a compile error.
                BindingUtility.SetBinding(textBlock, TextBlock.TextProperty, "HiddenPinCountsText", BindingMode.OneWay);
                BindingUtility.SetBinding(textBlock, UIElement.VisibilityProperty, "AnyHiddenMappedPinAwareChannels", BindingMode.OneWay, new BooleanToVisibilityConverter());
                return textBlock;
            }));
        }

        #region Private Members

        private static string GetDeviceHeadingForMissingDevices(string deviceInformationString) => $"{Strings.DeviceMissing} {deviceInformationString}";

        private static string GetDeviceHeadingForDemoModeDevices(string deviceInformationString) => $"{Strings.DeviceDemoMode} {deviceInformationString}";

        private string GetHeaderSubtitleContent()
        {
            if (PinMapService.IsActive)
            {
                return SitesForHeaderSubtitle;
            }
            else
            {
                return ProductNamesForHeaderSubtitle;
            }
        }

        /// <summary>
        /// Creates the menu items for all added devices and saved as Panels preference in an idle session.
        /// </summary>
        private void CreateMenuItemsForDevices(IMenuBuilder builder)
        {
            var devicesInSfp = Instrument.DeviceListInformation.DeviceIdentificationInformations;
            var devicesInPanelPreference = Instrument.DeviceListInformation.DeviceIdentificationInformations;
            // Device entries start at weight 1001 and go up by one per device, keeping them before
            // the separator at 1999.9.
            var deviceIndex = 1000.0;

            foreach (var deviceIdInfo in devicesInSfp)
            {
                // Devices the device manager cannot resolve get no menu entry at all.
                if (!Instrument.DeviceManager.TryGetDeviceInformation(deviceIdInfo, out IDeviceInformation deviceInformation))
                {
                    continue;
                }

                var deviceString = BuildDeviceInformationDisplayString(deviceInformation);
                // Devices that are neither live nor in demo mode get the missing device image, so
                // absent hardware stands out in the menu.
                bool showIconInMenu = deviceInformation.DevicePresence == DevicePresence.Live
                    || deviceInformation.DevicePresence == DevicePresence.DemoMode;

                IMenuItem menuItem = showIconInMenu
                    ? MenuItemFactory.CreateMenuItem(deviceString, ++deviceIndex)
                    : MenuItemFactory.CreateMenuItem(
                        new Image
                        {
                            Source = Images.missingdevice_16x16,
                            Width = 16,
                            Height = 16,
                        },
                        deviceString,
                        ++deviceIndex);

                using (builder.AddMenuGroup(menuItem))
                {
                    // Each device submenu starts its weights from zero. The following helpers take
                    // the weight by ref, so items keep their order across them.
                    double previousWeight = DefaultSubMenuWeight;

                    // Removing a device is offered only when no pin map is active.
                    if (!PinMapService.IsActive)
                    {
                        // A device can be removed unless it is the only one.
                        builder.AddMenu(
                            MenuItemFactory.CreateMenuItem(
                                devicesInSfp.Count() == 1
                                    ? _disabledCommand
                                    : new RelayCommand(o => RemoveDevice(deviceInformation)),
                                Strings.RemoveDevice,
                                previousWeight));
                    }

                    AddRelinkMenuForDevice(deviceInformation, devicesInPanelPreference, builder, ref previousWeight);
                    AddHardwareInformationMenusForDevice(deviceInformation, builder, ref previousWeight);
                }
            }
        }

        /// <summary>
        /// This is async void because it is started from a menu command; exceptions thrown after an
        /// await are not seen by the caller.
        /// </summary>
        private async void ShowCalibrationInformationAsync(IDeviceInformation deviceInformation)
        {
            ISystemModelContent systemModelContent = null;
            ICalibrationInformation calibrationInformation = null;
            var deviceDescriptor = GetDeviceDescriptor(deviceInformation.Name, deviceInformation.Server);
            if (deviceDescriptor != null)
            {
                systemModelContent = deviceDescriptor.HelpSource.SystemModelContent;
            }

            if (systemModelContent == null)
            {
                return;
            }

            // If calibration view was already opened, reference it.
            if (_calibrationViewForDevice.TryGetValue(systemModelContent, out var calibrationView))
            {
                calibrationView.Focus();
                return;
            }

            // If the instrument is simulated or connected and the device is live then fetch the calibration resource information.
            var connectionStatus = Instrument.Memento.ConnectionStatus.CurrentValue;
            // Calibration data is fetched only for simulated devices or for live devices while the
            // instrument is connected; in every other case the view model is built with null
            // calibration information.
            if (deviceInformation.IsSimulated || (connectionStatus == ConnectionStatus.Connected && (deviceInformation.DevicePresence == DevicePresence.Live)))
            {
                // Remote devices read their calibration over the gRPC device server, while local
                // devices refresh the system model content in place before wrapping it.
                if (deviceInformation.Server.IsRemote)
                {
                    var deviceServerManager = Host.GetSharedExportedValue<IGrpcDeviceServerManager>();
                    calibrationInformation = await GrpcCalibrationInformation.CreateAsync(deviceInformation, deviceServerManager);
                }
                else
                {
                    await systemModelContent.RefreshCalibrationInformationAsync();
                    calibrationInformation = new CalibrationInformation(systemModelContent);
                }
            }

            // A window may have been opened by another request while this one was awaiting.
            if (_calibrationViewForDevice.TryGetValue(systemModelContent, out calibrationView))
            {
                calibrationView.Focus();
                return;
            }

            var viewModel = new HardwareCalibrationViewModel(calibrationInformation, Instrument, systemModelContent, deviceInformation, Host);

            // No need to dispose since the ShellForm will do this at its closing.
            var view = new HardwareCalibrationView(viewModel);
            // The handler captures this device's key so that closing the window drops its entry
            // from the map and a later request opens a new window.
            view.Closed += (sender, e) => RemoveCalibrationWindow(sender, e, systemModelContent);

            // The view is stored before it is shown, so a second click that arrives while this one
            // is still running finds the entry and only focuses the window.
            _calibrationViewForDevice[systemModelContent] = view;
            _calibrationViewForDevice[systemModelContent].Show();
        }

        private void RemoveCalibrationWindow(object sender, EventArgs e, ISystemModelContent deviceModelContent)
        {
            _calibrationViewForDevice[deviceModelContent].Closed -= (obj, args) => RemoveCalibrationWindow(obj, args, deviceModelContent);
            _calibrationViewForDevice.Remove(deviceModelContent);
        }

        private IDeviceDescriptor GetDeviceDescriptor(string deviceName, GrpcDeviceServerIdentifier server)
        {
            var deviceManager = Host.GetSharedExportedValue<UnifiedDeviceManager>();
            return deviceManager.GetDeviceDescriptor(deviceName, server);
        }

        /// <summary>
        /// Shows the debug settings of the debuggable devices, polled as often as the debug operations poll the device state.
        /// </summary>
        private void ShowDebugSettings()
        {
            var viewModel = new DebugSettingsViewModel(Instrument.DeviceManager, Host.GetSharedExportedValue<UnifiedDeviceManager>(), 1000.0);
            new DebugSettingsView(viewModel).ShowDialog();
        }

        /// <summary>
        /// Invokes the device removal logic.
        /// </summary>
        /// <param name="deviceInformation">Device to delete.</param>
        private void RemoveDevice(IDeviceInformation deviceInformation)
        {
            var devicesInSfp = new List<DeviceIdentificationInformation>
            {
                new DeviceIdentificationInformation(deviceInformation)
            };
            Instrument.RemoveDevices(devicesInSfp);
        }

        /// <summary>
        /// Performs device relink logic.
        /// </summary>
        /// <param name="originalDeviceInformation">Original device to relink from.</param>
        /// <param name="newDeviceInformation">New device to relink.</param>
        private void RelinkDevice(IDeviceInformation originalDeviceInformation, IDeviceInformation newDeviceInformation)
        {
            var deviceIdentifierToRelink =
                new List<(DeviceIdentifier originalDevice, DeviceIdentifier newDevice)>()
                {
                    (originalDeviceInformation.DeviceIdentifier, newDeviceInformation.DeviceIdentifier)
                };
            Instrument.RelinkDevices(deviceIdentifierToRelink);
        }

        /// <summary>
        /// Adds an item to the provided Menu for all available devices in the <see cref="IDeviceManager"/> for the provided device information.
        /// </summary>
        /// <param name="originalDeviceInformation">Device to relink to.</param>
        /// <param name="devicesInSfp">Collection of devices from the current instrument memento.</param>
        /// <param name="builder">The <see cref="IMenuBuilder"/> instance used to construct the menu.</param>
        /// <param name="previousWeight">Weight for the new context menu</param>
        private void AddRelinkMenuForDevice(
            IDeviceInformation originalDeviceInformation,
            IEnumerable<DeviceIdentificationInformation> devicesInSfp,
            IMenuBuilder builder,
            ref double previousWeight)
        {
            var deviceManager = Instrument.DeviceManager;
            var allValidDevicesInSystem = GetMatchingDeviceInformation(deviceManager, originalDeviceInformation);
            var devicesAvailableInSfp = deviceManager.GetDeviceInformation(devicesInSfp);
            // Relink candidates are devices with the same product identifier that are not already
            // in the instrument.
            var remainingDevicesToAddInSfp = allValidDevicesInSystem.Except(devicesAvailableInSfp);

            // Filter out devices that have the same device name as a sourceInfo but different server in the panel preferences
            List<IDeviceInformation> devicesToRemove = new();
            // This also drops candidates whose name matches an active source while the
            // instrument's server equals the device's server.
            foreach (var device in remainingDevicesToAddInSfp)
            {
                if (Instrument.Memento.ActiveSources.Where(source =>
                        source.GetDeviceNameFromChannelSource() == device.Name &&
                        Instrument.Memento.Server.CurrentValue == device.Server).Any())
                {
                    devicesToRemove.Add(device);
                }
            }
            // Except is deferred, so these sequences are re-evaluated at each Any and ToList
            // below.
            remainingDevicesToAddInSfp = remainingDevicesToAddInSfp.Except(devicesToRemove);

            using (builder.AddMenuGroup(MenuItemFactory.CreateMenuItem(Strings.RelinkDevice, ++previousWeight)))
            {
                if (remainingDevicesToAddInSfp.Any())
                {
                    double deviceIndex = DefaultSubMenuWeight;
                    var sortedDevices = remainingDevicesToAddInSfp.ToList();
                    var comparer = new Core.NaturalSortComparer();
                    // Sorting is by server display name first, then device name, both with natural
                    // ordering. Example: Dev2 sorts before Dev10 on the same server.
                    sortedDevices.Sort((x, y) => x.Server.DisplayName != y.Server.DisplayName ? comparer.Compare(x.Server.DisplayName, y.Server.DisplayName) : comparer.Compare(x.Name, y.Name));

                    foreach (var device in sortedDevices)
                    {
                        var relinkCommand = new RelayCommand(o => RelinkDevice(originalDeviceInformation, device));
                        // Remote devices are labelled with their server, so devices with the same
                        // name on different servers can be told apart.
                        string menuItemText = device.Server.IsRemote ? string.Format(Strings.ServerPrefixFormat, device.Server.DisplayName, device.Name) : device.Name;
                        builder.AddMenu(MenuItemFactory.CreateMenuItem(relinkCommand, menuItemText, ++deviceIndex));
                    }
                }
                else
                {
                    builder.AddMenu(
                        MenuItemFactory.CreateMenuItem(
                            _disabledCommand,
                            string.Format(Strings.RelinkUnavailable, originalDeviceInformation.ProductName),
                            DefaultSubMenuWeight));
                }
            }
        }

        /// <summary>
        /// Adds a sub-menu for hardware information for the given device.
        /// </summary>
        /// <param name="deviceInformation">Device to get information for.</param>
        /// <param name="builder">The <see cref="IMenuBuilder"/> instance used to construct the menu.</param>
        /// <param name="previousWeight">Weight for the new context menu.</param>
        private void AddHardwareInformationMenusForDevice(IDeviceInformation deviceInformation, IMenuBuilder builder, ref double previousWeight)
        {
            IContextHelpInfoService contextHelpInfoService;
            var deviceDescriptor = GetDeviceDescriptor(deviceInformation.Name, deviceInformation.Server);
            // Without a device descriptor, help is looked up by product identifier alone.
            if (deviceDescriptor == null)
            {
                contextHelpInfoService = Host.GetContextHelpInfoService(deviceInformation.ProductIdentifier);
            }
            else
            {
                contextHelpInfoService = ContextHelpService.GetContextHelpIdInfo(deviceDescriptor.HelpSource.SystemModelContent, viModelStrings: null, driverGuid: null);
            }

            string hardwareInformationLink = null;
            string specificationsLink = null;
            if (contextHelpInfoService != null)
            {
                // Get user manual and specifications link.
                hardwareInformationLink = HelpCommonHelpers.GetMoreHelpLink(contextHelpInfoService.GetHelpId(), Host);
                specificationsLink = HelpCommonHelpers.GetSpecificationsLink(contextHelpInfoService.GetHelpId(), Host);
            }

            // Despite its name, this flag records whether the separator has been added. Whichever
            // hardware information item comes first adds the one separator, and later items skip
            // it.
            bool isFirst = false;

            // Hardware information section.
            if (hardwareInformationLink != null && ShowUserManualMenuOption)
            {
                if (!isFirst)
                {
                    builder.AddMenu(MenuItemFactory.CreateSeparator(++previousWeight));
                    isFirst = true;
                }

                var command = new RelayCommand(o => HelpCommonHelpers.InvokeNIHelpLink(Host, hardwareInformationLink));

                builder.AddMenu(
                    MenuItemFactory.CreateMenuItem(
                        command,
                        Strings.UserManual,
                        ++previousWeight));
            }

            if (specificationsLink != null && ShowSpecificationsMenuOption)
            {
                if (!isFirst)
                {
                    builder.AddMenu(MenuItemFactory.CreateSeparator(++previousWeight));
                    isFirst = true;
                }

                var command = new RelayCommand(o => HelpCommonHelpers.InvokeNIHelpLink(Host, specificationsLink));

                builder.AddMenu(
                    MenuItemFactory.CreateMenuItem(
                        command,
                        Strings.Specifications,
                        ++previousWeight));
            }

            // Pinouts
            var commandParameter = new BaseCommandParameter();
            // The help service is attached as a command parameter so the pinout command can find
            // the device's help; the same parameter is checked before the item is shown.
            commandParameter.AttachService(contextHelpInfoService);
            if (ShowPinoutsMenuOption && ContextHelpPinoutWindow.CanLaunchPinoutWindowHelper(commandParameter, Host))
            {
                if (!isFirst)
                {
                    builder.AddMenu(MenuItemFactory.CreateSeparator(++previousWeight));
                    isFirst = true;
                }

                ICommandEx pinoutCommand = ContextHelpPinoutWindow.PinoutMenuCommand;
                builder.AddMenu(
                    MenuItemFactory.CreateMenuItem(
                        pinoutCommand,
                        Strings.Pinouts,
                        ++previousWeight,
                        commandParameter));
            }

            // Add external calibration information section.
            // This is to invoke the external calibraion dialog.
            if (ShowCalibrationMenuOption)
            {
                if (!isFirst)
                {
                    builder.AddMenu(MenuItemFactory.CreateSeparator(++previousWeight));
                    isFirst = true;
                }

                // The calibration item is added through a virtual method, so derived instruments
                // can replace or extend it while reusing the running weight.
                AddDeviceSpecificCalibrationMenu(deviceInformation, builder, ref previousWeight);
            }
        }

        /// <summary>
        /// Registers the attribute notification to trigger NotifyPropertyChanged.
        /// </summary>
        private void RegisterAttributeNotificationList()
        {
            var memento = Instrument.Memento;

            // Requery the commands once the monitor mode or the debug status changes.
            var viewModelAttributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);

            // Changes to monitor mode or debug status make WPF requery CanExecute, so commands
            // such as calibration update their enabled state.
            viewModelAttributeActionList.Add(memento.MonitorMode, CommandExtensions.InvalidateRequerySuggested);
            viewModelAttributeActionList.Add(memento.DebugStatus, CommandExtensions.InvalidateRequerySuggested);
            AddAttributeActionList(viewModelAttributeActionList);
        }

        /// <summary>
        /// Adds the site heading to settings panel in a Pin map plugin.
        /// </summary>
        /// <param name="builder">The <see cref="ISettingsPanelViewModelAttributeBuilder"/> instance used to construct the view model attributes.</param>
        /// <param name="channel">Channel.</param>
        /// <param name="isFirstSiteCategory">Indicates whether the site are present in same panel view.</param>
        private void AddSiteHeadingToSettingsPanelForPinAware(
            ISettingsPanelViewModelAttributeBuilder builder,
            IChannel channel,
            bool isFirstSiteCategory)
        {
            // Unconnected channels produce an empty heading, and no row is added for them.
            var pinSiteHeadingString = GetPinSiteHeadingString(channel);
            if (string.IsNullOrEmpty(pinSiteHeadingString))
            {
                return;
            }

            builder.AddSubheaderRow(
                    pinSiteHeadingString,
                    isFirstSiteCategory);
        }

        #endregion
    }
}
