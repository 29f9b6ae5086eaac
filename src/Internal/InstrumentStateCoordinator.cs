/*
 * Drives an instrument through a queue of target states one transition at a time, on a single
 * thread. Requests to start, stop, close, shut down, update or reset the monitor mode append
 * waypoint states to _activeRoute. If no walk is running, GoToNextState asks the transition
 * manager for one step toward the route head and schedules its work items with this object as
 * observer. Each completion reaches OnStateTransitionComplete, which records the new state, drops
 * reached waypoints and either schedules the next step or ends the walk. Work exceptions go to the
 * error strategy or force the Errored state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.EventTracing;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Coordinates Instrument state queue with its UI, handles asynchronous work results, manages the reset monitor mode state,
    /// Instrument error handling, and general tracking of Instrument state.
    /// Only manages state-change walking on a single thread.
    /// </summary>
    /// <typeparam name="TMementoType">Instrument type, to hold model</typeparam>
    internal sealed class InstrumentStateCoordinator<TMementoType, TDriverOperationsType> : IWorkObserver
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        private readonly NationalInstruments.Composition.ICompositionHost _host;

        private readonly InstrumentStateTransitionManager<TMementoType, TDriverOperationsType> _transitionManager;
        /// <summary>
        /// Pending waypoints: the head is the state the running walk is moving toward, the last
        /// entry is the goal. The last entry stays queued until the walk finishes, so Peek has an
        /// element while walking.
        /// </summary>
        private readonly Queue<InstrumentState> _activeRoute;
        /// <summary>
        /// One token per transition scheduled by GoToNextState; dequeued on completion or
        /// cancellation, and cleared all at once when entering Errored.
        /// </summary>
        private readonly Queue<IWorkSequenceToken> _transitionTokens;
        private readonly IInstrument _instrument;
        private readonly IInstrumentObserverNotifier _instrumentObserverNotifier;
        private readonly IUpdateActionCollection _updateActionCollection;
        /// <summary>
        /// Observer for callback work items such as monitor-mode resets and stop requests, built
        /// with only an exception handler, so their failures take the same OnWorkException path as
        /// transitions.
        /// </summary>
        private readonly IWorkObserver _callbackWorkObserver;

        /// <summary>
        /// Once set, kept across later exceptions (see ??= in OnWorkException); dropped when
        /// UpdateInstrumentErrorHandler returns true after a transition.
        /// </summary>
        private IInstrumentErrorStrategy? _activeErrorStrategy = null;

        private InstrumentState _currentState;
        /// <summary>
        /// Target of the transition whose work is in flight; becomes _currentState when that work
        /// completes.
        /// </summary>
        private InstrumentState _nextState;

        /// <summary>
        /// Set only by GoToErroredState and not cleared anywhere in this class, so afterwards
        /// GoToStates ignores requests and only the unconditional paths (stop, close, shutdown,
        /// monitor reset) enqueue states.
        /// </summary>
        private bool _errored;
        private bool _hasEverStarted;

        /// <summary>
        /// True while a walk is in progress; volatile because BeginWaitForUnblockedTransitions
        /// reads it from a background work item.
        /// </summary>
        private volatile bool _walking;
        /// <summary>
        /// Keeps several polling loops from stacking up when monitor-mode resets arrive during a
        /// walk.
        /// </summary>
        private bool _blockedResetInstrumentCallbackQueued;
        private MonitorMode _monitorMode;

        public InstrumentStateCoordinator(
            IInstrument instrument,
            InstrumentStateTransitionManager<TMementoType, TDriverOperationsType> transitionManager,
            IUpdateActionCollection updateActionCollection,
            IInstrumentObserverNotifier instrumentObserverNotifier)
        {
            this._instrument = instrument;
            this._host = this._instrument?.Definition?.Host;

            this._transitionManager = transitionManager;
            this._updateActionCollection = updateActionCollection;
            this._instrumentObserverNotifier = instrumentObserverNotifier;
            this._callbackWorkObserver = new CallbackWorkObserver(null, null, OnWorkException);

            this._currentState = InstrumentState.Unknown;
            this._nextState = InstrumentState.Unknown;

            this._activeRoute = new Queue<InstrumentState>();
            this._transitionTokens = new Queue<IWorkSequenceToken>();

            this._errored = false;
            this._hasEverStarted = false;
            this._walking = false;

            _transitionManager.WorkObserver = this;
        }

        public TMementoType ModelMemento => this._transitionManager.ModelMemento;

        public InstrumentState State => this._currentState;

        /// <summary>
        /// Tested against the goal, not the current state, so a start that is queued but not yet
        /// reached already counts.
        /// </summary>
        public bool CanStartInstrument => GoalState != InstrumentState.Started &&
            GoalState != InstrumentState.Closed &&
                    GoalState != InstrumentState.Errored;

        public bool CanStopInstrument => GoalState != InstrumentState.Stopped &&
                GoalState != InstrumentState.Closed &&
                GoalState != InstrumentState.Errored;

        public bool IsUpdatingOrUpdated
        {
            // Also true during a walk whose route still holds an Updated waypoint that has not
            // been reached.
            get { return this.State == InstrumentState.Updated || ((_walking) && (this._activeRoute.Contains(InstrumentState.Updated))); }
        }

        public bool IsQueryingOrQueried
        {
            get { return this.State == InstrumentState.Queried || ((_walking) && (this._activeRoute.Contains(InstrumentState.Queried))); }
        }

        private bool IsStartingOrStarted
        {
            get { return this.GoalState == InstrumentState.Started || this.State == InstrumentState.Started; }
        }

        private InstrumentState GoalState
        {
            // The route's last entry is the final destination; with no walk running the instrument
            // is already where it is going.
            get { return this._walking ? this._activeRoute.Last() : this._currentState; }
        }

        private bool InstrumentIsStableAtStopped => InstrumentStateTransitionManager<TMementoType, TDriverOperationsType>.StateIsStopped(this._currentState) && !_walking;

        private bool InstrumentCanChangeStates => !InstrumentIsClosing && !InstrumentIsShuttingDown;

        /// <summary>
        /// Uses the transition manager's StateIsStopped test on the route's last entry, so a walk
        /// that ends at such a state counts as stopping.
        /// </summary>
        private bool InstrumentIsStopping => InstrumentStateTransitionManager<TMementoType, TDriverOperationsType>.StateIsStopped(this._activeRoute.LastOrDefault());

        private bool InstrumentIsClosing => this._activeRoute.Contains(InstrumentState.Closed);

        /// <summary>
        /// Counts whether Shutdown has been reached or is only queued anywhere in the route.
        /// </summary>
        private bool InstrumentIsShuttingDown => this._activeRoute.Contains(InstrumentState.Shutdown) || this._currentState == InstrumentState.Shutdown;

        /// <summary>
        /// Tries to start the Instrument.
        /// </summary>
        public void StartInstrument()
        {
            // Only logs; the start itself is gated by the separate condition below, which also
            // rejects closing or shutdown routes and a start that is already the goal or reached.
            if (!this.CanStartInstrument)
            {
                InstrumentFrameworkEventSource.Log.StartInstrumentWhileDisallowed();
            }

            this.StartInstrument(this.InstrumentCanChangeStates && !this.IsStartingOrStarted);
        }

        /// <summary>
        /// Shuts down the Instrument.
        /// </summary>
        public void ShutdownInstrument()
        {
            // Example: stable at Stopped gives [Closed, Shutdown]; while running it gives
            // [Stopped, Closed, Shutdown].
            var closeSequence = BuildCloseSequence();
            closeSequence.Add(InstrumentState.Shutdown);

            GoToStatesUnconditionally(closeSequence);
        }

        /// <summary>
        /// Stops the Instrument.
        /// </summary>
        public void StopInstrument()
        {
            if (!this.CanStopInstrument) {
                InstrumentFrameworkEventSource.Log.StopInstrumentWhileDisallowed(ModelMemento, _currentState, _walking, _activeRoute.ToList());
            }

            this.StopInstrumentCore();
        }

        private void StopInstrumentCore()
        {
            // Avoids queuing another Stopped when the instrument rests at a stopped state with no
            // walk, or when the route already ends at one.
            if (this.InstrumentIsStableAtStopped || this.InstrumentIsStopping)
            {
                return;
            }

            GoToStatesUnconditionally(new[] { InstrumentState.Stopped });
        }

        /// <summary>
        /// Closes the Instrument.
        /// </summary>
        public void CloseInstrument()
        {
            var closeSequence = BuildCloseSequence();

            this.GoToStatesUnconditionally(closeSequence);
        }

        /// <summary>
        /// Stops the Instrument, but will not schedule the close state.
        /// </summary>
        public void StopInstrumentUnconditionally()
        {
            if (!this.CanStopInstrument)
            {
                InstrumentFrameworkEventSource.Log.StopInstrumentWhileDisallowed(ModelMemento, _currentState, _walking, _activeRoute.ToList());
            }

            // Read before clearing, because clearing the route would drop a queued Shutdown and
            // turn the property false.
            var instrumentIsShuttingDown = this.InstrumentIsShuttingDown;

            // Discards queued waypoints and pending update actions so the stop replaces them
            // instead of following them.
            this._activeRoute.Clear();
            this._updateActionCollection.Clear();

            this.StopInstrumentCore();

            if (instrumentIsShuttingDown)
            {
                // Puts the shutdown back after the stop so the instrument still ends at Shutdown.
                this._activeRoute.Enqueue(InstrumentState.Shutdown);
            }
        }

        /// <summary>
        /// Schedule the work for resetting the Instrument when returning from kernel mode.
        /// </summary>
        /// <param name="newMonitorMode">New <see cref="MonitorMode"/> after exiting from kernel mode.</param>
        public void HandleChangeMonitorModeCallback(MonitorMode newMonitorMode)
        {
            // We only care about the Instrument Started scenario, and when the Instrument get the start command in Kernel mode.
            if (!_hasEverStarted && this.GoalState == InstrumentState.Started)
            {
                // The instrument never reached Started and the walk is headed there: that walk is
                // replaced with a query-then-stop route before the reset is scheduled.
                this._activeRoute.Clear();
                this._activeRoute.Enqueue(InstrumentState.Queried);
                this._activeRoute.Enqueue(InstrumentState.Stopped);
            }

            // The mode is stored and the reset run inside a main-thread work item sent through the
            // sequencer, not called directly.
            var work = WorkItem.CreateMainThreadWorkItem(() =>
            {
                this._monitorMode = newMonitorMode;
                this.ResetInstrumentForMonitorMode();
            });

            this.ScheduleCallbackWork(work);
        }

        /// <summary>
        /// Schedule the work for stopping the Instrument.
        /// </summary>
        /// <remarks>This method was created to support the stop Instrument action in Stop VI.</remarks>
        public void HandleStopInstrumentCallback()
        {
            var work = WorkItem.CreateMainThreadWorkItem(() =>
            {
                this.StopInstrumentCore();
            });

            this.ScheduleCallbackWork(work);
        }

        void IWorkObserver.OnWorkComplete()
        {
            if (!this._errored)
            {
                // Skipped once errored, because GoToErroredState has already emptied the token
                // queue.
                this._transitionTokens.Dequeue();
            }

            // The finished step's target _nextState becomes the current state and the walk
            // continues from there.
            this.OnStateTransitionComplete(this._nextState);
        }

        void IWorkObserver.OnWorkCanceled()
        {
            if (!this._errored)
            {
                this._transitionTokens.Dequeue();
            }

            // A canceled step ends the walk without changing _currentState, and the route keeps
            // its entries.
            this._walking = false;
        }

        void IWorkObserver.OnWorkException(AggregateException exception)
        {
            OnWorkException(exception);
        }

        /// <summary>
        /// Updates the Instrument now or at the next start.
        /// </summary>
        public void UpdateInstrumentWithAction(IUpdateAction updateAction)
        {
            this._updateActionCollection.AddUpdateAction(updateAction);
            // Lets an active error strategy see the combined update flags before any state change
            // is decided.
            this._activeErrorStrategy?.PreviewUpdateInstrumentWithAction(this._updateActionCollection.UpdateBehaviorFlags);

            //if the Instrument is already started and there are no updates scheduled as part of the start (start-and-stop updates, etc.),
            //just do an immediate update and take no action in the state transition engine
            if (this._currentState == InstrumentState.Started &&
                this._updateActionCollection.All(UpdateActionCollection.UpdateImmediately))
            {
                return;
            }

            // In real-time monitor mode the update rides on the full monitor-mode reset (close,
            // reinitialize, query, start) instead of an update route.
            if (this.ModelMemento.MonitorMode.CurrentValue == MonitorMode.RealTime)
            {
                // Both branches require a reference count of zero; with a non-zero count the
                // action stays in the collection and no route is built here.
                if (this.ModelMemento.InstrumentUpdateReferenceCount == 0)
                {
                    this.HandleChangeMonitorModeCallback(MonitorMode.RealTime);
                }
            }
            else if (this.ModelMemento.InstrumentUpdateReferenceCount == 0)
            {
                // A single action asking to stop or reinitialize afterwards shapes the whole
                // route.
                var overrideGoalStateToStopped = this._updateActionCollection.Any(UpdateActionCollection.UpdateThenStop);
                var updateThroughInitializedState = this._updateActionCollection.Any(UpdateActionCollection.UpdateThenReinitialize);
                this.UpdateInstrument(overrideGoalStateToStopped, updateThroughInitializedState);
            }
        }

        /// <summary>
        /// Updates <see cref="IUpdateAction"/>s to the Instrument immediately.
        /// </summary>
        public void UpdateInstrumentImmediate()
        {
            _transitionManager.UpdateInstrumentImmediate();
        }

        private void UpdateInstrument(bool overrideGoalStateToStopped, bool updateThroughInitializedState)
        {
            var updateSequence = new List<InstrumentState>();

            // Reinitialization passes through Closed and Initialized first, except from Unknown.
            if (updateThroughInitializedState && this._currentState != InstrumentState.Unknown)
            {
                updateSequence.Add(InstrumentState.Closed);
                updateSequence.Add(InstrumentState.Initialized);
            }

            updateSequence.Add(InstrumentState.Updated);

            // Example: running with no stop request gives [Updated, Started]; with UpdateThenStop,
            // or a goal already Stopped, Closed or Errored, it gives [Updated, Stopped]; adding
            // UpdateThenReinitialize gives [Closed, Initialized, Updated, Stopped].
            var goalState = (this.CanStopInstrument && (!overrideGoalStateToStopped)) ? InstrumentState.Started : InstrumentState.Stopped;

            updateSequence.Add(goalState);

            // if there's already an update at the end of the active route, and we're not already losing and regaining our reservation, don't add a new update
            var willSkipUpdate = this.SequenceMatchesTailOfActiveRoute(updateSequence);

            this.GoToStatesOnCondition(updateSequence, this.InstrumentCanChangeStates && (!willSkipUpdate));
        }

        private void ResetInstrumentForMonitorMode()
        {
            // No reset once shutdown is reached or queued.
            if (this.InstrumentIsShuttingDown)
            {
                return;
            }

            // A poll is already waiting and will rerun this method when the walk ends.
            if (this._blockedResetInstrumentCallbackQueued)
            {
                return;
            }

            // Mid-walk the reset is deferred: the flag is set and a poll retries once the walk has
            // finished.
            if (this._walking)
            {
                this._blockedResetInstrumentCallbackQueued = true;
                this.BeginWaitForUnblockedTransitions();
                return;
            }

            // Pending waypoints are discarded; the reset route replaces them.
            this._activeRoute.Clear();

            var resetMonitorSequence = this.BuildCloseSequence();
            resetMonitorSequence.Add(InstrumentState.Initialized);
            resetMonitorSequence.Add(InstrumentState.MonitorModeChanged);
            resetMonitorSequence.Add(InstrumentState.Queried);

            // Example: RealTime mode from a stable Stopped gives [Closed, Initialized,
            // MonitorModeChanged, Queried, Started]; another mode without
            // ShouldStartAfterMonitorModeChange ends at Stopped instead.
            var goalState = ((this._monitorMode == MonitorMode.RealTime) || this._instrument.ShouldStartAfterMonitorModeChange)
                ? InstrumentState.Started
                : InstrumentState.Stopped;

            resetMonitorSequence.Add(goalState);

            this.GoToStatesUnconditionally(resetMonitorSequence);
        }

        private void BeginWaitForUnblockedTransitions()
        {
            // Checks _walking once per second on a background item; each check that finds a walk
            // schedules a fresh item rather than looping inside this one.
            var work = WorkItem.CreateBackgroundWorkItem(async () =>
            {
                if (this._walking)
                {
                    await Task.Delay(1000);
                    this.BeginWaitForUnblockedTransitions();
                    return;
                }

                this.ScheduleCallbackWork(WorkItem.CreateMainThreadWorkItem(() =>
                {
                    // The flag is cleared before retrying so the retry is not rejected by its own
                    // guard.
                    this._blockedResetInstrumentCallbackQueued = false;
                    this.ResetInstrumentForMonitorMode();
                }));
            });

            this.ScheduleCallbackWork(work);
        }

        private void GoToErroredState(AggregateException exception)
        {
            InstrumentFrameworkEventSource.Log.InstrumentGoToErrorState(ModelMemento, this._currentState, this._nextState);

            // Entering Errored once is enough; a later exception while already there or heading
            // there stops here.
            if (this.State == InstrumentState.Errored || this._nextState == InstrumentState.Errored)
            {
                return;
            }

            // Errored states override walking behavior.
            this._errored = true;
            // Walking is cleared so the GoToStatesUnconditionally call below starts a new walk at
            // once instead of appending to the old route.
            this._walking = false;

            // Empty the route so we go straight to errored.
            this._activeRoute.Clear();
            this._transitionTokens.Clear();

            // Pending transition work is flushed so no queued step completes after the error route
            // is set.
            this._transitionManager.WorkSequencer.FlushWorkQueue();
            this._transitionManager.TransitionException = exception;
            this.GoToStatesUnconditionally(new[] { InstrumentState.Errored });

            InstrumentFrameworkEventSource.Log.ExceptionOccurred(exception, nameof(GoToErroredState));
            Log.ReportErrorInternal(0, NotificationFactory.FlattenException(exception), "Instrument generated an unexpected error and can't recover.");
        }

        private void StartInstrument(bool condition)
        {
            this.GoToStatesOnCondition(new [] { InstrumentState.Started }, condition);
        }

        private void GoToStates(IReadOnlyList<InstrumentState> destinationStates)
        {
            if (!this._errored)
            {
                GoToStatesUnconditionally(destinationStates);
            }
        }

        /// <summary>
        /// This method is needed so that we can do stuff like reservations / releases even when instrument has failed to start / configure.
        /// </summary>
        private void GoToStatesUnconditionally(IReadOnlyList<InstrumentState> destinationStates)
        {
            InstrumentFrameworkEventSource.Log.InstrumentGoToStateUnconditionally(this._transitionManager.ModelMemento, this._currentState, destinationStates);

            foreach (var state in destinationStates)
            {
                this._activeRoute.Enqueue(state);
            }

            // Starts a walk only when idle; otherwise the states are appended and reached as the
            // current walk continues.
            if (!this._walking)
            {
                this._walking = true;
                this.GoToNextState();
            }
        }

        private void GoToStatesOnCondition(IReadOnlyList<InstrumentState> destinationStates, bool condition)
        {
            if (condition)
            {
                this.GoToStates(destinationStates);
            }
            else
            {
                InstrumentFrameworkEventSource.Log.InstrumentGoToStateOnConditionNotMet(this._transitionManager.ModelMemento, this._currentState, destinationStates);
            }
        }

        private void GoToNextState()
        {
            // From Errored no transition is built: the state is set to Shutdown directly, no work
            // is scheduled and the stored exception is cleared.
            if (this._currentState == InstrumentState.Errored)
            {
                InstrumentFrameworkEventSource.Log.InstrumentForcedToShutdownStateDueToError(this._transitionManager.ModelMemento, this._activeRoute.Peek());
                this._currentState = InstrumentState.Shutdown;
                this._transitionManager.TransitionException = null;
                return;
            }

            // The manager picks one step from the current state toward the route head, which may
            // be an intermediate state not in the route; it is also told whether Started comes
            // before any Stopped and whether a monitor-mode change is queued.
            var nextStateTransition = this._transitionManager.CreateStateTransition(this._currentState,
                this._activeRoute.Peek(),
                this.IsVisitingStartedState(),
                this._monitorMode,
                this._activeRoute.Contains(InstrumentState.MonitorModeChanged));
            this._nextState = nextStateTransition.NextState;

            InstrumentFrameworkEventSource.Log.InstrumentGoToNextState(this._transitionManager.ModelMemento, this._currentState, this._nextState);
            var transitionToken = this._transitionManager.WorkSequencer.ScheduleWorkItems(nextStateTransition.WorkItems, this);
            this._transitionTokens.Enqueue(transitionToken);
        }

        /// <summary>
        /// Example: [Updated, Started] gives true; [Stopped, Closed, Started] gives false because
        /// Stopped comes first; a route with neither gives false.
        /// </summary>
        private bool IsVisitingStartedState()
        {
            foreach (var state in this._activeRoute)
            {
                if (state == InstrumentState.Started)
                {
                    return true;
                }

                if (state == InstrumentState.Stopped)
                {
                    return false;
                }
            }

            return false;
        }

        private void OnStateTransitionComplete(InstrumentState newState)
        {
            InstrumentFrameworkEventSource.Log.InstrumentCompletedStateTransition(this._transitionManager.ModelMemento, this._currentState, newState);

            this._currentState = newState;
            // Goes from false to true on the first arrival at Started and is not reset here.
            this._hasEverStarted |= (newState == InstrumentState.Started);

            if (this._activeErrorStrategy?.UpdateInstrumentErrorHandler(this._instrument) == true)
            {
                // Do not restore the error handling behavior between state transitions. Once an error has been found,
                // we want to view error handling independently from anything that comes afterwards.
                this._activeErrorStrategy = null;
            }

            // Drops each reached waypoint except the last; e.g. route [Stopped, Closed] with new
            // state Stopped leaves [Closed].
            while (this._currentState == this._activeRoute.Peek() && this._activeRoute.Count > 1)
            {
                InstrumentFrameworkEventSource.Log.InstrumentArrivedAtStateWaypoint(this._transitionManager.ModelMemento, this._activeRoute.Peek());
                this._activeRoute.Dequeue();
            }

            // The head is not reached yet, or the step landed on an intermediate state: schedule
            // the next step.
            if (this._currentState != this._activeRoute.Peek())
            {
                this.GoToNextState();
                return;
            }

            InstrumentFrameworkEventSource.Log.InstrumentCompletedAllStateTransitions(this._transitionManager.ModelMemento, this._currentState);
            this._walking = false;
            // Goal reached: the walk ends and the final entry is removed, leaving the route empty.
            this._activeRoute.Dequeue();
        }

        private List<InstrumentState> BuildCloseSequence()
        {
            List<InstrumentState> closeSequence;
            if (this.InstrumentIsStableAtStopped || this.InstrumentIsStopping)
            {
                closeSequence = new List<InstrumentState>() { InstrumentState.Closed };
            }
            else
            {
                closeSequence = new List<InstrumentState>() { InstrumentState.Stopped, InstrumentState.Closed };
            }
            return closeSequence;
        }

        private void ScheduleCallbackWork(WorkItem callbackHandler)
        {
            // With no sequencer (null) the callback work is not scheduled at all.
            this._transitionManager.WorkSequencer?.ScheduleWorkItems(new[] { callbackHandler }, this._callbackWorkObserver);
        }

        private void OnWorkException(AggregateException exception)
        {
            // Read before the strategy runs, so the choice below is based on whether a walk was
            // running when the error arrived.
            var hasWalked = this._walking;
            var potentialStrategy = this._instrumentObserverNotifier.CreateErrorStrategy(exception);
            // An active strategy is kept; the newly created one is used only when none is active.
            this._activeErrorStrategy ??= potentialStrategy;
            // If the strategy handles the error during a walk, the failed step is treated as
            // completed so the route keeps advancing; otherwise the instrument goes to Errored.
            if (this._activeErrorStrategy.HandleInstrumentWithError(this._instrument, exception))
            {
                // If instrument error handler handles errors on demand it's a take control from the state machine to the error handler.
                // In contrast if instrument error handler already reported the error it's already a take control.
                if (hasWalked)
                {
                    ((IWorkObserver)this).OnWorkComplete();
                }
            }
            else
            {
                this.GoToErroredState(exception);
            }
        }

        private bool SequenceMatchesTailOfActiveRoute(IReadOnlyList<InstrumentState> sequence)
        {
            //remove the current target state and the one we're trying to add to get the actual states in the list
            IEnumerable<InstrumentState> commandedStates;
            // When the step in flight targets the route head, that head is already being executed,
            // so it is left out of the pending states compared below.
            if (this._currentState != this._nextState && this._nextState == this._activeRoute.Peek())
            {
                commandedStates = this._activeRoute.Skip(1);
            }
            else
            {
                commandedStates = this._activeRoute;
            }

            // Example: route [Updated, Started, Updated, Started] with Updated in flight leaves
            // pending [Started, Updated, Started]; startIndex is 1, the tail [Updated, Started]
            // matches, so no second update is queued.
            var startIndex = commandedStates.Count() - sequence.Count;
            if (startIndex < 0)
            {
                return false;
            }

            return commandedStates.Skip(startIndex).SequenceEqual(sequence);
        }

        [Conditional("NONDISTRIBUTION")]
        private void VerifyUIThread([CallerMemberName] string callerMemberName = "<unknown>")
        {
        }
    }
}
