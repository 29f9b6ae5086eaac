using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Specifications;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class should be used as a base class for all instrument UI plugin view models.
    /// It implements properties and interfaces to facilitate common instrument UI operations.
    /// </summary>
    public abstract class BaseInstrumentViewModel :
        BaseViewModel,
        IInstrumentViewModel,
        IViewModelAttributeActionAggregator,
        IInstrumentStateObserver,
        IInstrumentAttributeObserver,
        IInstrumentNotificationCollectionObserver,
        IChannelCollectionObserver,
        IPeriodicUpdateListener
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="host">Composition host of the instrument</param>
        protected BaseInstrumentViewModel(
            IInstrument instrument,
            ICompositionHost host)
        {
            // Instrument must be set first, because every later step in the constructor, and the
            // virtual CreateModelAttributeActionList call, reads it.
            Instrument = instrument;
            Host = host;

            SupportedViewTypes = Instrument.SupportedViewTypes;

            // The command ignores its parameter and always removes whichever notification is
            // current in the collection.
            DismissNotificationCommand = new RelayCommand(obj =>
            {
                Instrument.NotificationCollection.RemoveCurrentNotification();
            });

            // Set up the basic attribute actions for the base view model.
            var basicAttributes = CreateModelAttributeActionList();
            // Each entry pairs a model attribute with a property read, so that a change to
            // Configuration, HideGraph or ShouldHideGraph can raise the matching property
            // notification.
            basicAttributes.Add(Instrument.Memento.Configuration, () => Configuration);
            basicAttributes.Add(Instrument.Memento.DisplaySettings.HideGraph, () => HideGraph);
            basicAttributes.Add(Instrument.Memento.DisplaySettings.ShouldHideGraph, () => ShouldHideGraph);
            _attributeActionList.AddAttributeActionList(basicAttributes);

            _canConfigureChannel = true;

            // Observers are registered only after the attribute actions are in place, so a
            // callback that arrives straight away already finds the composite list filled in.
            Instrument.AddStateObserver(this);
            Instrument.AddAttributeObserver(this);
            Instrument.NotificationCollection.AddInstrumentNotificationCollectionObserver(this);

            // Inflate the view model based on the current state of the model.
            InflateFromModel();
        }

        /// <summary>
        /// Whether the instrument can currently capture.
        /// </summary>
        public abstract bool CanCapture { get; }

        /// <summary>
        /// Whether the instrument supports capture.
        /// </summary>
        public abstract bool SupportsCapture { get; }

        /// <inheritdoc />
        public IInstrument Instrument { get; private set; }

        /// <summary>
        /// Allow the instrument to be started
        /// </summary>
        public bool CanStartInstrument => Instrument.CanStartInstrument;

        /// <summary>
        /// Allow the instrument to be stopped
        /// </summary>
        public bool CanStopInstrument => Instrument.CanStopInstrument;

        /// <inheritdoc />
        public bool HideGraph => Instrument.Memento.DisplaySettings.HideGraph.CurrentValue;

        /// <inheritdoc />
        public virtual InstrumentNotificationPresentationType InstrumentNotificationPresentationType => InstrumentNotificationPresentationType.DocumentBanner;

        /// <summary>
        /// Returns a minimum height for the view element. Used within the FD main window for set minimum height.
        /// </summary>
        public virtual double MinimumHeight => 0d;

        /// <summary>
        /// Whether to hide the graph in the instrument user interface.
        /// </summary>
        public HideGraphOptions ShouldHideGraph
        {
            get => Instrument.Memento.DisplaySettings.ShouldHideGraph.CurrentValue;
            set
            {
                // The setter does not store the value locally; it sends an update action to the
                // instrument, and the getter reads the memento's current value back, so the bound
                // value changes only once the instrument applies the action.
                var action = Instrument.Memento.DisplaySettings.ShouldHideGraph.CreateUpdateAction(value, null);
                Instrument.UpdateHardwareWithAction(action);
            }
        }

        /// <summary>
        /// User-selectable device configurations.
        /// </summary>
        public string Configuration
        {
            get => Instrument.Memento.Configuration.CurrentValue;
            set
            {
                // As with ShouldHideGraph, the new value goes to the hardware as an action and is
                // read back from the memento, not cached.
                var action = Instrument.Memento.Configuration.CreateUpdateAction(value, null);
                Instrument.UpdateHardwareWithAction(action);
            }
        }

        /// <summary>
        /// Device list value. Device list is empty when instrument consists of a platform with multiple devices or no device applied devices.
        /// Device list contains DAQ device applied in instrument json string format.
        /// </summary>
        public string DeviceList
        {
            get => Instrument.DeviceListInformation.JsonString;
            set
            {
                // The equality check stops repeated notifications and redundant JSON updates when
                // the same string is assigned again.
                if (Instrument.DeviceListInformation.JsonString!= value)
                {
                    Instrument.DeviceListInformation.UpdateJsonString(value);
                    NotifyPropertyChanged(nameof(DeviceList));
                }
            }
        }

        /// <summary>
        /// Indicates instrument is in an inactive state.
        /// </summary>
        public bool IsStopped => Instrument.IsStopped;
        /// <inheritdoc />
        public string ChannelType => Instrument.Memento.ChannelType;

        /// <inheritdoc />
        public ViewType SupportedViewTypes { get; }

        /// <summary>
        /// If enabled, the user can change the number of configured channels.
        /// This is bindable.
        /// </summary>
        public bool CanConfigureChannel
        {
            get => _canConfigureChannel;
            set
            {
                // A property change is raised only when the value differs, so bindings refresh
                // when the state actually changes.
                if (_canConfigureChannel != value)
                {
                    _canConfigureChannel = value;
                    NotifyPropertyChanged(nameof(CanConfigureChannel));
                }
            }
        }

        /// <summary>
        /// The composition host for the distributed UI framework to utilize.
        /// </summary>
        public ICompositionHost Host { get; }

        /// <inheritdoc />
        public bool DisableChannelSelectionUpdate { get; set; }

        /// <summary>
        /// Current notification status
        /// </summary>
        public NotificationType NotificationStatus => Instrument.NotificationCollection.NotificationType;

        /// <summary>
        /// Current notification message
        /// </summary>
        public string NotificationMessage => Instrument.NotificationCollection.NotificationDescription;

        /// <summary>
        /// Handle closing message box.
        /// </summary>
        public ICommand DismissNotificationCommand { get; }

        /// <inheritdoc />
        public bool ShowTargetSelector => Instrument.ShowTargetSelector;

        /// <summary>
        /// Can the debug session for this instrument model be configured (relevant for multi-target functions)?
        /// </summary>
        public virtual bool CanConfigureDebugSession => true;

        /// <inheritdoc />
        public bool SupportsDebugMonitorMode => Instrument.SupportsDebugMonitorMode;

        /// <summary>
        /// When true, controls in the main tier instrument controls area will be bound to instrument
        /// </summary>
        public virtual bool InstrumentControlsEnabled => true;


        /// <summary>
        /// When true, control to select view will be visible, like PinMapSelector.
        /// </summary>
        public virtual bool SupportsPinSelection => false;

        /// <summary>
        /// Gets the exposed InstrumentInternal as a IInstrumentInternal
        /// </summary>
        private IInstrumentInternal InstrumentInternal => (IInstrumentInternal) Instrument;

        /// <summary>
        /// Flatten an IViewModelAttribute list, except any encapsulated IViewModelGroupAttribute instances.
        /// </summary>
        /// <param name="viewModelAttributeList">Source.</param>
        /// <param name="flattenedViewModelAttributeList">Destination.</param>
        public static void FlattenViewModelAttributeList(IEnumerable<IViewModelAttribute> viewModelAttributeList, IList<IViewModelAttribute> flattenedViewModelAttributeList)
        {
            // Recursion descends through nested groups, so only leaf attributes reach the
            // destination; groups themselves are never added. An empty source leaves the
            // destination unchanged.
            foreach (var viewModelAttribute in viewModelAttributeList)
            {
                var viewModelGroupOrPropertyAttribute = viewModelAttribute as IGroupViewModelAttribute;
                if (viewModelGroupOrPropertyAttribute != null)
                {
                    FlattenViewModelAttributeList(viewModelGroupOrPropertyAttribute.Children, flattenedViewModelAttributeList);
                }
                else
                {
                    flattenedViewModelAttributeList.Add(viewModelAttribute);
                }
            }
        }

        private readonly CompositeAttributeActionList _attributeActionList = new CompositeAttributeActionList();
        private readonly IList<IInstrumentStateObserver> _stateObservers = new List<IInstrumentStateObserver>();
        private readonly IList<IInstrumentNotificationCollectionObserver> _notificationObservers = new List<IInstrumentNotificationCollectionObserver>();
        private readonly IList<IFinalizeViewModelObserver> _finalizeViewModelObserverList = new List<IFinalizeViewModelObserver>();

        /// <summary>
        /// Notifications that cannot be dismissed by the user. If empty all notifications can be dismissed by the user.
        /// </summary>
        public virtual IEnumerable<NotificationType> NonDismissibleNotificationTypes { get; } = new List<NotificationType>
        {
            NotificationType.None,
        };

        /// <summary>
        /// Creates the visualization view of the instrument.
        /// </summary>
        /// <returns>The instrument view.</returns>
        public abstract IInstrumentView CreateVisualizationView();

        /// <summary>
        /// Add an attribute action list to be included in the composite attribute action list.
        /// </summary>
        /// <param name="attributeActionList"></param>
        public void AddAttributeActionList(IViewModelAttributeActionList attributeActionList)
        {
            _attributeActionList.AddAttributeActionList(attributeActionList);
        }

        /// <summary>
        /// Remove an attribute action list from the composite attribute action list.
        /// </summary>
        /// <param name="attributeActionList"></param>
        public void RemoveAttributeActionList(IViewModelAttributeActionList attributeActionList)
        {
            _attributeActionList.RemoveAttributeActionList(attributeActionList);
        }

        /// <inheritdoc />
        public virtual void Initialize() { }

        #region Instrument State Observer implementation

        /// <inheritdoc />
        public virtual void OnStateTransitionStarted(IInstrument instrument, InstrumentState state)
        {
            // Every state callback is forwarded to the registered observers in the order they were
            // added.
            _stateObservers.ForEach(observer => observer.OnStateTransitionStarted(instrument, state));
        }

        /// <inheritdoc />
        public virtual void OnStateTransitionComplete(IInstrument instrument, InstrumentState state)
        {
            _stateObservers.ForEach(observer => observer.OnStateTransitionComplete(instrument, state));
        }

        /// <inheritdoc />
        public virtual void OnInitialize(IInstrument instrument)
        {
            _stateObservers.ForEach(observer => observer.OnInitialize(instrument));
        }

        /// <inheritdoc />
        public virtual void OnStart(IInstrument instrument)
        {
            // Observers hear OnStart before periodic updates begin. Registration is guarded, so
            // repeated starts do not register the listener twice.
            _stateObservers.ForEach(observer => observer.OnStart(instrument));

            RegisterPeriodicUpdateListener();
            // IsStopped is re-announced only for instruments that save their run state; for other
            // instruments the binding is not refreshed here.
            if (instrument.SupportsSavingRunState)
            {
                NotifyPropertyChanged(nameof(IsStopped));
            }
        }

        /// <inheritdoc />
        public virtual void OnStop(IInstrument instrument, bool goalStateIsStarted, bool previousStateIsStarted)
        {
            // Ignore subsequent updates to Stop
            if (previousStateIsStarted)
            {
                UnregisterPeriodicUpdateListener();
                _stateObservers.ForEach(observer => observer.OnStop(instrument, goalStateIsStarted, previousStateIsStarted));
                // IsStopped is announced only when the instrument can be started again, so the
                // view does not show a stopped state it cannot act on.
                if (instrument.SupportsSavingRunState && CanStartInstrument)
                {
                    NotifyPropertyChanged(nameof(IsStopped));
                }
            }
        }

        /// <inheritdoc />
        public virtual void OnQueryConfiguration(IInstrument instrument)
        {
            _stateObservers.ForEach(observer => observer.OnQueryConfiguration(instrument));
        }

        /// <inheritdoc />
        public virtual void OnUpdateConfiguration(IInstrument instrument)
        {
            _stateObservers.ForEach(observer => observer.OnUpdateConfiguration(instrument));
            // The DeviceList setter raises a change only when the string differs, so the explicit
            // notification that follows makes sure bindings refresh even when the string is the
            // same.
            DeviceList = instrument.DeviceListInformation.JsonString;
            NotifyPropertyChanged(nameof(DeviceList));
        }

        /// <inheritdoc />
        public virtual void OnChangeMonitorMode(IInstrument instrument, MonitorMode newMonitorMode)
        {
            _stateObservers.ForEach(observer => observer.OnChangeMonitorMode(instrument, newMonitorMode));
            // This resyncs DeviceList the same way OnUpdateConfiguration does, after a change of
            // monitor mode.
            DeviceList = instrument.DeviceListInformation.JsonString;
            NotifyPropertyChanged(nameof(DeviceList));
        }

        /// <inheritdoc />
        public virtual void OnClose(IInstrument instrument)
        {
            _stateObservers.ForEach(observer => observer.OnClose(instrument));
        }

        /// <inheritdoc />
        public virtual void OnError(IInstrument instrument)
        {
            _stateObservers.ForEach(observer => observer.OnError(instrument));
        }

        /// <inheritdoc />
        public virtual void OnShutdown(IInstrument instrument)
        {
            _stateObservers.ForEach(observer => observer.OnShutdown(instrument));
        }

        /// <inheritdoc />
        public virtual void OnAddChannels(IChannelCollection channelCollection, IEnumerable<IChannel> newChannels)
        {
        }

        /// <inheritdoc />
        public virtual void OnRemoveChannels(IChannelCollection channelCollection, IEnumerable<IChannel> channels)
        {
        }

        /// <inheritdoc />
        public virtual void OnChangeAttributes(IInstrument instrument, IReadOnlyCollection<IAttribute> attributes)
        {
            // A change of an attribute that changes the layout, such as a channel's pin or site,
            // updates the pin selection.
            if (SupportsPinSelection && GetAttributesCausingLayoutChange().Any(attributes.Contains))
            {
                UpdateForPinAware();
            }
        }

        #endregion // Instrument State Observer implementation

        #region IChannelCollectionObserver implementation

        /// <inheritdoc />
        public void UpdateChannels(IChannelCollection channelCollection, IEnumerable<IChannel> specifications)
        {
        }

        #endregion // IChannelCollectionObserver implementation

        /// <inheritdoc/>
        public virtual void StartInstrument()
        {
            Instrument.StartInstrument();
        }

        /// <inheritdoc/>
        public virtual void StopInstrument()
        {
            Instrument.StopInstrument();
        }

        /// <summary>
        /// Shows the channel selector with the channels of the devices compatible with the instrument, and adds the
        /// channels the user checks to the instrument.
        /// </summary>
        /// <returns>True if the user closed the channel selector with OK.</returns>
        protected bool ShowChannelSelector()
        {
            var viewModel = new ChannelSelectorViewModel(Instrument);
            var view = new ChannelSelectorView { ChannelSelectorViewModel = viewModel, DataContext = viewModel, Owner = Application.Current.MainWindow };

            // While it is open, the view follows the devices and hands each change to the view model.
            Instrument.DeviceManager.AddDeviceDiscoveryObserver(view);
            try
            {
                if (view.ShowDialog() != true)
                {
                    return false;
                }
            }
            finally
            {
                Instrument.DeviceManager.RemoveDeviceDiscoveryObserver(view);
            }

            var checkedChannels = viewModel.CheckedChannels.ToList();
            Instrument.UpdateHardwareWithAction(new UpdateAction(
                () => checkedChannels.ForEach(Instrument.ChannelQueueManager.AddChannel),
                UpdateBehavior.UpdateImmediately));
            return true;
        }

        /// <inheritdoc/>
        public void AddFinalizeObserver(IFinalizeViewModelObserver observer)
        {
            // Duplicates are ignored, so each finalize observer is called at most once per
            // FinalizeViewModel.
            if (_finalizeViewModelObserverList.Contains(observer))
            {
                return;
            }

            _finalizeViewModelObserverList.Add(observer);
        }

        /// <inheritdoc/>
        public void FinalizeViewModel()
        {
            // Ensuring that the instrument is no longer observing changes
            // to the model.
            UnregisterPeriodicUpdateListener();
            Instrument.RemoveChannelCollectionObserver(this);
            Instrument.RemoveAttributeObserver(this);
            Instrument.RemoveStateObserver(this);
            Instrument.NotificationCollection.RemoveInstrumentNotificationCollectionObserver(this);

            // Decouple from the finalize observers
            foreach (var observer in _finalizeViewModelObserverList)
            {
                observer.FinalizeViewModel();
            }

            _finalizeViewModelObserverList.Clear();
            _stateObservers.Clear();
            _notificationObservers.Clear();

            // Clean up past instance of InstrumentPanels
            var instrumentPanelsvm = this as IInstrumentPanelsInstrumentViewModel;

            if (instrumentPanelsvm != null)
            {
                // The tier-two content is cleared through its delegate before both delegates are
                // nulled; nulling first would skip the clear.
                instrumentPanelsvm.ClearTierTwoContentDelegate?.Invoke();
                instrumentPanelsvm.CloseCalibrationWindows();
                instrumentPanelsvm.RedrawSettingsPanelDelegate = null;
                instrumentPanelsvm.ClearTierTwoContentDelegate = null;
            }

            // After this, Instrument is null. Update checks for this, but most other members would
            // throw if they were called after finalization.
            Instrument = null;
        }

        /// <inheritdoc/>
        public void AddStateObserver(IInstrumentStateObserver observer)
        {
            // Adding the same observer twice is a no-op, so each observer receives each callback
            // only once.
            if (!_stateObservers.Contains(observer))
            {
                _stateObservers.Add(observer);
            }
        }

        /// <inheritdoc/>
        public void RemoveStateObserver(IInstrumentStateObserver observer)
        {
            _stateObservers.Remove(observer);
        }

        public void AddNotificationObserver(IInstrumentNotificationCollectionObserver observer)
        {
            if (!_notificationObservers.Contains(observer))
            {
                _notificationObservers.Add(observer);
            }
        }

        public void RemoveNotificationObserver(IInstrumentNotificationCollectionObserver observer)
        {
            _notificationObservers.Remove(observer);
        }

        /// <inheritdoc />
        public IViewModelAttributeActionList CreateDebugMonitorModeAttributeActionList(FrameworkElement viewElement)
        {
            // The list is created even when debug monitor mode is unsupported, so callers always
            // get a list, which is empty in that case.
            IViewModelAttributeActionList monitorModeAttributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);

            if (!SupportsDebugMonitorMode)
            {
                return monitorModeAttributeActionList;
            }

            monitorModeAttributeActionList.Add(Instrument.Memento.MonitorMode, () => { SetMonitorModeBehavior(viewElement); });
            monitorModeAttributeActionList.Add(Instrument.Memento.DebugStatus, () => { SetDebugStatusBehavior(viewElement); });

            return monitorModeAttributeActionList;
        }

        /// <inheritdoc />
        public void OnUpdateNotifications(IInstrumentNotificationCollection collection, IReadOnlyCollection<INotification> allNotifications, IReadOnlyCollection<INotification> removedNotifications)
        {
            // Notification properties are refreshed after the observers have run.
            _notificationObservers.ForEach(observer => observer.OnUpdateNotifications(collection, allNotifications, removedNotifications));
            NotifyNotificationProperties();
        }

        /// <inheritdoc />
        public void OnAddNotification(IInstrumentNotificationCollection collection, INotification notification, IReadOnlyCollection<INotification> allNotifications)
        {
            _notificationObservers.ForEach(observer => observer.OnAddNotification(collection, notification, allNotifications));

            // Every notification is logged, including those marked DontAnnounce; the announcement
            // type only suppresses the property refresh below.
            LogNotification(notification);

            if (notification.AnnouncementType == NotificationAnnouncementType.DontAnnounce)
            {
                return;
            }

            NotifyNotificationProperties();
        }

        /// <inheritdoc />
        public void OnError(IInstrumentNotificationCollection collection, Exception exception, string message)
        {
            _notificationObservers.ForEach(observer => observer.OnError(collection, exception, message));
        }

        /// <inheritdoc />
        public void OnShowMessage(string title, string message)
        {
            _notificationObservers.ForEach(observer => observer.OnShowMessage(title, message));
        }

        /// <inheritdoc />
        public void Update(PeriodicUpdateCondition condition)
        {
            // Periodic updates can still arrive after FinalizeViewModel has nulled Instrument, and
            // this guard ignores them.
            if (Instrument == null)
            {
                return;
            }

            InstrumentInternal.UpdateInstrument();
        }

        /// <summary>
        /// Will be called if the SupportsPinSelection is True.
        /// </summary>
        protected virtual void UpdateForPinAware()
        {
        }

        /// <summary>
        /// Needed for executing AttributeCausingLayoutchange of PinSite Configuration
        /// </summary>
        /// <returns></returns>
        protected abstract IEnumerable<IAttribute> GetAttributesCausingLayoutChange();

        /// <summary>
        /// Create the IModelAttributeActionList with all the standard Attributes and callbacks.
        /// </summary>
        /// <returns>An instance of IModelAttributeActionList.</returns>
        protected abstract IModelAttributeActionList CreateModelAttributeActionList();

        /// <summary>
        /// The per-attribute model attributes are concatenated in input order, and duplicates are
        /// kept.
        /// </summary>
        private static IEnumerable<IAttribute> GetModelAttributes(IEnumerable<IViewModelAttribute> viewModelAttributes)
        {
            var modelAttributes = new List<IAttribute>();
            foreach (var viewModelAttribute in viewModelAttributes)
            {
                modelAttributes.AddRange(viewModelAttribute.GetModelAttributes());
            }

            return modelAttributes;
        }

        /// <summary>
        /// Helper to set instruments's MonitorMode, only to be used within attribute actions
        /// </summary>
        private void SetMonitorModeBehavior(FrameworkElement instrumentView)
        {
            MonitorModeBehavior.SetMonitorMode(instrumentView, Instrument.Memento.MonitorMode.CurrentValue);
        }

        /// <summary>
        /// Helper to set instruments's DebugStatus, only to be used within attribute actions
        /// </summary>
        private void SetDebugStatusBehavior(FrameworkElement instrumentView)
        {
            MonitorModeBehavior.SetDebugStatus(instrumentView, Instrument.Memento.DebugStatus.CurrentValue);
        }

        private void RegisterPeriodicUpdateListener()
        {
            // The _isRegistered flag keeps the dispatcher registration and the instrument's
            // listener count balanced, one add for each remove.
            if (!_isRegistered)
            {
                DispatcherPeriodicUpdateManager.Register(this);
                _isRegistered = true;
                InstrumentInternal.OnUpdateListenerAddedOrRemoved(true);
            }
        }
        private void UnregisterPeriodicUpdateListener()
        {
            if (_isRegistered)
            {
                DispatcherPeriodicUpdateManager.Unregister(this);
                _isRegistered = false;
                InstrumentInternal.OnUpdateListenerAddedOrRemoved(false);
            }
        }

        private void LogNotification(INotification notification)
        {
            switch (notification.NotificationType)
            {
                case NotificationType.Error:
                    // Errors are logged only when they carry a code other than NoCode (0).
                    if (notification.Code != NoCode)
                    {
                        CeipLogger.UnifiedTaskUsageLoggerInstance.LogError(notification.Code);
                    }

                    break;
                case NotificationType.Warning:
                    // For warnings, a non-empty Guid takes priority over the code, and a warning
                    // with neither is not logged. Other notification types are never logged.
                    if (notification.Guid != Guid.Empty)
                    {
                        CeipLogger.UnifiedTaskUsageLoggerInstance.LogWarning(notification.Guid);
                    }
                    else if (notification.Code != NoCode)
                    {
                        CeipLogger.UnifiedTaskUsageLoggerInstance.LogWarning(notification.Code);
                    }

                    break;
            }
        }

        private void NotifyNotificationProperties()
        {
            NotifyPropertyChanged(nameof(NotificationStatus));
            NotifyPropertyChanged(nameof(NotificationMessage));
        }

        private void InflateFromModel()
        {
            // Observe channel collection changes
            Instrument.AddChannelCollectionObserver(this);

            // If the instrument already has an update listener registered, for example because it
            // is running when this view model is created, this view model joins periodic updates
            // at once instead of waiting for OnStart.
            if (InstrumentInternal.IsUpdateListenerRegistered && !_isRegistered)
            {
                RegisterPeriodicUpdateListener();
            }
        }

        private bool _canConfigureChannel;
        private bool _isRegistered;
        private const int NoCode = 0;
    }
}
