using Newtonsoft.Json.Linq;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Internal.Attributes;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Base memento for all instruments.
    /// </summary>
    public abstract class BaseInstrumentMemento : IInstrumentMemento, IConfigurationExchange
    {
        /// <summary>
        /// Sampling rate sent to Channel Queue Manager for use when a channel is in an on demand (rate is zero) state.
        /// </summary>
        protected const double OnDemandSamplingRate = 500.0;

        /// <summary>
        /// Minimum channel throughput that should be specified as create configiguration property for Channel Queue Manager.
        /// </summary>
        protected const double MinimumThroughput = 0.0005;

        /// <summary>
        /// This is the default device-event filter returned by NotificationFilter, unless a
        /// subclass overrides FilterForDeviceEvents.
        /// </summary>
        private readonly IDeviceDiscoveryNotificationFilter _defaultFilterForDeviceEvents = DeviceDiscoveryNotificationFilter.AlwaysNotifyAlwaysClearAndUpdateThenResume;
        /// <summary>
        /// List of attribute sources.
        /// </summary>
        private readonly IList<IAttributeSource> _attributeSources = new List<IAttributeSource>();
        /// <summary>
        /// This lock is held between GuardStateChangeWatcher and disposal of its result.
        /// </summary>
        private readonly object _stateChangeWatcherLock = new object();

        /// <summary>
        /// This is the next index tried for a new channel name. It advances past any names already
        /// taken, so repeated creation does not rescan from zero.
        /// </summary>
        private int _channelIndexHint;
        /// <summary>
        /// This cache is rebuilt by SynchronizedAttributes whenever either dirty flag is set.
        /// </summary>
        private IReadOnlyCollection<IAttribute> _synchronizedAttributes;
        /// <summary>
        /// This map is derived from the channels. A null value means it must be rebuilt, and it is
        /// cleared whenever the synchronized list is rebuilt.
        /// </summary>
        private Dictionary<IAttribute, IChannel> _attributesToChannels;

        /// <summary>
        /// This is compared with the current monitor mode so access modifiers are only reapplied
        /// when the mode actually changes.
        /// </summary>
        private MonitorMode _previousMonitorMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseInstrumentMemento"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="monitorMode">The monitor mode.</param>
        /// <param name="channelQueueManager">The channel queue manager.</param>
        /// <param name="displaySettings">The display settings.</param>
        /// <param name="debugConfiguration">The debug configuration.</param>
        /// <param name="driverAttributeFactory">The driver attribute factory.</param>
        /// <param name="nameValidator">A name validator.</param>
        /// <param name="instrumentServices">The core instrument services</param>
        /// <param name="deviceManager">The device manager.</param>
        protected BaseInstrumentMemento(
            string name,
            MonitorMode monitorMode,
            IChannelQueueManager channelQueueManager,
            IDisplaySettings displaySettings,
            IDebugConfiguration debugConfiguration,
            IDriverAttributeFactory driverAttributeFactory,
            INameValidator nameValidator,
            IQueryService instrumentServices,
            IDeviceManager deviceManager)
        {
            InstrumentServices = instrumentServices;
            // The constructor uses First(), so it throws if the services expose no pin map
            // service.
            PinMapService = InstrumentServices.QueryService<IPinMapService>().First();
            // The server is taken from the device manager's preferred devices, then from any
            // device, then the default.
            GrpcDeviceServerIdentifier preferredServer = GetPreferredServer(deviceManager);
            Server = new GrpcDeviceServerIdentifierAttribute(preferredServer);
            Name = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.ClearAndUpdateThenResume, new HelpSource("BaseInstrumentMemento.Name"), name);
            MonitorMode = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("BaseInstrumentMemento.MonitorMode"),
                new Dictionary<MonitorMode, string>
                {
                    { Converters.MonitorMode.ControllerMode, Strings.ControllerMode },
                    { Converters.MonitorMode.MonitorMode, Strings.MonitorMode }
                },
                monitorMode);
            DebugStatus = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("BaseInstrumentMemento.DebugStatus"),
                new Dictionary<DebugStatus, string>
                {
                    { Converters.DebugStatus.ActivelyDebugging, Strings.ActivelyDebugging },
                    { Converters.DebugStatus.NotDebugging, Strings.NotDebugging }
                },
                Converters.DebugStatus.NotDebugging);
            ConnectionStatus = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("BaseInstrumentMemento.ConnectionStatus"),
                new Dictionary<ConnectionStatus, string>
                {
                    // Valid states we expect from the dictionary are Disconnected and Active
                    { Converters.ConnectionStatus.Disconnected, "Disconnected".NotLocalized() },
                    { Converters.ConnectionStatus.Active, "Active".NotLocalized() },
                }, Converters.ConnectionStatus.Active);
            // Configuration starts as the lexicon's empty JSON string rather than null.
            Configuration = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.ClearAndUpdateThenResume, new HelpSource("BaseInstrumentMemento.Configuration"), BaseLexicon.EmptyJsonString);
            ChannelQueueManager = channelQueueManager;
            DisplaySettings = displaySettings;
            DebugConfiguration = debugConfiguration;
            DriverAttributeFactory = driverAttributeFactory;
            NameValidator = nameValidator;

            // Both dirty flags start true, so the first read of SynchronizedAttributes builds the
            // list.
            UpdateSynchronizedAttributes = true;
            HasAttributeSourcesChanged = true;

            // Constructing the memento always sets ChosenSite to this fixed value; it is only
            // changed through the public setter.
            ChosenSite = -32768;
            IsInteractionEnabled = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateThenResume, new HelpSource("BaseInstrumenMemento.IsInteractionEnabled"), true);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Definition is read only when the services object is also an IInstrument. Otherwise
            // the model name is empty.
            string modelName = (InstrumentServices as IInstrument)?.Definition?.Name.Last ?? string.Empty;
            return $"Memento: Name = \"{Name.CurrentValue}\", Definition = \"{modelName}\", Type = \"{GetType().FullName}\"";
        }

        /// <inheritdoc/>
        public IReadOnlyCollection<IAttribute> SynchronizedAttributes
        {
            get
            {
                // If we need to update the list (base classes control this,) then do so now.
                if (UpdateSynchronizedAttributes || HasAttributeSourcesChanged)
                {
                    // The list is rebuilt whenever a subclass sets UpdateSynchronizedAttributes or
                    // a source was added or removed. The attribute-to-channel map is cleared in
                    // the same step so it is rebuilt against the new sources.
                    _synchronizedAttributes = CollectBaseSynchronizedAttributes();
                    UpdateSynchronizedAttributes = false;
                    HasAttributeSourcesChanged = false;
                    _attributesToChannels = null;
                }

                return _synchronizedAttributes;
            }
        }

        /// <summary>
        /// Gets the GRPC server parameters.
        /// </summary>
        /// <value>
        /// The GRPC server parameters.
        /// </value>
        public GrpcDeviceServerIdentifierAttribute Server { get; }

        /// <inheritdoc/>
        public IStringAttribute Name
        {
            get;
            private set;
        }

        /// <inheritdoc/>
        public IEnumAttribute<MonitorMode> MonitorMode
        {
            get;
            private set;
        }

        /// <inheritdoc/>
        public IEnumAttribute<DebugStatus> DebugStatus
        {
            get;
            private set;
        }

        /// <inheritdoc/>
        public IStringAttribute Configuration
        {
            get;
            private set;
        }

        /// <inheritdoc/>
        public IList<IAttributeSource> AttributeSources
        {
            get
            {
                return _attributeSources;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<IChannel> Channels
        {
            get
            {
                // Channels are just the attribute sources that implement IChannel, in insertion
                // order. Adding or removing a channel therefore goes through AddAttributeSource or
                // RemoveAttributeSource.
                return _attributeSources.OfType<IChannel>();
            }
        }

        /// <inheritdoc/>
        public abstract bool CanAddChannel { get; }

        /// <inheritdoc/>
        public abstract bool CanRemoveChannel { get; }

        /// <inheritdoc/>
        public abstract bool CanEnableDisableChannel { get; }

        /// <inheritdoc/>
        public abstract string ChannelType { get; }

        /// <inheritdoc/>
        public abstract int PreferredNumberOfChannels { get; }

        /// <inheritdoc/>
        public IReadOnlyDictionary<IAttribute, IChannel> AttributesToChannels
        {
            get
            {
                // The map is built lazily and reset only when the synchronized list is rebuilt.
                // Reading SynchronizedAttributes after a source change is what invalidates it.
                if (_attributesToChannels == null)
                {
                    _attributesToChannels = new Dictionary<IAttribute, IChannel>();
                    foreach (var channel in Channels)
                    {
                        foreach (IAttribute attribute in channel.CollectSynchronizedAttributes())
                        {
                            // If two channels report the same attribute, the later channel in
                            // source order wins.
                            _attributesToChannels[attribute] = channel;
                        }
                    }
                }

                return _attributesToChannels;
            }
        }

        /// <inheritdoc cref="IInstrumentMemento.HardwareChannels"/>
        public IEnumerable<IHardwareChannel> HardwareChannels
        {
            get
            {
                return Channels.OfType<IHardwareChannel>();
            }
        }

        /// <inheritdoc/>
        public IEnumerable<ulong> ProductIdentifiers
        {
            get
            {
                // This gives one entry per distinct product identifier across all channels,
                // including channels that are not hardware channels.
                return Channels.Select(channel => (ulong)channel.ProductIdentifier.CurrentValue).Distinct();
            }
        }
        /// <inheritdoc cref="IInstrumentMemento.ActiveSources"/>
        public virtual IEnumerable<string> ActiveSources
        {
            get
            {
                return HardwareChannels.Select(c => c.Source.CurrentValue);
            }
        }

        /// <inheritdoc/>
        public IEnumerable<string> ActiveDevices
        {
            get
            {
                // Several channel sources can name the same device, so device names are
                // de-duplicated.
                return ActiveSources.Select(source => source.GetDeviceNameFromChannelSource()).Distinct();
            }
        }

        /// <inheritdoc/>
        public virtual IEnumerable<string> DevicesForPinMapMatching => ActiveDevices;

        /// <inheritdoc/>
        public IDeviceDiscoveryNotificationFilter NotificationFilter
        {
            get
            {
                return FilterForDeviceEvents;
            }
        }

        /// <inheritdoc/>
        public int InstrumentUpdateReferenceCount { get; private set; }

        /// <inheritdoc/>
        public IDisplaySettings DisplaySettings { get; private set; }

        /// <inheritdoc/>
        public IDebugConfiguration DebugConfiguration { get; private set; }

        /// <inheritdoc/>
        public IEnumAttribute<ConnectionStatus> ConnectionStatus { get; }

        /// <inheritdoc cref="IInstrumentMemento.ChosenSite"/>
        public int ChosenSite { get; set; }

        /// <inheritdoc cref="IInstrumentMemento.IsInteractionEnabled"/>
        public IBooleanAttribute IsInteractionEnabled { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [update sync attributes].
        /// </summary>
        /// <value><c>true</c> if [update sync attributes]; otherwise, <c>false</c>.</value>
        internal bool UpdateSynchronizedAttributes { get; set; }

        /// <summary>
        /// Gets the driver operations.
        /// </summary>
        /// <value>The driver operations.</value>
        internal IDriverOperations DriverOperations { get; private set; }

        /// <summary>
        /// Gets the validator used when validating names related to the instrument.
        /// </summary>
        protected INameValidator NameValidator { get; }

        /// <summary>
        /// Gets the channel queue manager.
        /// </summary>
        /// <value>The channel queue manager.</value>
        protected IChannelQueueManager ChannelQueueManager { get; private set; }

        /// <summary>
        /// Gets the driver attribute factory.
        /// </summary>
        /// <value>The driver attribute factory.</value>
        protected IDriverAttributeFactory DriverAttributeFactory { get; private set; }

        /// <summary>
        /// Gets the value indicating what we are interested in the the device manager.
        /// </summary>
        protected virtual IDeviceDiscoveryNotificationFilter FilterForDeviceEvents
        {
            get { return _defaultFilterForDeviceEvents; }
        }

        /// <summary>
        /// Gets a reference to the various instrument services that are provided.
        /// </summary>
        protected IQueryService InstrumentServices { get; }

        /// <inheritdoc cref="IInstrumentMemento.PinMapService"/>
        public IPinMapService PinMapService { get; }

        private bool HasAttributeSourcesChanged
        {
            get;
            set;
        }

        /// <summary>
        /// Collects only the attributes defined at the Instrument level that will be synchronized down.
        /// </summary>
        /// <returns>Attributes defined at the Instrument level that should be synchronized down.</returns>
        protected abstract IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Exchanges configuration information specific to this memento.
        /// </summary>
        /// <param name="lexicon">The lexicon to use when exchanging the configuration.</param>
        /// <param name="container">The json container to hold the configuration.</param>
        /// <param name="export">
        /// <see langword="true" /> if the memento should be exported to the configuration
        /// <see langword="false" /> if the memento should import from the configuration
        /// </param>
        protected abstract void ExchangeMementoConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);

        /// <inheritdoc/>
        public void Initialize(IDriverOperations driverOperations)
        {
            DriverOperations = driverOperations;
        }

        /// <inheritdoc />
        public void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation discoveredDeviceInformation)
        {
            foreach (IDeviceDiscoveryObserver observer in DeviceDiscoveryObservers)
            {
                observer.OnAddDevice(deviceManager, discoveredDeviceInformation);
            }
        }

        /// <inheritdoc />
        public void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation)
        {
            foreach (IDeviceDiscoveryObserver observer in DeviceDiscoveryObservers)
            {
                observer.OnRemoveDevice(deviceManager, removedDeviceInformation);
            }
        }

        /// <inheritdoc />
        public void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation, string oldName, string newName)
        {
            foreach (IDeviceDiscoveryObserver observer in DeviceDiscoveryObservers)
            {
                observer.OnRenameDevice(deviceManager, renamedDeviceInformation, oldName, newName);
            }
        }

        /// <inheritdoc />
        public void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation)
        {
            foreach (IDeviceDiscoveryObserver observer in DeviceDiscoveryObservers)
            {
                observer.OnUpdateDevice(deviceManager, updatedDeviceInformation);
            }
        }

        /// <inheritdoc/>
        public void DisableInstrumentUpdate()
        {
            // These two calls nest as a counter. Each Disable must be matched by one Enable; the
            // count is not clamped at zero.
            InstrumentUpdateReferenceCount++;
        }

        /// <inheritdoc/>
        public void EnableInstrumentUpdate()
        {
            InstrumentUpdateReferenceCount--;
        }

        /// <inheritdoc/>
        public void UpdateAttributeAccess(bool initialize)
        {
            MonitorMode monitorMode = MonitorMode.CurrentValue;
            // Access is recomputed only on a mode change or an explicit initialize.
            // UpdateAttributeAccessInternal below still runs on every call.
            if (_previousMonitorMode != monitorMode || initialize)
            {
                _previousMonitorMode = monitorMode;

                // The MonitorMode access modifier is added when in monitor mode and removed
                // otherwise, across all synchronized attributes.
                AttributeUtility.AddOrRemoveAccessModifiers(SynchronizedAttributes, AttributeAccessModifier.MonitorMode, monitorMode == Converters.MonitorMode.MonitorMode);

                // Aliases are locked when the mode and debug status count as monitoring, but not
                // during initialize.
                if (monitorMode.IsMonitorMode(DebugStatus.CurrentValue) && !initialize)
                {
                    foreach (IHardwareChannel hardwareChannel in HardwareChannels)
                    {
                        hardwareChannel.Alias.MarkReadOnly();
                    }
                }
                // A valid pin map file also locks aliases, regardless of monitor mode.
                if (PinMapService.FileIsValid)
                {
                    foreach (IHardwareChannel hardwareChannel in HardwareChannels)
                    {
                        hardwareChannel.Alias.MarkReadOnly();
                    }
                }
            }

            UpdateAttributeAccessInternal(initialize);
        }

        /// <inheritdoc/>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Order matters for both export and import: server, then display settings, then the
            // subclass's own data. The same order on both sides keeps the JSON layout symmetric.
            ExchangeServerConfiguration(lexicon, container, export);
            lexicon.ExchangeConfiguration(container, lexicon.DisplaySettings, DisplaySettings, export);
            ExchangeMementoConfiguration(lexicon, container, export);
        }

        private void ExchangeServerConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            if (export)
            {
                Server.CurrentValue.ExportConfiguration(lexicon, container);
            }
            else
            {
                // On import, the server is replaced wholesale by whatever the lexicon holds in the
                // container.
                Server.CurrentValue = GrpcDeviceServerIdentifier.FromConfigurationLexicon(lexicon, container);
            }
        }

        /// <inheritdoc/>
        public IChannel CreateChannel(IChannelSpecification channelSpecification)
        {
            // The index chosen for the name is reused for the alias, so a generated name and alias
            // share one number.
            string name = GetChannelNameUnique(channelSpecification.Name, channelSpecification.Index, out int channelIndex);
            string alias = GetChannelAliasUnique(channelSpecification, channelIndex, ChannelAliasFormat);
            var channel = CreateChannel(name, alias, channelIndex, this, channelSpecification);
            // A subclass may return null; the null is passed back to the caller uncreated, with no
            // initialization.
            channel?.Initialize(DriverOperations);
            return channel;
        }

        /// <summary>
        /// Creates the channel.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="alias">The alias.</param>
        /// <param name="channelIndex">Index of the channel.</param>
        /// <param name="channelCollection">The channel collection.</param>
        /// <param name="specification">The specification.</param>
        /// <returns>The newly created channel.</returns>
        protected abstract IChannel CreateChannel(string name, string alias, int channelIndex, IChannelCollection channelCollection, IChannelSpecification specification);

        /// <summary>
        /// Updates the attribute access.
        /// </summary>
        /// <param name="initialize">if set to <c>true</c> [initialize].</param>
        protected abstract void UpdateAttributeAccessInternal(bool initialize);

        /// <summary>
        /// Gets the name of the channel format.
        /// </summary>
        /// <value>The name of the channel format.</value>
        protected abstract string ChannelNameFormat { get; }

        /// <summary>
        /// Gets the name of the channel format.
        /// </summary>
        /// <value>The name of the channel format.</value>
        protected abstract string ChannelAliasFormat { get; }

        /// <summary>
        /// Gets the observers that are notified of device discovery events.
        /// </summary>
        /// <value>The device discovery observers.</value>
        protected abstract IEnumerable<IDeviceDiscoveryObserver> DeviceDiscoveryObservers { get; }

        /// <summary>
        /// Called when channels have been added.
        /// </summary>
        /// <param name="channelList">The added channels.</param>
        /// <param name="deviceListInformation">The device list information.</param>
        public abstract void OnChannelsAdded(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation);

        /// <summary>
        /// Called when channels have been removed.
        /// </summary>
        /// <param name="channelList">The removed channels.</param>
        /// <param name="deviceListInformation">The device list information.</param>
        public abstract void OnChannelsRemoved(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation);

        /// <summary>
        /// Called when channels have been relinked to another device.
        /// </summary>
        /// <param name="channelList">The relinked channels.</param>
        /// <param name="deviceListInformation">The device list information.</param>
        /// <param name="oldDeviceName">The previous device name.</param>
        /// <param name="newDeviceName">The new device name.</param>
        public abstract void OnChannelsRelinked(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation, string oldDeviceName, string newDeviceName);

        /// <inheritdoc/>
        public void AddAttributeSource(IAttributeSource attributeSource)
        {
            _attributeSources.Add(attributeSource);
            // Setting this flag makes the next SynchronizedAttributes read rebuild both the list
            // and the channel map.
            HasAttributeSourcesChanged = true;
        }

        /// <inheritdoc/>
        public void RemoveAttributeSource(IAttributeSource attributeSource)
        {
            _attributeSources.Remove(attributeSource);
            HasAttributeSourcesChanged = true;
        }

        /// <inheritdoc />
        public IChannel GetChannelByName(string channelName)
        {
            // This uses ordinal, case-sensitive string equality and returns the first match or
            // null. A channel whose name value is null would throw here.
            return Channels.FirstOrDefault(channel => channel.Name.CurrentValue.Equals(channelName));
        }

        /// <inheritdoc />
        public IChannel GetChannelByAlias(string channelAlias)
        {
            return Channels.FirstOrDefault(channel => channel.Alias.CurrentValue.Equals(channelAlias));
        }

        /// <inheritdoc />
        public void UpdateServer(GrpcDeviceServerIdentifier server)
        {
            Server.CurrentValue = server;
        }

        /// <inheritdoc />
        public virtual void UpdateDevicePresenceForChannels(DeviceListInformation deviceListInformation)
        {
            // An empty device list returns immediately, so every channel keeps its previous
            // presence.
            if (!deviceListInformation.DeviceIdentifiers.Any())
            {
                return;
            }

            foreach (var channel in HardwareChannels)
            {
                var deviceName = channel.Source.CurrentValue.GetDeviceNameFromChannelSource();
                // A channel is only updated when both the device name and the server match, so the
                // same device name on another server is left alone.
                if (deviceListInformation.DeviceIdentifiers.Any(x => x.Name == deviceName && x.Server == channel.DeviceIdInfo.Server))
                {
                    channel.UpdateDevicePresence(deviceListInformation.GetDevicePresenceForDevice(channel.DeviceIdInfo));
                }
            }
        }

        /// <summary>
        /// Takes the _stateChangeWatcherLock to prevent multiple state changes at the same time while using the InstrumentWatcherStateChangeManager.
        /// </summary>
        /// <returns>disposable action resource.</returns>
        public IDisposable GuardStateChangeWatcher()
        {
            // Monitor.Enter blocks until the lock is free and is re-entrant on the same thread.
            // Callers must dispose the returned object on that same thread, or Monitor.Exit
            // throws.
            Monitor.Enter(_stateChangeWatcherLock);
            return new DisposeAction(() => { Monitor.Exit(_stateChangeWatcherLock); });
        }
        /// <summary>
        /// Determines whether the selected device is found within the active devices from the channel collection
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns>Boolean if the device is known.</returns>
        protected virtual bool IsDeviceNamePresentInChannelCollection(IEnumerable<DeviceIdentifier> deviceId)
        {
            // This checks whether any given device name matches a device used by an active source.
            // An empty input always gives false.
            HashSet<string> activeDevices = ActiveSources.Select(source => source.GetDeviceNameFromChannelSource()).ToHashSet();
            activeDevices.IntersectWith(deviceId.Select(x => x.Name));
            return activeDevices.Count > 0;
        }

        private string GetChannelNameUnique(string defaultName, int defaultIndex, out int channelIndex)
        {
            channelIndex = _channelIndexHint;
            string channelName;
            // With no default name, the current hint is used and not advanced. The loop below
            // moves it along if that name is already taken.
            if (string.IsNullOrEmpty(defaultName))
            {
                channelName = string.Format(ChannelNameFormat, channelIndex);
            }
            else
            {
                channelName = defaultName;
                // A positive index from the specification is used as is; zero or less takes the
                // hint and advances it.
                if (defaultIndex > 0)
                {
                    channelIndex = defaultIndex;
                }
                else
                {
                    channelIndex = _channelIndexHint;
                    _channelIndexHint++;
                }
            }

            IChannel channel = GetChannelByName(channelName);

            // A name collision switches to the formatted name, even when a custom default name was
            // given. For example, if a name with index 2 exists, index 3 is tried next, and so on,
            // with the hint left at the index that was free.
            while (channel != null)
            {
                // Because I can't fix the name, increment the index.
                // This piece of code will be reached on cloning.
                channelIndex += 1;
                channelName = string.Format(ChannelNameFormat, channelIndex);
                channel = GetChannelByName(channelName);

                // Store this hint so next time we don't loop through all the channels
                _channelIndexHint = channelIndex;
            }

            return channelName;
        }

        /// <summary>
        /// Gets the channel alias that is unique to all other existing channel aliases.
        /// </summary>
        /// <param name="channelSpecification">The channel specification.</param>
        /// <param name="channelIndex">Index of the channel.</param>
        /// <param name="aliasFormat">The alias format.</param>
        /// <returns>A valid channel alias.</returns>
        protected virtual string GetChannelAliasUnique(IChannelSpecification channelSpecification, int channelIndex, string aliasFormat)
        {
            int attempt = 0;

            string channelAlias;
            // An explicit alias from the specification takes priority over the formatted one.
            if (!string.IsNullOrEmpty(channelSpecification.Alias))
            {
                channelAlias = channelSpecification.Alias;
            }
            else
            {
                string index = "{0}".FormatWithCurrentCulture(channelIndex);
                channelAlias = aliasFormat.FormatWithCurrentCulture(index);
            }

            string index1 = null;
            IChannel channel = GetChannelByAlias(channelAlias);
            // On a collision the index gets a letter suffix. With index 3, the first retry is 3b,
            // then 3c, up to 3x at attempt 23. From attempt 25 it becomes 3_25, 3_26 and so on.
            while (channel != null)
            {
                attempt++;
                if (attempt == 0)
                {
                    index1 = "{0}".FormatWithCurrentCulture(channelIndex);
                }
                else if (attempt < 25)
                {
                    index1 = "{0}{1}".FormatWithCurrentCulture(channelIndex, (char)('a' + attempt));
                }
                else
                {
                    index1 = "{0}_{1}".FormatWithCurrentCulture(channelIndex, attempt);
                }

                channelAlias = aliasFormat.FormatWithCurrentCulture(index1);
                channel = GetChannelByAlias(channelAlias);
            }

            return channelAlias;
        }

        /// <summary>
        /// Collects only the attributes defined at the Instrument level that will be synchronized down.
        ///
        /// This one is actually implemented here. It collects the attributes and updates the list of
        /// synchronized attributes.
        /// </summary>
        /// <returns>Attributes defined at the Instrument level that should be synchronized down.</returns>
        private IReadOnlyCollection<IAttribute> CollectBaseSynchronizedAttributes()
        {
            var synchronizedAttributes = new List<IAttribute>();
            // The base attributes go first, then display and debug settings, then each source,
            // then the subclass's own attributes. AddAttributesUniquely keeps the first occurrence
            // when one appears more than once.
            synchronizedAttributes.AddAttributesUniquely(Name, MonitorMode, DebugStatus, Configuration, ConnectionStatus, IsInteractionEnabled, Server);
            synchronizedAttributes.AddAttributesUniquely(DisplaySettings.CollectSynchronizedAttributes());
            synchronizedAttributes.AddAttributesUniquely(DebugConfiguration.CollectSynchronizedAttributes());

            // Collect all of the other attributes from other sources
            foreach (IAttributeSource source in _attributeSources)
            {
                synchronizedAttributes.AddAttributesUniquely(source.CollectSynchronizedAttributes());
            }

            synchronizedAttributes.AddAttributesUniquely(CollectSynchronizedAttributes());

            return synchronizedAttributes;
        }

        /// <summary>
        /// Gets the preferred server based on what was selected in client discovery.
        /// </summary>
        private GrpcDeviceServerIdentifier GetPreferredServer(IDeviceManager deviceManager)
        {
            var preferredServer = deviceManager.PreferredDevices.FirstOrDefault()?.Server;
            // When there are no devices at all, the default server identifier is used, so Server
            // is never built from null here.
            return preferredServer ?? deviceManager.Devices.FirstOrDefault()?.Server ?? GrpcDeviceServerIdentifier.Default;
        }
    }
}
