using Newtonsoft.Json.Linq;
using NationalInstruments.Core;
using NationalInstruments.DataManagement;
using NationalInstruments.Semiconductor.Specifications;
using NationalInstruments.SourceModel;
using NationalInstruments.InstrumentFramework.EventTracing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using InstrumentName = NationalInstruments.InstrumentFramework.Resources.Strings;
using static NationalInstruments.InstrumentFramework.StringExtensions;
using System.Text.RegularExpressions;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Base class for hardware channels, which are channels that are capable of interfacing with hardware.
    /// These may be ordinary instrument channels, or physical channels, or a combination.
    /// 
    /// Contains a Source attribute which is used to determine what source of physical or software channel
    /// to bind this channel to.
    /// </summary>
    public abstract partial class HardwareChannel<TDriverOperationsType, TDeviceCapabilities> : BaseChannel, IHardwareChannel
        where TDriverOperationsType : class, IDriverOperations
        where TDeviceCapabilities : class, IDeviceCapabilities
    {
        #region Members
        /// <summary>
        /// Exchanges the shared pin/site configuration first and then lets the derived channel
        /// exchange its own settings. The same call is used for export and import; export is true
        /// when writing out.
        /// </summary>
        protected override void ExchangeChannelConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            var oldChannel = Source.CurrentValue;
            if (Source.CurrentValue != oldChannel)
            {
                UpdateModelNames();
            }
            PinSiteConfiguration.ExchangeConfiguration(lexicon, container, export);

            // On import only, the alias is reapplied so that the pin-aware alias reflects the
            // pin/site values just read.
            if (!export)
            {
                PinSiteConfiguration.UpdateAliasForPinAware(Alias);
            }

            ExchangeHardwareChannelConfiguration(lexicon, container, export);
        }

        /// <summary>
        /// Ensures the <see cref="ICachedSerializable.CachedAlias"/> of the
        /// Pin Site Configuration exposure is updated when not using the Pin Map service.
        /// </summary>
        private void UpdatePinSiteCachedAlias()
        {
            // When a valid pin map file is loaded, the pin map service owns the cached alias, so
            // it is only overwritten here when no valid pin map is in use.
            if (!PinMapService.FileIsValid)
            {
                PinSiteConfiguration.CachedAlias.CurrentValue = Alias.CurrentValue;
            }
        }
        #endregion // Members

        /// <summary>
        /// Base attributes are listed first, then the pin/site ones, then the derived channel's
        /// own. Every attribute that must stay in step across synchronized channels has to appear
        /// in this list.
        /// </summary>
        protected override IEnumerable<IAttribute> CollectSynchronizedChannelAttributes()
        {
            var attributes = new List<IAttribute>
            {
                Pinout,
                DeviceModelName,
                AccessoryModelName,
                ProductIdentifier,
                SupportedSources
            };
            attributes.AddRange(PinSiteConfiguration.CollectSynchronizedPinSiteConfigurationAttributes());
            attributes.AddRange(CollectSynchronizedHardwareChannelAttributes());
            return attributes;
        }

        protected abstract IEnumerable<IAttribute> CollectSynchronizedHardwareChannelAttributes();

        /// <summary>
        /// Applied to sources in the compatible list. When it returns true, the source is marked
        /// recommended even if another channel is already using it.
        /// </summary>
        protected abstract Predicate<string> ShouldConsiderSource { get; }
        /// <summary>
        /// When true, a rename is ignored unless the renamed device's product identifier equals
        /// this channel's.
        /// </summary>
        protected abstract bool PreventRenamesWhenPidsAreDifferent { get; }
        /// <summary>
        /// When false, a rename only applies if the channel's current source is on the renamed
        /// device.
        /// </summary>
        protected abstract bool UpdateSourceDropDownOnForceRename { get; }
        protected IEnumerable<string> ActiveSources => ChannelCollection.ActiveSources;
        private ISet<string> AvailableCompatibleSources { get; set; }
        /// <summary>
        /// Updates the pinout to the help source of the specified channel source.
        /// </summary>
        /// <param name="source">
        /// The channel source whose pinout help source is loaded.
        /// </param>
        public void UpdatePinoutHelpSourceForChannelSource(string source)
        {
            var updatedHelpSource = DeviceCapabilities.GetPinoutHelpSourceForChannelSource(source);
            Pinout.CurrentValue = updatedHelpSource;
        }
        #region Source Helpers
        public IStringAttribute DeviceModelName { get; }
        public IStringAttribute AccessoryModelName { get; }
        public IPinoutAttribute Pinout { get; }

        /// <summary>
        /// Determines whether the driver supports the device in a certain configuration.
        /// </summary>
        /// <value>
        /// It stores the information to validate a source.
        /// </value>
        public TDeviceCapabilities DeviceCapabilities { get; private set; }

        /// <summary>
        /// All of the sources that this device that could possibly support.
        /// </summary>
        public IArrayAttribute<string> SupportedSources { get; set; }
        #endregion
        /// <summary>
        /// Duplication needs at least one compatible source that no active channel is using yet.
        /// </summary>
        public override bool CanDuplicate => GetAvailableCompatibleSources(false, true).Any();

        protected abstract void ExchangeHardwareChannelConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);
        protected HardwareChannel(HardwareChannelConstructorParameters<TDeviceCapabilities> parameters) : base(parameters)
        {
            DeviceModelName = AttributeFactory.CreateStringAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource(this, nameof(DeviceModelName)),
                string.Empty);

            AccessoryModelName = AttributeFactory.CreateStringAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource(this, nameof(AccessoryModelName)),
                string.Empty);

            // Hardware channels cannot rely on the pin map source to update the pinout attribute because
            // all site-aware sources will be remapped regardless of whether the pin map source
            // contains an entry specifying a help source for that particular channel.
            Pinout = AttributeFactory.CreatePinoutAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource());

            // Starts empty. RefreshSourceLists fills it with GetSupportedSources intersected with
            // the capabilities' sources.
            SupportedSources = AttributeFactory.CreateArrayAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateThenResume,
                null,
                new string[0]);

            DeviceCapabilities = parameters.Capabilities;
        }

        /// <summary>
        /// The source lists are refreshed first, because choosing a fallback source and building
        /// the enum both read SupportedSources and AvailableCompatibleSources.
        /// </summary>
        protected IEnumAttribute<string> CreateSourceAttribute(string source, UpdateBehavior updateBehavior)
        {
            RefreshSourceLists();
            IDictionary<string, IEnumValueInformation> supportedSources;
            // An empty source is always replaced. An unsupported source is replaced only when
            // automatic switching is allowed; otherwise it is kept as given.
            if (String.IsNullOrEmpty(source) || !(SupportedSources.CurrentValue.Contains(source) || !AllowAutomaticSourceSwitchWhenSourceUnsupported))
            {
                // Starting from the last active source spreads new channels across sources instead
                // of stacking them on the first one.
                var lastActiveSource = ChannelCollection.ActiveSources.LastOrDefault();
                if (lastActiveSource != null || DeviceCapabilities.Sources.Any())
                {
                    source = GetNextSource(lastActiveSource);
                }
                else
                {// PCI device in Unknown State without active sources, etc. NULL should be possible but isn't supported inside Sculpture
                    // With no active sources and no device sources, the alias is used as the
                    // source so the value is never null.
                    source = Alias.CurrentValue;
                }
            }
            using (var notificationHandler = new SourceSearchNotificationHandler())
            {
                // creatingNewChannel is true here, so an available but incompatible source is kept
                // rather than moved.
                supportedSources = GetSupportedEnumValuePairs(ref source, AllowAutomaticSourceSwitchWhenSourceUnsupported, notificationHandler, true);
            }
            IEnumAttribute<string> result = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                updateBehavior,
                new HelpSource(this, "Channel"),
                supportedSources,
                source);
            // The product identifier follows the chosen source. A source with no identification
            // entry gets the unknown identifier.
            UpdateProductIdentifierIfNeeded(source);
            return result;
        }

        /// <summary>
        /// Builds the source enum in groups: Available (compatible), Other (supported but not
        /// compatible), Unsupported (present on the device but not supported), and Missing for a
        /// desired source that exists nowhere. desiredSource may be replaced with the next free
        /// source. The three groups are disjoint by construction, so Add does not throw on
        /// duplicates.
        /// </summary>
        private IDictionary<string, IEnumValueInformation> GetSupportedEnumValuePairs(ref string desiredSource, bool findNextAvailableSourceIfNecessary, SourceSearchNotificationHandler notificationHandler, bool creatingNewChannel)
        {
            IDictionary<string, IEnumValueInformation> supportedSources = new Dictionary<string, IEnumValueInformation>();
            var availableSources = new HashSet<string>(GetAvailableSources());
            var activeSources = new HashSet<string>(ActiveSources);
            if (!availableSources.Contains(desiredSource))
            {
                InstrumentFrameworkEventSource.Log.DesiredSourceNotInAvailableSources(desiredSource);
            }
            foreach (var source in AvailableCompatibleSources)
            {
                // A compatible source is recommended when ShouldConsiderSource accepts it or when
                // no active channel is using it yet.
                var isRecommended = ShouldConsiderSource(source) || !activeSources.Contains(source);
                supportedSources.Add(source, GetEnumValueForSource(source, isRecommended, EnumGroup.Available));
            }
            var otherSupportedSources = SupportedSources.CurrentValue.Except(AvailableCompatibleSources);
            var otherAvailableSources = availableSources.Except(AvailableCompatibleSources).Except(SupportedSources.CurrentValue);
            foreach (var source in otherSupportedSources)
            {
                supportedSources.Add(source, GetEnumValueForSource(source, false, EnumGroup.Other));
            }
            foreach (var source in otherAvailableSources)
            {
                supportedSources.Add(source, GetEnumValueForSource(source, false, EnumGroup.Unsupported));
            }
            // A desired source that is already compatible is left as it is; only the other cases
            // need handling.
            if (!AvailableCompatibleSources.Contains(desiredSource))
            {
                // Valid, but in the wrong place (since it is available compatible it is definitely ok to have multiple channels use the same source).
                if (availableSources.Contains(desiredSource))
                {
                    // For a channel being created, the caller has already chosen the source, so it
                    // is left as it is.
                    if (!creatingNewChannel)
                    {
                        if (findNextAvailableSourceIfNecessary)
                        {
                            desiredSource = GetNextSource();
                        }
                        else
                        {
                            notificationHandler.Notification = SourceSearchNotification.DeviceAvailableButUnsupported;
                        }
                    }
                }
                else // totally missing from/nonexistent in this context.
                {                                                                        
                    // Remove comes before Add so that a desired source already listed is regrouped
                    // as Missing, and Add does not throw.
                    supportedSources.Remove(desiredSource);
                    supportedSources.Add(desiredSource, GetEnumValueForSource(desiredSource, false, EnumGroup.Missing));
                }
            }
            return supportedSources;
        }

        /**
         * Create a new channel that is a clone of an existing channel.
         */
        protected HardwareChannel(HardwareChannel<TDriverOperationsType, TDeviceCapabilities> clone, IChannelCollection channelCollection) : base(clone, channelCollection)
        {
            DeviceModelName = clone.DeviceModelName.Duplicate();
            AccessoryModelName = clone.AccessoryModelName.Duplicate();
            Pinout = clone.Pinout.Duplicate();
            DeviceCapabilities = clone.DeviceCapabilities;
            SupportedSources = clone.SupportedSources.Duplicate();
        }

        #region Configuration

        /// <summary>
        /// Configures a channel to use a single source. <seealso cref="InstrumentFramework.Source"/>
        /// </summary>
        /// <param name="driverOperations">The driver operations used to optimize configuration time</param>
        /// <param name="updateInformation">Contains update information if not null, or provides the smallest set of attributes needed if null.</param>
        /// <param name="preferredSessionType">The session type preferred on this configure call.
        /// This session type is the one that should be used when a device isn't
        /// in a state that supports the requested session type (for example, a device
        /// that wants only simulated sessions but is in a live state or vice versa).</param>
        public void Configure(TDriverOperationsType driverOperations, IUpdateInformation updateInformation, SessionType preferredSessionType)
        {
            // A device that is not live can only open simulated sessions, whatever type was
            // requested.
            SessionType sessionType = DevicePresence != DevicePresence.Live ?
                SessionType.SimulatedOnly :
                preferredSessionType;
            using (var notificationHandler = new SourceSearchNotificationHandler())
            {
                ConfigureChannel(driverOperations, notificationHandler, updateInformation, sessionType);
            }
            // The Alias behaves slightly different from a GOP,
            // because it is derived from Name.CacheableAlias,
            // and shouldn't have to be "Dirty" marked when it is dirty.
            // However, the PinMapSource shouldn't automatically update the Alias before
            // updating that value, or we have to preserve different handling for Alias versus a GOP during
            // pin map source update code, and performance will also suffer.
            // We need to update the cached alias value when the hardware has loaded, but not when
            // deserializing configuration.
            if (updateInformation?.ChangedDriverAttributes.Contains(Alias) == true)
            {
                UpdatePinSiteCachedAlias();
            }
        }
        protected abstract void ConfigureChannel(TDriverOperationsType driverOperations, SourceSearchNotificationHandler handler, IUpdateInformation updateInformation, SessionType preferredSessionType);
        #endregion
        #region IDeviceDiscoveryObserver Members
        public virtual IDeviceDiscoveryNotificationFilter NotificationFilter => DeviceDiscoveryNotificationFilter.AlwaysNotifyAlwaysClearAndUpdateThenResume;
        public void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation discoveredDeviceInformation)
        {
            OnDiscoveredDevicesChanged();
        }
        public void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation)
        {
            OnDiscoveredDevicesChanged();
        }
        public virtual void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation, string oldName, string newName)
        {
            // The product identifier is compared as long, so the unsigned value is cast to match.
            if (PreventRenamesWhenPidsAreDifferent && ProductIdentifier.CurrentValue != (long)renamedDeviceInformation.ProductIdentifier)
            {
                return;
            }

            // Without force renames, a rename of a device this channel does not use is ignored.
            if (!UpdateSourceDropDownOnForceRename && !StringExtensions.GetDeviceNameFromChannelSource(Source.CurrentValue).Equals(oldName))
            {
                return;
            }

            var sourceChanged = false;
            var newCurrentSource = Source.CurrentValue;
            // The pattern matches the old device name at the start of a source followed by one or
            // more slashes. For example, oldName "Dev1" matches "Dev1/ai0". The name is not
            // escaped, so regex metacharacters in it are read as pattern syntax.
            var deviceNameRegexPattern = string.Format("^({0})\\{1}+", oldName, '/');
            if (Regex.Match(newCurrentSource, deviceNameRegexPattern).Success)
            {
                sourceChanged = true;
                newCurrentSource = newCurrentSource.ReplaceFirstMatch(oldName, newName);
            }

            var newSupportedSources = new Dictionary<string, IEnumValueInformation>();
            // Every enum entry whose device prefix matches is rewritten, and its enabled state,
            // icon and group are kept. If two keys end up equal after the rename, only the first
            // one is kept.
            foreach (var supportedSource in Source.SupportedEnumValueInformationPairs)
            {
                var newEnumValue = supportedSource.Key;
                var oldInfo = supportedSource.Value;
                if (Regex.Match(newEnumValue, deviceNameRegexPattern).Success)
                {
                    sourceChanged = true;
                    newEnumValue = newEnumValue.ReplaceFirstMatch(oldName, newName);
                }
                // Create EnumValueInformation copying the information from oldInfo if does not exist in the supportedSources dictionary
                if(!newSupportedSources.ContainsKey(newEnumValue))
                {
                     newSupportedSources.Add(newEnumValue,
                        new EnumValueInformation
                        {
                            ValueAsString = newEnumValue,
                            Enabled = oldInfo.Enabled,
                            Icon = oldInfo.Icon,
                            Group = oldInfo.Group
                        });
                }
               
            }
            // Nothing is touched when no source names the old device, which avoids marking the
            // document dirty.
            if (!sourceChanged)
            {
                return;
            }

            Source.UpdateSupportedEnumValueInformationPairsAndValue(newSupportedSources, newCurrentSource);
            OnDiscoveredDevicesChanged();
        }
        public void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation)
        {
            OnDiscoveredDevicesChanged();
        }
        public void OnDiscoveredDevicesChanged()
        {
            using (var notificationHandler = new SourceSearchNotificationHandler())
            {
                // Switching is controlled by the configured preference, unlike the parameterless
                // overload, which always switches.
                UpdateSourceAttribute(AllowAutomaticSourceSwitchWhenSourceUnsupported, notificationHandler);
                OnDiscoveredChannelsChanged();
            }
        }
        /// <summary>
        /// Updates the source enum for discovered devices and their channels, moving to the next available source if necessary.
        /// </summary>
        protected void UpdateSourceAttribute()
        {
            using (var notificationHandler = new SourceSearchNotificationHandler())
            {
                UpdateSourceAttribute(true, notificationHandler);
            }
        }
        /// <summary>
        /// Updates the source enum for discovered devices and their channels.
        /// </summary>
        /// <param name="findNextAvailableSourceIfNecessary">
        /// When an available source is not compatible, this determines whether we should move to another source automatically or alert the user via notification.
        /// If the user has requested that their selected source be available, we should not automatically change pins. Notifications should be enough to alert the user.
        /// Otherwise, unless the user disallows this behavior via the environment variable (used predominantly for testing), we should just find something they can use. (CAR 377839)
        /// This is also used for programmatic channel additions which we never want to encourage device conflicts for.
        /// </param>
        /// <param name="notificationHandler">The notification handler to set.</param>
        protected void UpdateSourceAttribute(bool findNextAvailableSourceIfNecessary, SourceSearchNotificationHandler notificationHandler)
        {
            RefreshSourceLists();

            string currentSource = Source.CurrentValue;
            IDictionary<string, IEnumValueInformation> enumerationValues = GetSupportedEnumValuePairs(
                ref currentSource,
                findNextAvailableSourceIfNecessary,
                notificationHandler,
                false);

            Source.UpdateSupportedEnumValueInformationPairsAndValue(enumValueInformationPairs: enumerationValues, updatedValue: currentSource);
            UpdateProductIdentifierIfNeeded(Source.CurrentValue);
            UpdateModelNames();
        }// end UpdateSourceAttribute
        /// <summary>
        /// With no active source given, the first compatible source not in use is returned,
        /// otherwise the last compatible one. If there are no compatible sources, the first
        /// supported source is returned, which throws when that list is empty too. With an active
        /// source given, the search rotates forward from just after it and wraps around.
        /// </summary>
        private string GetNextSource(string activeSource = null)
        {
            var availableCompatibleSources = AvailableCompatibleSources.ToList();
            if (activeSource == null)
            {
                // this shouldn't ever happen, by throwing or not. So, we want a non-null source so we just throw an InvalidOperationException for not such element called "First". So, Let's not throw caching process behind a possible null reference
                if (!availableCompatibleSources.Any())
                {                    
                    return SupportedSources.CurrentValue.First();
                }
                // desire the first source that is not active if one exists.
                if (availableCompatibleSources.Any(s => !ChannelCollection.ActiveSources.Contains(s)))
                {
                    return availableCompatibleSources.First(s => !ChannelCollection.ActiveSources.Contains(s));
                }
                // fallback option is to move forward through the list of sources
                return availableCompatibleSources.Last();                
            }
            // continue rotating through options, avoiding repeats until we exhaust options at some point.
            var nextSource = String.Empty;
            // IndexOf returns -1 for an unknown source, so the search then starts at index 0.
            var nextSourceIndex = availableCompatibleSources.IndexOf(activeSource) + 1;
            var iteration = 0;
            // If every compatible source is in use, the loop ends and the last candidate checked
            // is returned. If the list is empty, the result is the empty string.
            while (iteration < availableCompatibleSources.Count)
            {
                nextSource = availableCompatibleSources[nextSourceIndex % availableCompatibleSources.Count];
                if (!ChannelCollection.ActiveSources.Contains(nextSource))
                {
                    break;
                }
                iteration++;
                nextSourceIndex++;
            }
            return nextSource;
        }
        public virtual bool MatchesPinMapConnection(IConnection connection)
        {
            string expectedName = connection.Instrument.GetResourceName();
            string expectedChannel = connection.Channel;
            var currentSource = Source.CurrentValue;
            // Device and channel names are compared without regard to case.
            return StringExtensions.GetDeviceNameFromChannelSource(currentSource).Equals(expectedName, StringComparison.OrdinalIgnoreCase) && StringExtensions.GetChannelNameFromChannelSource(currentSource).Equals(expectedChannel, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        /// <summary>
        /// This is an alternative for CreateOrReplace in the scenario where the
        /// device has gone missing and we'd like to connect it to another source.
        /// </summary>
        public void RelinkSource(string newSourceName)
        {
            using (var notificationHandler = new SourceSearchNotificationHandler())
            {
                // device might come back online and support more sources for each channel, so might as well
                // update this attribute whenever possible.
                SupportedSources.CurrentValue = new HashSet<string>(DeviceCapabilities.Sources).ToArray();
                AvailableCompatibleSources = new HashSet<string>(GetAvailableCompatibleSources(true, false));
                string workingSource = newSourceName;
                IDictionary<string, IEnumValueInformation> enumerationValues = GetSupportedEnumValuePairs(
                    ref workingSource,
                    AllowAutomaticSourceSwitchWhenSourceUnsupported,
                    notificationHandler,
                    false);
                Source.UpdateSupportedEnumValueInformationPairsAndValue(enumerationValues, workingSource);
            }            
        }

        /// <summary>
        /// Updates the source enum and pinout for discovered devices and their channels.
        /// </summary>
        /// <remarks>
        /// It is common for this to be called when the source does not match, so we use an
        /// "only call update if value differs" approach to prevent unnecessary dirtying.
        /// </remarks>
        public void UpdateSourceAttributeIfDeviceNotFound()
        {
            // Only useful for Device Not Found error, ProductId == 0xFFFFF002

            // DeviceNotFound situations are now more nuanced 
            // and can be resolved by the RelinkChannels dialog.
            if (ProductIdentifier.CurrentValue == 0xFFFFF002)
            {
                RefreshSourceLists();
                // A channel whose device was not found is moved to the next compatible source
                // rather than kept on its old one.
                string initialWorkingSource = this.GetNextSource();
                IDictionary<string, IEnumValueInformation> enumerationValues = GetSupportedEnumValuePairs(
                    ref initialWorkingSource,
                    true,
                    new SourceSearchNotificationHandler(),
                    false);

                Source.UpdateSupportedEnumValueInformationPairsAndValue(enumValueInformationPairs: enumerationValues, updatedValue: initialWorkingSource);
                UpdateProductIdentifierIfNeeded(Source.CurrentValue);
            }
        }
        #region Documentation Helpers

        /// <summary>
        /// Creates view model attributes to be placed under the documentation group when creating
        /// the tier 1 settings panel view model.
        /// </summary>
        protected IEnumerable<IViewModelAttribute> CreateDocumentationGroupViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            return new List<IViewModelAttribute>
            {
                Pinout.CreatePinoutViewModelAttribute(instrument, parent, InstrumentName.Pinout)
            };
        }
        #endregion

        #region Driver Helpers
        public void AddChannelNameToTier1SettingsPanel(ISettingsPanelViewModelAttributeBuilder builder)
        {
            builder.AddItem(Alias.CreateReadOnlyStringViewModelAttribute(builder.AttributeUpdater, builder.Parent, string.Empty, StringControlType.TextBox, ViewModelAttributeOptions.UseCurrentValueAsTooltip | ViewModelAttributeOptions.TextTrimmingCenterEllipsis));
        }

        protected void UpdateProductIdentifierIfNeeded(string newSource)
        {
            // An 'Unknown' product identifier
            // 0xFFFFF002
            const long unknownHardwareIId = 0xFFFFF002;
            var newProductIdentifier = unknownHardwareIId;
            // Source names are matched with ordinal, case-sensitive equality.
            var sourceIdentification = DeviceCapabilities.SourceIdentificationInformations.Where(sourceIdInfo => sourceIdInfo.Source.Equals(newSource));

            if (sourceIdentification.Any())
            {
                newProductIdentifier = (long)sourceIdentification.First().ProductIdentifier;
            }

            // Avoid Dirty Marking when not needed per CAR 361650
            // This allows an already loaded chassis with at least one
            // loaded module to avoid scenarios of being dirty marked
            // without any prompt to the user of no device not found chassing. 
            if (ProductIdentifier.CurrentValue == unknownHardwareIId || ProductIdentifier.CurrentValue != newProductIdentifier)
            {
                ProductIdentifier.CurrentValue = newProductIdentifier;
            }
        }

        protected virtual void FilterAvailableCompatibleSources(ref List<string> availableCompatibleSources)
        {
            // NOP
        }

        protected void RemoveAllSourcesForDeviceIfMissing(ref List<string> availableCompatibleSources)
        {
            // PXI Modules are highly optimized, remove their sources here for now.
            if (DevicePresence == DevicePresence.Missing)
            {// remove all sources for the given device, as we aren't requesting new channels/traces for devices that don't exist.
                var currentDeviceName = StringExtensions.GetDeviceNameFromChannelSource(Source.CurrentValue);
                // All sources on the missing device are dropped, because new channels are not
                // placed on a device that does not exist.
                availableCompatibleSources = availableCompatibleSources.Where(source => !currentDeviceName.Equals(StringExtensions.GetDeviceNameFromChannelSource(source))).ToList();
            }
        }

        protected virtual IEnumerable<string> GetAvailableSources()
        {
            return DeviceCapabilities.Sources;
        }

        protected IEnumerable<string> GetAvailableNonMissingSources()
        {
            IEnumerable<string> availableSources = DeviceCapabilities.Sources;
            if (DevicePresence == DevicePresence.Missing)
            {// remove all sources for the given device, as we aren't requesting new channels/traces for devices that don't exist.
                var currentDeviceName = StringExtensions.GetDeviceNameFromChannelSource(Source.CurrentValue);
                availableSources = availableSources.Where(source => !currentDeviceName.Equals(StringExtensions.GetDeviceNameFromChannelSource(source)));
            }
            return availableSources.ToList();
        }

        private void RefreshSourceLists()
        {
            SupportedSources.CurrentValue = new HashSet<string>(GetSupportedSources().Intersect(DeviceCapabilities.Sources)).ToArray();
            AvailableCompatibleSources = new HashSet<string>(GetAvailableCompatibleSources(true, false));
        }

        private void UpdateModelNames()
        {
            string deviceModelName;
            string accessoryModelName;
            DeviceCapabilities.GetModelNamesForSource(Source.CurrentValue, out deviceModelName, out accessoryModelName);
            DeviceModelName.CurrentValue = deviceModelName;
            AccessoryModelName.CurrentValue = accessoryModelName;
        }

        protected abstract IEnumerable<string> GetSupportedSources();

        private IEnumerable<string> GetAvailableCompatibleSourcesForSupportedSources(IEnumerable<string> supportedSources, bool returnAllSourcesForSingleChannel)
        {
            // Identification information is gathered from every hardware channel in the
            // collection, not only this one.
            List<SourceIdentificationInformation> sourceIdentificationInformations = ChannelCollection.HardwareChannels.Select(channel => channel.SourceIdInfo).ToList();

            // HardwareChannel attribute will be created and Devices will be independently
            // located before those attributes are updated. This  may lead to unavailable (None)
            // source information. When this case occurs, use what what currently supported.
            if (sourceIdentificationInformations.Any())
            {
                IEnumerable<string> sources = DeviceCapabilities.GetAvailableCompatibleSources(sourceIdentificationInformations, returnAllSourcesForSingleChannel);
                // The capability result is intersected with the supported list, so the result
                // never contains a source that is not supported.
                return supportedSources.Intersect(sources);
            }
            return supportedSources;
        }

        private IEnumerable<string> GetAvailableCompatibleSources(bool returnAllSourcesForSingleChannel, bool removeActiveSources)
        {
            var availableCompatibleSources = GetAvailableCompatibleSourcesForSupportedSources(SupportedSources.CurrentValue, returnAllSourcesForSingleChannel).ToList();
            if (removeActiveSources)
            {
                // clone this collection to avoid a potential "InvalidListOperationException"
                foreach (String activeSource in ActiveSources.ToList())
                {
                    availableCompatibleSources.Remove(activeSource);
                }
            }
            this.FilterAvailableCompatibleSources(ref availableCompatibleSources);
            return availableCompatibleSources;
        }
        #endregion
        #region Pin Maps
        public override IPinSiteConfiguration PinSiteConfiguration { get; protected set; }
        /// <summary>
        /// Allow devices that aren't mapped to different sites/pins to carry through.
        /// These may be PXI resources used for timebase settings.
        /// </summary>
        public override bool MatchesUserFilter => !PinMapService.FileIsValid
            || (PinSiteConfiguration.MappedToCurrentlySelectedSite && PinSiteConfiguration.IsPinSelected.CurrentValue);
        public override void OnPinSiteAwarePreferencesChanged(object sender)
        {
            PinSiteConfiguration.Update(this);
            PinSiteConfiguration.UpdateAliasForPinAware(Alias);
            // HWfyi cluster will rebuild chart series using the user filtered channel result
            // when this value changes, which may be seen as hardware that is filtered becoming
            // "unfiltered" or loaded with a full settings panel and a configured hardware channel.
            PlotVisible.CurrentValue = MatchesUserFilter;
        }
        public override void OnSiteFilterSettingsChanged(object sender, int chosenSite)
        {
            PinSiteConfiguration.UpdateChosenSite(chosenSite);
            PinSiteConfiguration.UpdateAliasForPinAware(Alias);
            // HWfyi cluster will rebuild chart series using the user filtered channel result
            // when this value changes, which may be seen as hardware that is filtered becoming
            // "unfiltered" or loaded with a full settings panel and a configured hardware channel.
            PlotVisible.CurrentValue = MatchesUserFilter;
        }
        public override void OnIsPinSelectedChanged(bool isPinSelected)
        {
            PinSiteConfiguration.UpdateIsPinSelected(isPinSelected);
            // HWfyi cluster will rebuild chart series using the user filtered channel result
            // when this value changes, which may be seen as hardware that is filtered becoming
            // "unfiltered" or loaded with a full settings panel and a configured hardware channel.
            PlotVisible.CurrentValue = MatchesUserFilter;
        }
        #endregion Pin Maps

        public virtual IEnumerable<IAttributeDisplayInformation> CollectAttributesForTestStandExport()
        {
            return Enumerable.Empty<IAttributeDisplayInformation>();
        }
    }
}
