/*
 * Builds a plug-in instrument and routes its work through the framework's state coordinator. The
 * constructor asks the driver factory and the abstract factory methods for driver operations, a
 * model memento and a driver memento, the plug-in's operations and a configuration lexicon. It
 * joins these to the notification collection, the channel queue, the attribute source managers, a
 * transition manager and a coordinator, passing the instrument itself to the last two. Start,
 * stop, close, shutdown and update requests forward to the coordinator, and the Notify methods
 * pass state, attribute, interaction and close events to composite observers. Self-calibration is
 * split across calls: StartSelfCalibration records an observer and closes the instrument, and
 * NotifyClose later calibrates and may restart it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The framework's instrument: a plug-in's <see cref="IInstrumentFactory"/> returns one from
    /// CreateInstrument. It joins the plug-in's mementos and operations to the framework's state machine,
    /// notification collection and channel queue.
    /// </summary>
    /// <typeparam name="TMementoType">The type of the instrument memento.</typeparam>
    /// <typeparam name="TDriverOperationsType">The type of the driver operations.</typeparam>
    public abstract class Instrument<TMementoType, TDriverOperationsType> :
        IPollableInstrument<TMementoType>,
        IInstrumentObserverNotifier,
        IInstrumentInternal,
        IMonitorModeChangeObserver,
        IConnectionStatusChangeObserver,
        IInstrumentDebugInformation
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        private readonly IDriverFactory _driverFactory;
        private readonly TDriverOperationsType _driverOperations;
        private readonly CompositeAttributeSourceManager _compositeAttributeSourceManager;
        private readonly InstrumentNotificationCollection _notificationCollection;
        private readonly ChannelQueueManager<TDriverOperationsType> _channelQueueManager;
        private readonly UpdateActionCollection _updateActionCollection;
        private readonly InstrumentStateTransitionManager<TMementoType, TDriverOperationsType> _transitionManager;
        private readonly InstrumentStateCoordinator<TMementoType, TDriverOperationsType> _coordinator;
        /// <summary>
        /// Composite observers let any number of state, attribute and interaction observers share
        /// the single notification path of the instrument; the Add and Remove methods below edit
        /// them.
        /// </summary>
        private readonly CompositeInstrumentStateObserver _stateObserver = new CompositeInstrumentStateObserver();
        private readonly CompositeInstrumentAttributeObserver _attributeObserver = new CompositeInstrumentAttributeObserver();
        private readonly CompositeInstrumentInteractionObserver _interactionObserver = new CompositeInstrumentInteractionObserver();
        /// <summary>
        /// Built in the constructor over the model memento, then registered with the channel queue
        /// so it hears channel source changes.
        /// </summary>
        private readonly CompositeChannelCollectionObserver _channelCollectionObserver;
        private readonly IQueryService _instrumentServices;
        /// <summary>
        /// Goes up by one for each added update listener and down by one for each removed one;
        /// IsUpdateListenerRegistered is true only above zero, and NotifyExecute schedules its own
        /// update when it is not.
        /// </summary>
        private int _updateListenerCount;
        /// <summary>
        /// Set by StartSelfCalibration and cleared in NotifyClose once calibration has been
        /// started, so a later close does not calibrate again.
        /// </summary>
        private ISelfCalibrationObserver _selfCalibrationObserver;
        /// <summary>
        /// Whether the instrument was running when self-calibration was requested; it decides
        /// whether SelfCalibrateAsync restarts it.
        /// </summary>
        private bool _startAfterSelfCalibration;

        /// <summary>
        /// Builds the instrument from the parameters the instrument manager gives the plug-in's factory, and
        /// starts it unless the parameters say it is stopped.
        /// </summary>
        protected Instrument(InstrumentConstructorParameters parameters)
        {
            _driverFactory = parameters.DriverFactory;
            _instrumentServices = parameters.InstrumentServices;
            DeviceManager = parameters.DeviceManager;
            DeviceListInformation = parameters.DeviceListInformation;
            Definition = parameters.Definition;
            PollTimer = parameters.PollTimer;

            // The collection is made first because both the driver operations and the channel
            // queue take it. ShowFirstInsteadOfLastError and the other virtual and abstract
            // members called here run from the base constructor, before a derived class's
            // constructor body, so overrides must not depend on state the derived constructor
            // sets.
            _notificationCollection = new InstrumentNotificationCollection(parameters.WorkSequencer, ShowFirstInsteadOfLastError);
            // The explicit cast throws InvalidCastException if the factory returns operations of
            // another type than TDriverOperationsType.
            var driverOperations = (TDriverOperationsType)_driverFactory.CreateDriverOperations(
                DeviceManager, _notificationCollection, parameters.ShouldCreateHigherPrioritySessions);
            _driverOperations = driverOperations;
            var nameValidator = _driverFactory.CreateNameValidator();
            var driverAttributeFactory = _driverFactory.CreateDriverAttributeFactory();

            // The CEIP logger comes from the host's exports; with no host, or no exported logger,
            // a NullLogger is used instead.
            _channelQueueManager = new ChannelQueueManager<TDriverOperationsType>(
                DeviceManager,
                _notificationCollection,
                DefaultNumberOfChannelsToAdd,
                DeviceListInformation,
                parameters.Host?.GetSharedExportedValueOrDefault<ICeipLogger>() ?? new NullLogger(),
                false);
            // The same factory and name validator make both mementos; only the flag tells the
            // plug-in which one it builds. Both are initialized with the same driver operations.
            var modelMemento = CreateMemento(driverAttributeFactory, nameValidator, false);
            var driverMemento = CreateMemento(driverAttributeFactory, nameValidator, true);
            modelMemento.Initialize(driverOperations);
            driverMemento.Initialize(driverOperations);
            _channelCollectionObserver = new CompositeChannelCollectionObserver(modelMemento);
            Operations = CreateInstrumentOperations(_driverFactory, driverOperations, _notificationCollection);
            // Only operations that implement the debug interface get these hooks; other plug-ins
            // never call back into OnMonitorModeChanged, OnConnectionStatusChanged or the
            // external-session members through them.
            if (Operations is Debug.IInstrumentOperations<TMementoType> debugOperations)
            {
                // The debug operations tell the instrument of monitor-mode, connection and external-session changes.
                debugOperations.MonitorModeChangeObserver = this;
                debugOperations.ConnectionStatusChangeObserver = this;
                debugOperations.InstrumentDebugInformation = this;
            }

            // The channel queue manager always comes first in the composite list, followed by
            // whatever the plug-in adds; the default adds none.
            _compositeAttributeSourceManager = new CompositeAttributeSourceManager(
                new IAttributeSourceManager[] { _channelQueueManager }.Concat(CreateAttributeSourceManagers()).ToList());
            // Both mementos must exist before this call, and the channel collection observer is
            // registered only after it.
            _compositeAttributeSourceManager.InitializeMementos(modelMemento, driverMemento);
            _channelQueueManager.AddAttributeSourceObserver(_channelCollectionObserver);
            _updateActionCollection = new UpdateActionCollection();

            // The driver memento holds the instrument configuration and the operations the driver's.
            ConfigurationLexicon = CreateConfigurationLexicon();
            // Either argument is null when the memento or the operations do not implement
            // IConfigurationExchange, since the as casts give null rather than throwing.
            var configurationRoot = new ConfigurationRoot(
                driverMemento as IConfigurationExchange, Operations as IConfigurationExchange);

            // The transition manager owns both mementos; ModelMemento is read back from it rather
            // than kept in a field here.
            _transitionManager = new InstrumentStateTransitionManager<TMementoType, TDriverOperationsType>(
                Operations,
                _updateActionCollection,
                this,
                _compositeAttributeSourceManager,
                driverMemento,
                modelMemento,
                parameters.WorkSequencer,
                parameters.PollTimer,
                ConfigurationLexicon,
                configurationRoot,
                this);
            _coordinator = new InstrumentStateCoordinator<TMementoType, TDriverOperationsType>(
                this, _transitionManager, _updateActionCollection, this);
            // Sets an observer only when the plug-in has not already set one; it has no completion
            // or cancel callbacks and forwards exceptions to the coordinator.
            Operations.InstrumentWorkObserver ??= new CallbackWorkObserver(null, null, ((IWorkObserver)_coordinator).OnWorkException);

            // A changed configuration is imported, with its channels, at the next update.
            if (!string.IsNullOrEmpty(parameters.Configuration))
            {
                modelMemento.Configuration.CurrentValue = parameters.Configuration;
            }

            // IsStopped takes the requested state before any start, so a stopped instrument is
            // built but left idle.
            IsStopped = parameters.IsStopped;
            if (!IsStopped)
            {
                StartInstrument();
            }
        }

        /// <summary>Creates the plug-in's memento: the model memento, or the driver memento when <paramref name="isDriverMemento"/> is true.</summary>
        protected abstract TMementoType CreateMemento(IDriverAttributeFactory driverAttributeFactory, INameValidator nameValidator, bool isDriverMemento);

        /// <summary>Creates the plug-in's operations on its driver.</summary>
        protected abstract IInstrumentOperations<TMementoType, TDriverOperationsType> CreateInstrumentOperations(
            IDriverFactory driverFactory, TDriverOperationsType driverOperations, IInstrumentNotificationCollection notificationCollection);

        /// <summary>Creates the lexicon of the plug-in's configuration.</summary>
        protected abstract IConfigurationLexicon CreateConfigurationLexicon();

        /// <summary>The attribute source managers of the plug-in beside the channel queue.</summary>
        protected virtual IEnumerable<IAttributeSourceManager> CreateAttributeSourceManagers() => Enumerable.Empty<IAttributeSourceManager>();

        /// <summary>Translates the plug-in's own exceptions into notifications; null when it has none.</summary>
        protected virtual IExceptionTranslator InstrumentExceptionTranslator => null;

        /// <summary>Whether the notification collection shows the first error rather than the last.</summary>
        protected virtual bool ShowFirstInsteadOfLastError => false;

        /// <summary>The number of channels the channel queue adds by default.</summary>
        protected virtual int DefaultNumberOfChannelsToAdd => 1;

        /// <summary>The operations of the plug-in.</summary>
        protected IInstrumentOperations<TMementoType, TDriverOperationsType> Operations { get; }

        /// <summary>The lexicon of the configuration.</summary>
        protected IConfigurationLexicon ConfigurationLexicon { get; }

        /// <inheritdoc/>
        public IPollTimer PollTimer { get; }

        /// <inheritdoc/>
        public TMementoType ModelMemento => _transitionManager.ModelMemento;

        /// <summary>The current state of the instrument.</summary>
        public InstrumentState State => _coordinator.State;

        /// <inheritdoc/>
        public IInstrumentMemento Memento => ModelMemento;

        /// <inheritdoc/>
        public IDeviceManager DeviceManager { get; }

        /// <inheritdoc/>
        public DeviceListInformation DeviceListInformation { get; }

        /// <inheritdoc/>
        public IInstrumentNotificationCollection NotificationCollection => _notificationCollection;

        /// <inheritdoc/>
        public IChannelQueueManager ChannelQueueManager => _channelQueueManager;

        /// <inheritdoc/>
        public Definition Definition { get; }

        /// <inheritdoc/>
        public virtual ViewType SupportedViewTypes => ViewType.InstrumentPanel;

        /// <inheritdoc/>
        public bool CanStartInstrument => _coordinator.CanStartInstrument;

        /// <inheritdoc/>
        public bool CanStopInstrument => _coordinator.CanStopInstrument;

        /// <inheritdoc/>
        public bool IsStopped { get; private set; }

        /// <inheritdoc/>
        public bool InRecoverableState => State != InstrumentState.Unknown && State != InstrumentState.Errored && State != InstrumentState.Shutdown;

        /// <inheritdoc/>
        public bool IsAnyDeviceOffline =>
            DeviceManager != null && ModelMemento.Channels.Any(channel => !DeviceManager.LiveDeviceIdentificationInformations.Contains(channel.DeviceIdInfo));

        /// <inheritdoc/>
        public virtual bool ShouldStartAfterMonitorModeChange => !IsStopped;

        /// <inheritdoc/>
        public virtual bool ShowTargetSelector => true;

        /// <inheritdoc/>
        public virtual bool SupportsDebugMonitorMode => false;

        /// <inheritdoc/>
        public virtual bool SupportsExchangeConfigurationInMonitorMode => true;

        /// <inheritdoc/>
        public virtual bool SupportsSavingRunState => true;

        /// <inheritdoc/>
        public virtual bool SupportsSelfCalibrationInMax => false;

        /// <inheritdoc/>
        public bool TestStandEditModeInProgress { get; set; }

        /// <inheritdoc/>
        public virtual ExternalSessionOverride ExternalSessionOverride => ExternalSessionOverride.Never;

        /// <inheritdoc/>
        public ExternalSessionStatus ExternalSessionStatus { get; private set; }

        /// <inheritdoc/>
        public bool IsUpdateListenerRegistered => _updateListenerCount > 0;

        /// <inheritdoc/>
        public QueryResult<T> QueryService<T>() where T : class
        {
            // With no service provider the instrument itself answers the query: the result holds
            // this instrument when it implements T and null otherwise.
            return _instrumentServices != null ? _instrumentServices.QueryService<T>() : QueryResult<T>.FromPair(this as T, null);
        }

        /// <inheritdoc/>
        public void UpdateAttribute(IUpdateAction updateAction, IAttribute attribute) => UpdateHardwareWithAction(updateAction);

        /// <inheritdoc/>
        public void AddAttributeObserver(IInstrumentAttributeObserver attributeObserver) => _attributeObserver.AddObserver(attributeObserver);

        /// <inheritdoc/>
        public void RemoveAttributeObserver(IInstrumentAttributeObserver attributeObserver) => _attributeObserver.RemoveObserver(attributeObserver);

        /// <inheritdoc/>
        public void AddChannelCollectionObserver(IChannelCollectionObserver channelCollectionObserver) => _channelCollectionObserver.AddObserver(channelCollectionObserver);

        /// <inheritdoc/>
        public void RemoveChannelCollectionObserver(IChannelCollectionObserver channelCollectionObserver) => _channelCollectionObserver.RemoveObserver(channelCollectionObserver);

        /// <inheritdoc/>
        public void AddStateObserver(IInstrumentStateObserver stateObserver) => _stateObserver.AddObserver(stateObserver);

        /// <inheritdoc/>
        public void RemoveStateObserver(IInstrumentStateObserver stateObserver) => _stateObserver.RemoveObserver(stateObserver);

        /// <summary>Adds an observer of whether interaction is enabled.</summary>
        public void AddInteractionObserver(IInstrumentInteractionObserver interactionObserver) => _interactionObserver.AddObserver(interactionObserver);

        /// <summary>Removes an observer of whether interaction is enabled.</summary>
        public void RemoveInteractionObserver(IInstrumentInteractionObserver interactionObserver) => _interactionObserver.RemoveObserver(interactionObserver);

        /// <inheritdoc/>
        public void StartInstrument()
        {
            // IsStopped is updated before the coordinator runs, so
            // ShouldStartAfterMonitorModeChange already reflects the request while the transition
            // is under way.
            IsStopped = false;
            _coordinator.StartInstrument();
        }

        /// <inheritdoc/>
        public void StopInstrument()
        {
            // Same order as StartInstrument: the flag first, then the coordinator's transition.
            IsStopped = true;
            _coordinator.StopInstrument();
        }

        /// <inheritdoc/>
        public void StopInstrumentUnconditionally()
        {
            // Sets the flag as StopInstrument does; only the coordinator call differs.
            IsStopped = true;
            _coordinator.StopInstrumentUnconditionally();
        }

        /// <summary>Closes the instrument's driver sessions.</summary>
        public void CloseInstrument() => _coordinator.CloseInstrument();

        /// <summary>Closes the instrument and shuts it down.</summary>
        public void Shutdown() => _coordinator.ShutdownInstrument();

        /// <summary>
        /// Closes the instrument's sessions, self-calibrates the observer's device once they are closed, tells the
        /// observer the result, and starts the instrument again if it was running.
        /// </summary>
        public virtual void StartSelfCalibration(ISelfCalibrationObserver selfCalibrationObserver)
        {
            // For example, a running instrument records true here, is marked stopped and closed,
            // and when NotifyClose runs, SelfCalibrateAsync calibrates and then calls
            // StartInstrument. A stopped instrument records false and stays stopped afterwards.
            _selfCalibrationObserver = selfCalibrationObserver;
            _startAfterSelfCalibration = !IsStopped;
            IsStopped = true;
            // Calibration does not start here; it waits for the close to finish, which is
            // signalled through NotifyClose.
            CloseInstrument();
        }

        /// <inheritdoc/>
        public void UpdateHardwareWithAction(IUpdateAction updateAction) => _coordinator.UpdateInstrumentWithAction(updateAction);

        /// <inheritdoc/>
        public virtual void CollectDataForDataCapture(IList<IDataItem> dataItems)
        {
        }

        /// <inheritdoc/>
        public void RemoveDevices(IEnumerable<DeviceIdentificationInformation> devicesToRemove)
        {
            // The input is copied to a list once, so the filter below does not enumerate the
            // caller's sequence again for every channel.
            var devices = devicesToRemove.ToList();
            // A channel matches only if its name, product identifier and server all equal those of
            // a listed device, by record equality.
            _channelQueueManager.RemoveChannels(ModelMemento.Channels.Where(channel => devices.Contains(channel.DeviceIdInfo)).ToList());
        }

        /// <inheritdoc/>
        public void RelinkDevices(IEnumerable<(DeviceIdentifier oldDevice, DeviceIdentifier newDevice)> devicePairs)
        {
            // Copied to a list now because the update action below runs later, when the
            // coordinator executes it.
            var pairs = devicePairs.ToList();
            UpdateHardwareWithAction(new UpdateAction(() =>
            {
                // The memento moves the channels of each old device to the new one; the device manager then drops the
                // old device, and the device list takes the new one.
                var relinkedChannels = new List<IChannel>();
                foreach (var (oldDevice, newDevice) in pairs)
                {
                    // Comparing DeviceIdentifier records matches on name and server only, so
                    // channels of the old device with any product identifier are moved; for
                    // example, a channel of device "A" on the default server matches the pair
                    // whose old device is ("A", Default).
                    var channels = ModelMemento.Channels.Where(channel => new DeviceIdentifier(channel.DeviceIdInfo) == oldDevice).ToList();
                    ModelMemento.OnChannelsRelinked(channels, DeviceListInformation, oldDevice.Name, newDevice.Name);
                    relinkedChannels.AddRange(channels);
                }

                DeviceManager.RelinkDevices(pairs);
                // Only hardware channels are added to the device list; other channels moved by the
                // memento add no device.
                foreach (var channel in relinkedChannels.OfType<IHardwareChannel>())
                {
                    DeviceListInformation.AddDevice(channel.DeviceIdInfo);
                }
            }, UpdateBehavior.ClearAndUpdateThenResume));
        }

        /// <inheritdoc/>
        public void OnMonitorModeChanged(object sender, MonitorMode newMonitorMode) => _coordinator.HandleChangeMonitorModeCallback(newMonitorMode);

        /// <inheritdoc/>
        public void OnConnectionStatusChanged(object sender, ConnectionStatus newStatus) =>
            UpdateHardwareWithAction(ModelMemento.ConnectionStatus.CreateUpdateAction(newStatus, null));

        /// <inheritdoc/>
        public void OnSiteFilterSettingsChanged(object sender, int chosenSite) => ModelMemento.ChosenSite = chosenSite;

        /// <inheritdoc/>
        public void UpdateInstrument() => _coordinator.UpdateInstrumentImmediate();

        /// <inheritdoc/>
        public void OnUpdateListenerAddedOrRemoved(bool added) => _updateListenerCount += added ? 1 : -1;

        /// <inheritdoc/>
        public void OnExternalSessionStatusChanged(object sender, ExternalSessionStatus externalSessionStatus) => ExternalSessionStatus = externalSessionStatus;

        /// <inheritdoc/>
        public void NotifyStateTransitionStarted(InstrumentState state) => _stateObserver.OnStateTransitionStarted(this, state);

        /// <inheritdoc/>
        public void NotifyStateTransitionComplete(InstrumentState state) => _stateObserver.OnStateTransitionComplete(this, state);

        /// <inheritdoc/>
        public void NotifyInitialize() => _stateObserver.OnInitialize(this);

        /// <inheritdoc/>
        public void NotifyChangeMonitorMode(MonitorMode newMonitorMode) => _stateObserver.OnChangeMonitorMode(this, newMonitorMode);

        /// <inheritdoc/>
        public void NotifyQueryConfiguration() => _stateObserver.OnQueryConfiguration(this);

        /// <inheritdoc/>
        public void NotifyUpdateConfiguration() => _stateObserver.OnUpdateConfiguration(this);

        /// <summary>
        /// Without a periodic update listener nothing else brings the results of an execution into the model, so
        /// the instrument updates itself on the main thread.
        /// </summary>
        public void NotifyExecute()
        {
            if (!IsUpdateListenerRegistered)
            {
                // With no work sequencer nothing is scheduled; otherwise UpdateInstrument runs as
                // a single main-thread work item whose outcome goes to the notification
                // collection.
                _transitionManager.WorkSequencer?.ScheduleWorkItems(
                    new[] { WorkItem.CreateMainThreadWorkItem(UpdateInstrument, false) }, _notificationCollection);
            }
        }

        /// <inheritdoc/>
        public void NotifyStart() => _stateObserver.OnStart(this);

        /// <inheritdoc/>
        public void NotifyStop(bool goalStateIsStarted, bool previousStateIsStarted) => _stateObserver.OnStop(this, goalStateIsStarted, previousStateIsStarted);

        /// <inheritdoc/>
        public void NotifyClose()
        {
            // State observers hear of the close before any self-calibration begins.
            _stateObserver.OnClose(this);
            if (_selfCalibrationObserver != null)
            {
                // SelfCalibrateAsync returns at its first await, so the field is cleared while
                // calibration is still running and NotifyClose does not wait for the result.
                SelfCalibrateAsync(_selfCalibrationObserver, _startAfterSelfCalibration);
                _selfCalibrationObserver = null;
            }
        }

        /// <inheritdoc/>
        public void NotifyError(AggregateException exception) => _stateObserver.OnError(this);

        /// <inheritdoc/>
        public void NotifyShutdown() => _stateObserver.OnShutdown(this);

        /// <inheritdoc/>
        public void NotifyIsInteractionEnabledChange() => _interactionObserver.OnInteractionChanged(this, ModelMemento.IsInteractionEnabled.CurrentValue);

        /// <inheritdoc/>
        public void NotifyChangeAttributes(IReadOnlyCollection<IAttribute> attributes) => _attributeObserver.OnChangeAttributes(this, attributes);

        /// <inheritdoc/>
        public void NotifyChangedAttributeSources(
            IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> addedAttributeSources,
            IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> removedAttributeSources)
            => _compositeAttributeSourceManager.NotifyChangedAttributeSources(addedAttributeSources, removedAttributeSources);

        /// <inheritdoc/>
        public void BeginNotifyDynamicChanges()
        {
        }

        /// <inheritdoc/>
        public void EndNotifyDynamicChanges()
        {
        }

        /// <inheritdoc/>
        public IInstrumentErrorStrategy CreateErrorStrategy(AggregateException exception)
        {
            // A driver with monitor mode handles its debug-session errors.
            if (_driverOperations is Debug.IDriverOperations debugDriverOperations)
            {
                // Driver operations that implement the debug interface get the debug error
                // strategy, which also receives those operations; all others get the default
                // strategy. Both use the factory's driver exception translator and the plug-in's
                // own translator, which may be null.
                return new DebugInstrumentErrorStrategy(_driverFactory.CreateDriverExceptionTranslator(), debugDriverOperations, InstrumentExceptionTranslator);
            }

            return new DefaultInstrumentErrorStrategy(_driverFactory.CreateDriverExceptionTranslator(), InstrumentExceptionTranslator);
        }

        private async void SelfCalibrateAsync(ISelfCalibrationObserver selfCalibrationObserver, bool startAfterSelfCalibration)
        {
            // Awaits the device model's own calibration; the instrument stays closed and marked
            // stopped until it ends.
            var result = await selfCalibrationObserver.DeviceModelContent.SelfCalibrateAsync();
            // The observer always hears the result before any restart.
            selfCalibrationObserver.OnSelfCalibrationComplete(result);
            if (startAfterSelfCalibration)
            {
                // StartInstrument clears IsStopped and asks the coordinator to start again,
                // returning the instrument to the running state it had before calibration.
                StartInstrument();
            }
        }
    }
}
