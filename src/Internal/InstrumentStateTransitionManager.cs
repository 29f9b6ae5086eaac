/*
 * Plans and builds the work that moves an instrument between lifecycle states. GetNextState picks
 * the single next state on the way to a requested goal, and CreateWorkItemsForGoingToState turns
 * that one step into an ordered list of main-thread and background WorkItems that call the driver
 * operations and then notify observers. Two mementos are kept: the model memento, edited on the
 * main thread, and the driver memento, handed to the operations by background items; the work
 * items copy changed attributes between them through
 * InstrumentMementoUtility.SynchronizeInstrumentMemento, in one direction or the other. Immediate
 * driver updates go through UpdateInstrumentImmediate, which an AccessAllowed flag gates: the
 * execute work clears the flag while a triggered Execute runs and sets it again afterward. A work
 * manager, chosen from the interfaces the operations implement, adds start and stop items for
 * polled or triggered instruments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.InstrumentFramework.Microservice;
using NationalInstruments.InstrumentFramework.Resources;
using Newtonsoft.Json.Linq;
using IAttribute = NationalInstruments.InstrumentFramework.IAttribute;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Generic over the memento type used by both mementos and the operations type used by the
    /// operations interfaces; both must be reference types.
    /// </summary>
    internal sealed class InstrumentStateTransitionManager<TMementoType, TDriverOperationsType>
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        /// <summary>
        /// Shared sentinel compared by reference in CreateErrorWorkItems: when TransitionException
        /// is this exact object, the error work omits NotifyError, so an abort produces no error
        /// notification. Its single inner exception carries no message.
        /// </summary>
        public static readonly AggregateException AbortException =
            new AggregateException(new Exception[] {new Exception()});

        /// <summary>
        /// Source of added and removed attribute sources; each update path asks it for both lists
        /// and reports them to observers.
        /// </summary>
        private readonly ICompositeAttributeSourceManager _compositeAttributeSourceManager;
        private readonly IConfigurationLexicon _configurationLexicon;
        private readonly IConfigurationRoot _configurationRoot;
        /// <summary>
        /// Memento passed to the driver operations on background work items;
        /// UpdateInstrumentImmediate also locks on this object.
        /// </summary>
        private readonly TMementoType _driverMemento;
        /// <summary>
        /// Memento that observers and update actions see; changes move between it and
        /// _driverMemento only through the synchronize calls in this class.
        /// </summary>
        private readonly TMementoType _modelMemento;

        private readonly IInstrumentObserverNotifier _instrumentObserverNotifier;
        private readonly IInstrumentOperations<TMementoType, TDriverOperationsType> _instrumentOperations;
        /// <summary>
        /// Starts allowed. The first execute item clears it, and the second sets it again after
        /// Execute; start work also sets it. While it is cleared, UpdateInstrumentImmediate returns
        /// at once, so driver values cannot overwrite model edits that are being pushed for
        /// Execute.
        /// </summary>
        private readonly AccessAllowed _mementoUpdateImmediateSynchronization = new AccessAllowed(true);

        // Store synchronized attributes from _instrumentOperationsUpdateImmediately() here so when
        // the main thread work is enqueued the attributes can be retrieved.
        private readonly IAttributeCollection _synchronizedImmediateModelAttributeCollection = new AttributeCollection();

        /// <summary>
        /// Queues added and removed attribute sources under the driver lock in
        /// UpdateInstrumentImmediate; they are dequeued right after the lock for notification.
        /// </summary>
        private readonly IAttributeSourceCollection _synchronizedImmediateModelAttributeSourceCollection =
            new AttributeSourceCollection();

        private readonly IUpdateActionCollection _updateActionCollection;
        private readonly IUndoRedo _undoRedoService;
        /// <summary>
        /// Null when the operations are neither polling nor triggered; every use below checks for
        /// null first.
        /// </summary>
        private readonly InstrumentWorkManager<TMementoType, TDriverOperationsType> _workManager;
        /// <summary>
        /// Copied from the instrument at construction; combined with monitor mode, it makes the
        /// execute work export the configuration even when no attributes were pushed.
        /// </summary>
        private readonly bool _supportsExchangeConfigurationInMonitorMode;

        public InstrumentStateTransitionManager(
            IInstrumentOperations<TMementoType, TDriverOperationsType> instrumentOperations,
            IUpdateActionCollection updateActionCollection,
            IInstrumentObserverNotifier instrumentObserverNotifier,
            ICompositeAttributeSourceManager compositeAttributeSourceManager,
            TMementoType driverMemento,
            TMementoType modelMemento,
            IWorkSequencer workSequencer,
            IPollTimer pollTimer,
            IConfigurationLexicon configurationLexicon,
            IConfigurationRoot configurationRoot,
            IInstrument instrument)
        {
            // Shutdown work later calls Shutdown on this sequencer and sets the property to null.
            WorkSequencer = workSequencer;

            _instrumentOperations = instrumentOperations;
            _updateActionCollection = updateActionCollection;
            _instrumentObserverNotifier = instrumentObserverNotifier;
            _compositeAttributeSourceManager = compositeAttributeSourceManager;
            _driverMemento = driverMemento;
            _modelMemento = modelMemento;
            _configurationLexicon = configurationLexicon;
            _configurationRoot = configurationRoot;
            // No transition error is pending at construction; each initialize step resets it to
            // null again.
            TransitionException = null;

            // Must follow the assignment of _instrumentOperations, because CreateWorkManager
            // inspects its type and hands this manager to the new work manager.
            _workManager = CreateWorkManager(pollTimer);
            // May be null; the update work calls ClearStacks through ?. for that reason.
            _undoRedoService = UndoRedo.GetUndoRedoService(instrument);
            _supportsExchangeConfigurationInMonitorMode = instrument.SupportsExchangeConfigurationInMonitorMode;
        }

        public TMementoType ModelMemento => _modelMemento;

        public IWorkSequencer WorkSequencer { get; private set; }

        public IWorkObserver WorkObserver { get; set; }

        /// <summary>
        /// Read by CreateErrorWorkItems and compared by reference with AbortException when the
        /// error items are built.
        /// </summary>
        public AggregateException TransitionException { get; set; }

        public static bool StateIsUnknown(InstrumentState candidate)
        {
            return candidate == InstrumentState.Unknown;
        }

        public static bool StateIsInitialized(InstrumentState candidate)
        {
            // Both initialized variants count, so after a reset initialize the same Updated and
            // MonitorModeChanged rules apply as after a plain one.
            return (candidate == InstrumentState.Initialized) || (candidate == InstrumentState.InitializedAndReset);
        }

        public static bool StateIsStopped(InstrumentState candidate)
        {
            return candidate == InstrumentState.Stopped;
        }

        public static bool StateIsUpdated(InstrumentState candidate)
        {
            return candidate == InstrumentState.Updated;
        }

        /// <summary>
        /// Takes one step only. For example, from Initialized toward Started it returns an Updated
        /// transition, and the caller must call again from Updated, then Queried, to reach Started.
        /// The work items are built for the computed next state, not for the goal.
        /// </summary>
        public InstrumentStateTransition CreateStateTransition(
            InstrumentState fromState,
            InstrumentState goalState,
            bool isVisitingStartedState,
            MonitorMode newMonitorMode,
            bool changingMonitorMode)
        {
            // Figure out what we will actually get to if we do all the relevant work.
            var nextState = GetNextState(fromState, goalState);

            // Create work items for the transition.
            var workItems = CreateWorkItemsForGoingToState(fromState,
                nextState,
                isVisitingStartedState,
                newMonitorMode,
                changingMonitorMode);

            return new InstrumentStateTransition(nextState, workItems);
        }

        /// <summary>
        /// Builds two items for a triggered Execute. The main-thread item runs the pending
        /// immediate update actions and, if any of them changed the model, copies the model to the
        /// driver. The background item pushes those driver attributes, runs Execute, and may export
        /// the configuration. The local preSynchronizedModelAttributes carries the changed
        /// attributes from the first item to the second, so the first must run before the second.
        /// </summary>
        public IReadOnlyList<WorkItem> CreateExecuteWorkItems(
            ITriggeredInstrumentOperations<TMementoType, TDriverOperationsType> triggeredInstrumentOperation)
        {
            // Stays null when no update action reported a change; the background item then pushes
            // no attributes to the driver.
            IReadOnlyCollection<IAttribute> preSynchronizedModelAttributes = null;
            return new List<WorkItem>
            {
                WorkItem.CreateMainThreadWorkItem(new Action(() =>
                {
                    // This flag is used to prevent the immediate update from overriding the local updates after
                    // the call to Execute is made on the driver.
                    _mementoUpdateImmediateSynchronization.MarkNotAllowed();

                    var hasChanges = false;
                    using (new InstrumentMementoVerifyLock(_modelMemento))
                    {
                        // Only the UpdateImmediately actions run here; the returned flag says
                        // whether any of them changed something.
                        hasChanges = _updateActionCollection.HandleUpdateActions(
                            UpdateActionCollection.UpdateImmediately);
                    }
                    if (hasChanges)
                    {
                        // Only get these within for scope of HandleUpdateActions() to reduce cross
                        // thread access of memento attributes.
                        preSynchronizedModelAttributes = InstrumentMementoUtility
                            .SynchronizeInstrumentMemento(_modelMemento, _driverMemento,
                                SynchronizationOperation.UpdateDriverFromModel, false);
                        // Also queued so that the next UpdateInstrumentImmediate notifies
                        // observers of these model attributes once it is allowed again.
                        _synchronizedImmediateModelAttributeCollection.AddAttributes(
                            preSynchronizedModelAttributes);
                    }
                }), false),
                WorkItem.CreateBackgroundWorkItem(new Action(() =>
                {
                    InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                        triggeredInstrumentOperation,
                        nameof(ITriggeredInstrumentOperations<TMementoType, TDriverOperationsType>.Execute),
                        _driverMemento);

                    IList<IAttribute> driverAttributes;
                    // Null means the main-thread item found no changes, so an empty list leaves
                    // hasDriverAttributes false.
                    if (preSynchronizedModelAttributes == null)
                    {
                        driverAttributes = new List<IAttribute>();
                    }
                    else
                    {
                        // Maps the changed model attributes to their driver counterparts.
                        driverAttributes = InstrumentMementoUtility.GetDriverAttributes(_modelMemento,
                            _driverMemento,
                            preSynchronizedModelAttributes).ToList();
                    }

                    var hasDriverAttributes = driverAttributes.Any();
                    using (new InstrumentMementoVerifyLock(_driverMemento))
                    {
                        if (hasDriverAttributes)
                        {
                            // Pushed before Execute, so Execute runs with the model edits made
                            // just before it.
                            triggeredInstrumentOperation.UpdateImmediateAttributes(_driverMemento, driverAttributes);
                        }
                        triggeredInstrumentOperation.Execute(_driverMemento);
                    }

                    // The export happens when attributes were pushed, or when the model is in
                    // monitor mode according to its debug status and the instrument supports
                    // exchanging configuration in that mode.
                    var exchangeConfigurationInMonitorMode = ModelMemento.MonitorMode.CurrentValue.IsMonitorMode(ModelMemento.DebugStatus.CurrentValue) && _supportsExchangeConfigurationInMonitorMode;
                    if (hasDriverAttributes || exchangeConfigurationInMonitorMode)
                    {
                        ExchangeConfiguration(true);
                    }

                    // Reached only when Execute and the export do not throw; otherwise immediate
                    // updates stay blocked until start work or a later successful execute sets the
                    // flag again.
                    _mementoUpdateImmediateSynchronization.MarkAllowed();
                    _instrumentObserverNotifier.NotifyExecute();
                }))
            };
        }

        /// <summary>
        /// Pulls driver-side changes into the model outside a transition and notifies observers.
        /// Does nothing while an execute is in progress.
        /// </summary>
        public void UpdateInstrumentImmediate()
        {
            if (!_mementoUpdateImmediateSynchronization.Allowed)
            {
                return;
            }

            // Locks on the driver memento so that the source queues and the driver-to-model copy
            // see one consistent driver state; notifications are sent after the lock is released.
            lock (_driverMemento)
            {
                // Handle attribute sources
                _synchronizedImmediateModelAttributeSourceCollection.EnqueueAddedAttributeSources(
                    _compositeAttributeSourceManager.HandleAddedAttributeSources());
                _synchronizedImmediateModelAttributeSourceCollection.EnqueueRemovedAttributeSources(
                    _compositeAttributeSourceManager.HandleRemovedAttributeSources());

                // Collect attributes to be updated in the main thread for UI synchronization.
                _synchronizedImmediateModelAttributeCollection.AddAttributes(
                    InstrumentMementoUtility.SynchronizeInstrumentMemento(_modelMemento, _driverMemento,
                        SynchronizationOperation.UpdateModelFromDriver, false));
            }

            _instrumentObserverNotifier.NotifyChangedAttributeSources(
                _synchronizedImmediateModelAttributeSourceCollection.DequeueAddedAttributeSource(),
                _synchronizedImmediateModelAttributeSourceCollection.DequeueRemovedAttributeSource());

            // Takes the attributes returned by ClearAttributes, which also include any queued by
            // the execute work; the HashSet keeps an attribute queued twice only once.
            var attributes = new HashSet<IAttribute>(_synchronizedImmediateModelAttributeCollection.ClearAttributes());
            _instrumentObserverNotifier.NotifyChangeAttributes(attributes);
        }

        private static bool CanInitializeFromState(InstrumentState candidate)
        {
            // Only Unknown and Closed can lead to initialization.
            return StateIsUnknown(candidate) || candidate == InstrumentState.Closed;
        }

        /// <summary>
        /// With export true, writes the configuration tree into a new JSON object and stores it as
        /// compact text in the driver memento's Configuration attribute. With export false, parses
        /// that text and passes it back into the configuration tree.
        /// </summary>
        private void ExchangeConfiguration(bool export)
        {
            if (export)
            {
                var jsonObject = new JObject();
                _configurationRoot.ExchangeConfiguration(_configurationLexicon, jsonObject, export);

                // Force text to use the appropriate configuration format
                _driverMemento.Configuration.CurrentValue = jsonObject.ToString(Newtonsoft.Json.Formatting.None);
                return;
            }

            // Import direction: reads the text currently held by the driver memento.
            var value = BaseLexicon.ParseJson(_driverMemento.Configuration.CurrentValue);

            _configurationRoot.ExchangeConfiguration(_configurationLexicon, value, export);
        }

        /// <summary>
        /// Rules are checked from top to bottom and the first match wins, so their order matters.
        /// Example: from Closed toward Started, CanInitializeFromState holds and the goal is not
        /// Shutdown, giving Initialized. From Stopped toward Shutdown gives Closed, and then from
        /// Closed toward Shutdown skips the initialize rules and gives Shutdown.
        /// </summary>
        private InstrumentState GetNextState(
            InstrumentState fromState,
            InstrumentState goalState)
        {
            if (goalState == InstrumentState.Unknown)
            {
                throw new ArgumentException(Strings.NoRuleToUnknown);
            }

            if (fromState == InstrumentState.Errored)
            {
                throw new ArgumentException(Strings.NoRuleFromErrored);
            }

            // Errored is reachable from every state except Errored itself, which was rejected
            // above.
            if (goalState == InstrumentState.Errored)
            {
                return InstrumentState.Errored;
            }

            if (CanInitializeFromState(fromState) && goalState == InstrumentState.InitializedAndReset)
            {
                return InstrumentState.InitializedAndReset;
            }

            // Any other goal from Unknown or Closed, except Shutdown, starts with a plain
            // initialize.
            if (CanInitializeFromState(fromState) && goalState != InstrumentState.Shutdown)
            {
                return InstrumentState.Initialized;
            }

            if (StateIsInitialized(fromState) && goalState == InstrumentState.MonitorModeChanged)
            {
                return InstrumentState.MonitorModeChanged;
            }

            // From either initialized state toward any goal other than MonitorModeChanged the next
            // step is Updated, even when the goal is Initialized.
            if (StateIsInitialized(fromState))
            {
                return InstrumentState.Updated;
            }

            // MonitorModeChanged and Updated always move on to Queried; Stopped does only when
            // Queried is the goal.
            if (fromState == InstrumentState.MonitorModeChanged
                || StateIsUpdated(fromState)
                || (StateIsStopped(fromState) && (goalState == InstrumentState.Queried)))
            {
                return InstrumentState.Queried;
            }

            if ((fromState == InstrumentState.Queried) && (goalState == InstrumentState.Started))
            {
                return InstrumentState.Started;
            }

            if ((fromState == InstrumentState.Queried) && (goalState == InstrumentState.Stopped))
            {
                return InstrumentState.Stopped;
            }

            // From Started every goal except Errored leads to Stopped first.
            if (fromState == InstrumentState.Started)
            {
                return InstrumentState.Stopped;
            }

            // From Stopped, both Updated and Started go back through Updated, which then queries
            // before starting.
            if (StateIsStopped(fromState) && ((goalState == InstrumentState.Updated) ||
                                              (goalState == InstrumentState.Started)))
            {
                return InstrumentState.Updated;
            }

            if (StateIsStopped(fromState) && ((goalState == InstrumentState.Closed) ||
                                              (goalState == InstrumentState.Shutdown)))
            {
                return InstrumentState.Closed;
            }

            if ((fromState == InstrumentState.Closed) && (goalState == InstrumentState.Shutdown))
            {
                return InstrumentState.Shutdown;
            }

            // For example, Queried toward Closed matches no rule and ends here.
            throw new ArgumentException(string.Format(Strings.NoRuleForTransition, fromState, goalState));
        }

        /// <summary>
        /// Here goalState is the next state already computed by GetNextState, so each case builds
        /// the work for exactly one step.
        /// </summary>
        private IReadOnlyList<WorkItem> CreateWorkItemsForGoingToState(
            InstrumentState fromState,
            InstrumentState goalState,
            bool isVisitingStartedState,
            MonitorMode newMonitorMode,
            bool changingMonitorMode)
        {
            IReadOnlyList<WorkItem> stateSpecificWorkItems;

            switch (goalState)
            {
                case InstrumentState.Initialized:
                    // Attributes are dirtied only when coming from Unknown, not when reopening
                    // from Closed.
                    stateSpecificWorkItems = CreateInitializeWorkItems(false,
                        fromState == InstrumentState.Unknown);
                    break;
                case InstrumentState.InitializedAndReset:
                    // A reset initialize always dirties the attributes, whichever state it starts
                    // from.
                    stateSpecificWorkItems = CreateInitializeWorkItems(true, true);
                    break;
                case InstrumentState.MonitorModeChanged:
                    stateSpecificWorkItems =
                        CreateChangeMonitorModeWorkItems(newMonitorMode, fromState, isVisitingStartedState);
                    break;
                case InstrumentState.Queried:
                    stateSpecificWorkItems = CreateQueryConfigurationWorkItems();
                    break;
                case InstrumentState.Started:
                    stateSpecificWorkItems = CreateStartWorkItems();
                    break;
                case InstrumentState.Stopped:
                    // Whether the step starts from Started decides whether the driver Stop call
                    // and the work manager stop are included.
                    stateSpecificWorkItems = CreateStopWorkItems(fromState == InstrumentState.Started,
                        isVisitingStartedState,
                        changingMonitorMode);
                    break;
                case InstrumentState.Updated:
                    stateSpecificWorkItems =
                        CreateUpdateConfigurationWorkItems(fromState, isVisitingStartedState);
                    break;
                case InstrumentState.Closed:
                    stateSpecificWorkItems = CreateCloseWorkItems();
                    break;
                case InstrumentState.Errored:
                    stateSpecificWorkItems = CreateErrorWorkItems();
                    break;
                case InstrumentState.Shutdown:
                    stateSpecificWorkItems = CreateShutdownWorkItems();
                    break;
                default:
                    throw new ArgumentException(string.Format(Strings.NoWorkForState, goalState));
            }

            // Shutdown items send their own started and complete notifications, so they are not
            // wrapped.
            if (goalState == InstrumentState.Shutdown)
            {
                return stateSpecificWorkItems;
            }
            else
            {
                // Wrap the state specific work items with our work items that indicate the state transition is
                // starting and complete.
                return WrapWithNotificationWorkItems(stateSpecificWorkItems, goalState);
            }
        }

        /// <summary>
        /// Resulting order: the started notification, the given items, then the complete
        /// notification. Both notification items are main-thread items created with true as the
        /// second argument.
        /// </summary>
        private IReadOnlyList<WorkItem> WrapWithNotificationWorkItems(IReadOnlyList<WorkItem> workItems,
            InstrumentState state)
        {
            var stateTransitionStartedWorkItem = WorkItem.CreateMainThreadWorkItem(
                new Action(() => { _instrumentObserverNotifier.NotifyStateTransitionStarted(state); }),
                true);

            var stateTransitionCompleteWorkItem = WorkItem.CreateMainThreadWorkItem(
                new Action(() => { _instrumentObserverNotifier.NotifyStateTransitionComplete(state); }),
                true);

            return EnumerableHelper.Append(EnumerableHelper.Prepend(workItems, stateTransitionStartedWorkItem),
                stateTransitionCompleteWorkItem).ToList();
        }

        /// <summary>
        /// Three items: the main thread clears any earlier transition error, the background
        /// initializes the driver with resetHardware, and the main thread notifies. With
        /// shouldDirtyAttributes, every synchronized driver attribute is marked dirty after
        /// Initialize returns.
        /// </summary>
        private IReadOnlyList<WorkItem> CreateInitializeWorkItems(bool resetHardware,
            bool shouldDirtyAttributes)
        {
            return new List<WorkItem>
            {
                WorkItem.CreateMainThreadWorkItem(new Action(() => { TransitionException = null; }), false),
                WorkItem.CreateBackgroundWorkItem(new Action(() =>
                {
                    using (new InstrumentMementoVerifyLock(_driverMemento))
                    {
                        InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                        _instrumentOperations,
                        nameof(IInstrumentOperations<TMementoType, TDriverOperationsType>.Initialize),
                        _driverMemento);

                        using (new AutoStopwatch($"{_instrumentOperations}.Initialize"))
                        {
                            _instrumentOperations.Initialize(_driverMemento, resetHardware);
                        }
                    }

                    // Runs after the verify-lock scope around Initialize has ended.
                    if (shouldDirtyAttributes)
                    {
                        foreach (var attribute in _driverMemento.SynchronizedAttributes)
                        {
                            attribute.MarkDirty();
                        }
                    }


                    // Called with true here and with false after QueryConfiguration, where the
                    // existing comment says user code may then sync.
                    _driverMemento.UpdateAttributeAccess(true);

                })),
                WorkItem.CreateMainThreadWorkItem(new Action(() =>
                {
                    _instrumentObserverNotifier.NotifyInitialize();
                }), false)
            };
        }

        /// <summary>
        /// When the operations do not implement the Debug interface, the step is a single empty
        /// main-thread item, so the wrapped transition still sends its started and complete
        /// notifications.
        /// </summary>
        private IReadOnlyList<WorkItem> CreateChangeMonitorModeWorkItems(
            MonitorMode newMonitorMode,
            InstrumentState fromState,
            bool isVisitingStartedState)
        {
            // The pattern variable debugInstrumentOperations is captured by the background item
            // below.
            if (!(_instrumentOperations is Debug.IInstrumentOperations<TMementoType> debugInstrumentOperations))
            {
                return new List<WorkItem>
                {
                    WorkItem.CreateMainThreadWorkItem(new Action(() =>
                    {
                        // Do nothing.
                    }), false)
                };
            }

            // Built once and shared by the three items: pre-update work fills it on the main
            // thread, the background item passes it to ChangeMonitorMode, and post-update work
            // reads it again.
            var updateInformation = new UpdateInformation(
                _updateActionCollection.UpdateBehaviorFlags,
                fromState)
            {
                IsVisitingStartedState = isVisitingStartedState,
            };

            return new List<WorkItem>
            {
                WorkItem.CreateMainThreadWorkItem(new Action(() =>
                {
                    // The model's monitor mode is set inside its own verify-lock scope, before the
                    // pre-update work runs.
                    using (new InstrumentMementoVerifyLock(ModelMemento)) ModelMemento.MonitorMode.CurrentValue = newMonitorMode;
                    PerformPreUpdateWorkOnMainThread(updateInformation);
                }), false),
                WorkItem.CreateBackgroundWorkItem(new Action(() =>
                {
                    using (new InstrumentMementoVerifyLock(_driverMemento))
                    {
                        InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                            _instrumentOperations,
                            nameof(IInstrumentOperations<TMementoType, TDriverOperationsType>.InvalidateConfiguration),
                            _driverMemento);
                        // Driver order: invalidate the configuration, change the monitor mode,
                        // then validate.
                        _instrumentOperations.InvalidateConfiguration();

                        InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                            _instrumentOperations,
                            nameof(Debug.IInstrumentOperations<TMementoType>.ChangeMonitorMode),
                            _driverMemento,
                            updateInformation);
                        using (new AttributeUpdateBehaviorLock(_driverMemento))
                        debugInstrumentOperations.ChangeMonitorMode(_driverMemento, updateInformation);

                        InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                            _instrumentOperations,
                            nameof(IInstrumentOperations<TMementoType, TDriverOperationsType>.ValidateConfiguration),
                            _driverMemento);
                        _instrumentOperations.ValidateConfiguration(_driverMemento);
                    }



                })),
                WorkItem.CreateMainThreadWorkItem(new Action(() =>
                {
                    PerformPostUpdateWorkOnMainThread(updateInformation);
                    // Reports the model's monitor mode as it stands after the post-update sync.
                    _instrumentObserverNotifier.NotifyChangeMonitorMode(ModelMemento.MonitorMode.CurrentValue);
                }), true)
            };
        }

        /// <summary>
        /// The background item queries the driver and exports the configuration. The main-thread
        /// item then pulls all driver changes into the model, reports sources and attributes inside
        /// one Begin/End dynamic-changes pair, and finally sends the query notification.
        /// </summary>
        private IReadOnlyList<WorkItem> CreateQueryConfigurationWorkItems()
        {
            return new List<WorkItem>
            {
                WorkItem.CreateBackgroundWorkItem(new Action(() =>
                {
                    using (new InstrumentMementoVerifyLock(_driverMemento))
                    {
                        InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                            _instrumentOperations,
                            nameof(IInstrumentOperations<TMementoType, TDriverOperationsType>.QueryConfiguration),
                            _driverMemento);
                        _instrumentOperations.QueryConfiguration(_driverMemento);

                        //After we've queried the configuration, user code should be allowed to sync.
                        _driverMemento.UpdateAttributeAccess(false);

                        // Exported after the query, so the driver's Configuration text reflects
                        // what was just read.
                        ExchangeConfiguration(true);
                    }



                })),
                WorkItem.CreateMainThreadWorkItem(new Action(() =>
                {
                    var addedSources = _compositeAttributeSourceManager.HandleAddedAttributeSources();
                    var removedSources = _compositeAttributeSourceManager.HandleRemovedAttributeSources();

                    // Passes true here, unlike the immediate path, which passes false.
                    var changedAttributes = InstrumentMementoUtility.SynchronizeInstrumentMemento(_modelMemento,
                        _driverMemento,
                        SynchronizationOperation.UpdateModelFromDriver, true);

                    _instrumentObserverNotifier.BeginNotifyDynamicChanges();
                    _instrumentObserverNotifier.NotifyChangedAttributeSources(addedSources, removedSources);
                    _instrumentObserverNotifier.NotifyChangeAttributes(changedAttributes);
                    _instrumentObserverNotifier.EndNotifyDynamicChanges();

                    _instrumentObserverNotifier.NotifyQueryConfiguration();
                }), false)
            };
        }

        /// <summary>
        /// Allows immediate updates again, refuses to start when the model has no channels and
        /// cannot add one, then calls Start. The work manager's start item, if any, comes last,
        /// after the start notification.
        /// </summary>
        private IReadOnlyList<WorkItem> CreateStartWorkItems()
        {
            var result = new List<WorkItem>();

            result.Add(WorkItem.CreateBackgroundWorkItem(new Action(() =>
            {
                _mementoUpdateImmediateSynchronization.MarkAllowed();

                // Thrown before Start is called, so the driver is not started.
                if (!ModelMemento.Channels.Any() && !ModelMemento.CanAddChannel)
                {
                    throw new InstrumentFrameworkException(Strings.NoSupportedDevices);
                }

                InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                    _instrumentOperations,
                    nameof(IInstrumentOperations<TMementoType, TDriverOperationsType>.Start),
                    _driverMemento);

                _instrumentOperations.Start(_driverMemento);
            })));

            result.Add(WorkItem.CreateMainThreadWorkItem(new Action(() => { _instrumentObserverNotifier.NotifyStart(); }),
                false));

            if (_workManager != null)
            {
                result.Add(_workManager.CreateStartWorkItem(_driverMemento));
            }

            return result;
        }

        /// <summary>
        /// The Debug flag StoppingFromMonitorModeChange is set right away, when the items are built
        /// rather than when they run. It is set back to false only after the driver Stop returns;
        /// when the instrument was not started it keeps the value given.
        /// </summary>
        private IReadOnlyList<WorkItem> CreateStopWorkItems(bool isInstrumentStarted, bool isVisitingStartedState,
            bool changingMonitorMode)
        {
            // No-op default, so the calls below need no type check when the operations lack the
            // Debug interface.
            var setStoppingFromMonitorModeChange = (Action<bool>)((newChangingMonitorMode) => { });
            if (_instrumentOperations is Debug.IInstrumentOperations<TMementoType> debugOperations)
            {
                setStoppingFromMonitorModeChange = (newChangingMonitorMode) =>
                {
                    debugOperations.StoppingFromMonitorModeChange = newChangingMonitorMode;
                };
            }

            setStoppingFromMonitorModeChange(changingMonitorMode);

            var result = new List<WorkItem>();
            // Shared final item: copies the driver to the model, reports the changed attributes,
            // then sends the stop notification with both flags.
            var mainThreadWorkItem = WorkItem.CreateMainThreadWorkItem(new Action(() =>
            {
                var updatedAttributes = InstrumentMementoUtility.SynchronizeInstrumentMemento(_modelMemento,
                    _driverMemento,
                    SynchronizationOperation.UpdateModelFromDriver, true);
                _instrumentObserverNotifier.NotifyChangeAttributes(updatedAttributes);
                _instrumentObserverNotifier.NotifyStop(isVisitingStartedState, isInstrumentStarted);
            }), true);

            // Not started, as when going from Queried to Stopped: nothing runs on the driver, only
            // the sync and the notification.
            if (!isInstrumentStarted)
            {
                result.Add(mainThreadWorkItem);

                return result;
            }

            // The work manager stops before the driver's Stop call.
            if (_workManager != null)
            {
                result.Add(_workManager.CreateStopWorkItem());
            }

            result.Add(WorkItem.CreateBackgroundWorkItem(new Action(() =>
            {
                InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                    _instrumentOperations,
                    nameof(IInstrumentOperations<TMementoType, TDriverOperationsType>.Stop),
                    _driverMemento);
                using (new InstrumentMementoVerifyLock(_driverMemento))
                {
                    _instrumentOperations.Stop(_driverMemento);
                    setStoppingFromMonitorModeChange(false);
                }
            })));

            result.Add(mainThreadWorkItem);

            return result;
        }

        /// <summary>
        /// Pre-update work fills updateInformation and pushes model changes to the driver. The
        /// background item applies them through UpdateConfiguration and validates the result.
        /// Post-update work pulls the results back, notifies, and may clear undo/redo.
        /// </summary>
        private IReadOnlyList<WorkItem> CreateUpdateConfigurationWorkItems(InstrumentState fromState,
            bool isVisitingStartedState)
        {
            var updateInformation = new UpdateInformation(
                _updateActionCollection.UpdateBehaviorFlags,
                fromState)
            {
                IsVisitingStartedState = isVisitingStartedState
            };

            return new List<WorkItem>
            {
                WorkItem.CreateMainThreadWorkItem(new Action(() =>
                {
                    PerformPreUpdateWorkOnMainThread(updateInformation);
                    _instrumentObserverNotifier.NotifyIsInteractionEnabledChange();
                }), false),
                WorkItem.CreateBackgroundWorkItem(new Action(() =>
                {
                    using (new InstrumentMementoVerifyLock(_driverMemento))
                    {
                        // updateInformation decides from the operations whether the configuration
                        // must be cleared; if so, it is cleared and invalidated before the update.
                        updateInformation.UpdateConfigurationCleared(_instrumentOperations);
                        if (updateInformation.ConfigurationCleared)
                        {
                            _instrumentOperations.ClearConfiguration(_driverMemento);
                            _instrumentOperations.InvalidateConfiguration();
                        }

                        // Checked after any clear but before UpdateConfiguration, so a model
                        // without channels that cannot add one never reaches the driver update.
                        if (!ModelMemento.Channels.Any() && !ModelMemento.CanAddChannel)
                        {
                            throw new InstrumentFrameworkException(Strings.NoSupportedDevices);
                        }

                        InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                            _instrumentOperations,
                            nameof(IInstrumentOperations<TMementoType, TDriverOperationsType>.UpdateConfiguration),
                            _driverMemento,
                            updateInformation.SynchronizedDriverAttributes);
                        // UpdateConfiguration runs inside both an update-behavior scope and a
                        // batch scope on the driver memento; both end before validation.
                        using (new AttributeUpdateBehaviorLock(_driverMemento))
                        using (_instrumentOperations.EnterBatchScope(_driverMemento))
                        {
                            _instrumentOperations.UpdateConfiguration(_driverMemento, updateInformation);
                        }

                        InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                            _instrumentOperations,
                            nameof(IInstrumentOperations<TMementoType, TDriverOperationsType>.ValidateConfiguration),
                            _driverMemento);
                        _instrumentOperations.ValidateConfiguration(_driverMemento);
                    }

                })),
                WorkItem.CreateMainThreadWorkItem(new Action(() =>
                {
                    PerformPostUpdateWorkOnMainThread(updateInformation);
                    _instrumentObserverNotifier.NotifyUpdateConfiguration();
                    _instrumentObserverNotifier.NotifyIsInteractionEnabledChange();

                    // Evaluated after the post-update work, which has already gathered the channel
                    // changes that ShouldClearUndoRedo reads.
                    if (ShouldClearUndoRedo(fromState, updateInformation))
                    {
                        _undoRedoService?.ClearStacks();
                    }
                }), true)
            };
        }

        /// <summary>
        /// True for the first update after initialize, or when any channel was added or removed.
        /// For example, an update from Stopped with no channel change returns false and keeps the
        /// stacks.
        /// </summary>
        private static bool ShouldClearUndoRedo(InstrumentState fromState, UpdateInformation updateInformation)
        {
            if (StateIsInitialized(fromState))
            {
                return true;
            }

            if (updateInformation.AddedChannels.Count != 0 || updateInformation.RemovedChannels.Count != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Closes the driver in the background, then notifies on the main thread.
        /// </summary>
        private IReadOnlyList<WorkItem> CreateCloseWorkItems()
        {
            return new List<WorkItem>
            {
                WorkItem.CreateBackgroundWorkItem(new Action(() =>
                {
                    using (new InstrumentMementoVerifyLock(_driverMemento))
                    {
                        InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                            _instrumentOperations,
                            nameof(IInstrumentOperations<TMementoType, TDriverOperationsType>.Close),
                            _driverMemento);
                        _instrumentOperations.Close(_driverMemento);
                    }


                })),
                WorkItem.CreateMainThreadWorkItem(new Action(() => { _instrumentObserverNotifier.NotifyClose(); }),
                    false)
            };
        }

        /// <summary>
        /// Stops the work manager if there is one, aborts the driver, and reports
        /// TransitionException unless it is AbortException. The comparison is made when the items
        /// are built, while NotifyError reads the property when its item runs.
        /// </summary>
        private IReadOnlyList<WorkItem> CreateErrorWorkItems()
        {
            var result = new List<WorkItem>();

            if (_workManager != null)
            {
                result.Add(_workManager.CreateStopWorkItem());
            }

            result.Add(CreateAbortWorkItem());

            if (TransitionException != AbortException)
            {
                result.Add(WorkItem.CreateMainThreadWorkItem(new Action(() =>
                {
                    _instrumentObserverNotifier.NotifyError(TransitionException);
                }), false));
            }

            return result;
        }

        /// <summary>
        /// The main-thread item reports started, shutdown and complete by itself; the finally block
        /// sends complete even if NotifyShutdown throws. The background item then shuts down the
        /// sequencer and clears the property.
        /// </summary>
        private IReadOnlyList<WorkItem> CreateShutdownWorkItems()
        {
            return new List<WorkItem>
            {
                WorkItem.CreateMainThreadWorkItem(
                    new Action(() =>
                    {
                        _instrumentObserverNotifier.NotifyStateTransitionStarted(InstrumentState.Shutdown);
                        try
                        {
                            _instrumentObserverNotifier.NotifyShutdown();
                        }
                        finally
                        {
                            _instrumentObserverNotifier.NotifyStateTransitionComplete(InstrumentState.Shutdown);
                        }
                    }), false),
                WorkItem.CreateBackgroundWorkItem(new Action(() =>
                {
                    WorkSequencer.Shutdown();
                    WorkSequencer = null;
                }))
            };
        }

        /// <summary>
        /// Unlike most driver calls here, Abort is not inside an InstrumentMementoVerifyLock scope.
        /// </summary>
        private WorkItem CreateAbortWorkItem()
        {
            return WorkItem.CreateBackgroundWorkItem(new Action(() =>
            {
                InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod(
                    _instrumentOperations,
                    nameof(IInstrumentOperations<TMementoType, TDriverOperationsType>.Abort));
                _instrumentOperations.Abort(_driverMemento);
            }));
        }

        /// <summary>
        /// Polling is tested before triggered, so operations implementing both get the polled
        /// manager; null when neither interface is implemented.
        /// </summary>
        private InstrumentWorkManager<TMementoType, TDriverOperationsType> CreateWorkManager(IPollTimer timer)
        {
            if (_instrumentOperations is IPollingInstrumentOperations<TMementoType, TDriverOperationsType>)
            {
                return new PolledInstrumentWorkManager<TMementoType, TDriverOperationsType>(this,
                    (IPollingInstrumentOperations<TMementoType, TDriverOperationsType>)_instrumentOperations, timer);
            }

            if (_instrumentOperations is ITriggeredInstrumentOperations<TMementoType, TDriverOperationsType>)
            {
                return new TriggeredInstrumentWorkManager<TMementoType, TDriverOperationsType>(this,
                    (ITriggeredInstrumentOperations<TMementoType, TDriverOperationsType>)_instrumentOperations);
            }

            return null;
        }

        /// <summary>
        /// Runs pending update actions, then takes one of two paths depending on whether the
        /// model's Configuration attribute changed. Without a change, source changes and changed
        /// model attributes are collected and copied to the driver. With one, queued source changes
        /// are dropped, all sources removed, the driver's configuration imported from its text, the
        /// Server attribute copied back, and every changed driver attribute listed; post-update
        /// sync then uses the absolute mode.
        /// </summary>
        private void PerformPreUpdateWorkOnMainThread(UpdateInformation updateInformation)
        {
            using (new InstrumentMementoVerifyLock(_modelMemento))
            {
                _updateActionCollection.HandleUpdateActions();
            }

            if (!((IAttributeInternal)ModelMemento.Configuration).Changed)
            {
                using (_instrumentOperations.EnterBatchScope(ModelMemento))
                {
                    updateInformation.UpdateAddedAttributeSources(
                        _compositeAttributeSourceManager.HandleAddedAttributeSources());
                    updateInformation.UpdateRemovedAttributeSources(
                        _compositeAttributeSourceManager.HandleRemovedAttributeSources());
                    updateInformation.SynchronizedModelAttributes.AddRange(
                        InstrumentMementoUtility.SynchronizeInstrumentMemento(_modelMemento,
                            _driverMemento, SynchronizationOperation.UpdateDriverFromModel, true));
                }
            }
            else
            {
                // Any pending add or remove is discarded, since all sources are removed just
                // below.
                _compositeAttributeSourceManager.ClearAddRemoveQueue();

                // Copies changed model attributes to the driver before the import below, which
                // reads the driver memento's Configuration text.
                updateInformation.SynchronizedModelAttributes.AddRange(
                    InstrumentMementoUtility.SynchronizeInstrumentMemento(_modelMemento, _driverMemento,
                        SynchronizationOperation.UpdateDriverFromModel, true));

                _compositeAttributeSourceManager.RemoveAllAttributeSources();
                updateInformation.UpdateRemovedAttributeSources(
                    _compositeAttributeSourceManager.HandleRemovedAttributeSources());

                using (new InstrumentMementoVerifyLock(_driverMemento))
                {
                    ExchangeConfiguration(false);
                }

                // Tells PerformPostUpdateWorkOnMainThread to use this operation instead of the
                // default one when it copies driver to model.
                updateInformation.PostUpdateSynchronizationOperation =
                    SynchronizationOperation.UpdateModelFromDriverAbsolute;

                SynchronizeServer();
                updateInformation.UpdateAddedAttributeSources(_compositeAttributeSourceManager
                    .HandleAddedAttributeSources());
                updateInformation.SynchronizedDriverAttributes.AddRange(_driverMemento.SynchronizedAttributes
                    .Where(attribute => ((IAttributeInternal)attribute).Changed));
            }

            // Both paths end by adding the driver counterparts of the synchronized model
            // attributes.
            updateInformation.SynchronizedDriverAttributes.AddRange(
                InstrumentMementoUtility.GetDriverAttributes(_modelMemento, _driverMemento,
                    updateInformation.SynchronizedModelAttributes));
        }

        /// <summary>
        /// Copies the driver's Server attribute into the model only when both mementos derive from
        /// BaseInstrumentMemento and that attribute changed; otherwise it does nothing.
        /// </summary>
        private void SynchronizeServer()
        {
            if (_driverMemento is BaseInstrumentMemento driverMemento)
            {
                if (_modelMemento is BaseInstrumentMemento modelMemento)
                {
                    if (driverMemento.Server.Changed)
                    {
                        AttributeUtility.SynchronizeAttribute(modelMemento.Server, driverMemento.Server,
                            SynchronizationOperation.UpdateModelFromDriver);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the driver's hide-graph state, collects source changes raised during the update,
        /// copies driver to model with the operation chosen in the pre-update work, and notifies
        /// the union of those attributes and the model attributes pushed before the update; the
        /// HashSet keeps each attribute once.
        /// </summary>
        private void PerformPostUpdateWorkOnMainThread(UpdateInformation updateInformation)
        {
            using (new InstrumentMementoVerifyLock(_driverMemento))
            {
                InstrumentMementoUtility.UpdateHideGraph(_driverMemento);
            }

            var changedAttributes = new HashSet<IAttribute>();
            updateInformation.UpdateAddedAttributeSources(_compositeAttributeSourceManager.HandleAddedAttributeSources());
            updateInformation.UpdateRemovedAttributeSources(
                _compositeAttributeSourceManager.HandleRemovedAttributeSources());
            changedAttributes.AddRange(InstrumentMementoUtility.SynchronizeInstrumentMemento(
                _modelMemento, _driverMemento, updateInformation.PostUpdateSynchronizationOperation, true));

            changedAttributes.AddRange(updateInformation.SynchronizedModelAttributes);

            _instrumentObserverNotifier.NotifyChangedAttributeSources(updateInformation.AddedAttributeSources,
                updateInformation.RemovedAttributeSources);
            _instrumentObserverNotifier.NotifyChangeAttributes(changedAttributes);
        }
    }
}
