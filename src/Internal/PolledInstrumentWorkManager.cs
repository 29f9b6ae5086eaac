/*
 * Drives an instrument's work from a poll timer. The start work item sets the timer interval from
 * the polling operations for the given memento and then starts the timer. The stop work item stops
 * it. While the timer runs, it calls back through IPollTimerObserver to get the work items for
 * each tick, to cancel, or to report exceptions.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Polled driver worker manager.
    /// </summary>
    /// <typeparam name="TMementoType">Type of the driver memento.</typeparam>
    /// <typeparam name="TDriverOperationsType">Type of the driver operations.</typeparam>
    internal sealed class PolledInstrumentWorkManager<TMementoType, TDriverOperationsType>
        : InstrumentWorkManager<TMementoType, TDriverOperationsType>, IPollTimerObserver
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        private readonly IPollTimer _pollTimer;
        /// <summary>
        /// This is the same object the base receives as its driver operations, kept here with its
        /// polling type so GetPollInterval can be called.
        /// </summary>
        private readonly IPollingInstrumentOperations<TMementoType, TDriverOperationsType> _pollingInstrumentOperations;

        /// <summary>
        /// Constructor for the polled instrument work manager.
        /// </summary>
        /// <param name="transitionManager">Transition manager defines a valid state transition</param>
        /// <param name="pollingInstrumentOperations">Driver operations defines the polling behaviour</param>
        /// <param name="timer">Timer invokes the polling</param>
        public PolledInstrumentWorkManager(InstrumentStateTransitionManager<TMementoType, TDriverOperationsType> transitionManager, 
                                           IPollingInstrumentOperations<TMementoType, TDriverOperationsType> pollingInstrumentOperations,
                                           IPollTimer timer) : 
            base(transitionManager, pollingInstrumentOperations)
        {
            _pollingInstrumentOperations = pollingInstrumentOperations;
            _pollTimer = timer;
            // Registering as the observer replaces any observer the timer already had.
            _pollTimer.Observer = this;
        }

        /// <inheritdoc />
        public override WorkItem CreateStartWorkItem(TMementoType instrumentMemento)
        {
            return WorkItem.CreateBackgroundWorkItem(() =>
            {
                // The interval is read when the background item runs, not when it is created. It
                // is set before Start so the first tick uses it.
                _pollTimer.SetInterval(_pollingInstrumentOperations.GetPollInterval(instrumentMemento));
                _pollTimer.Start();
            });
        }

        /// <inheritdoc />
        public override WorkItem CreateStopWorkItem()
        {
            return WorkItem.CreateBackgroundWorkItem(() =>
            {
                // Stopping happens on a background work item as well, so it takes effect only when
                // that item runs.
                _pollTimer.Stop();
            });
        }

        #region IPollTimerObserver
        /// <inheritdoc />
        public IReadOnlyList<WorkItem> OnCreatePollWorkItems(IPollTimer timer)
        {
            // Builds a fresh set of work items through the base for each tick.
            return CreateExecuteWorkItems();
        }

        /// <inheritdoc />
        public void OnCancel(IPollTimer timer)
        {
            // A cancellation from the timer is passed on to the base class's Cancel.
            Cancel();
        }

        /// <inheritdoc />
        public void OnException(IPollTimer timer, AggregateException exception)
        {
            // Timer exceptions are handed to the transition manager's work observer rather than
            // thrown here.
            TransitionManager.WorkObserver.OnWorkException(exception);
        }
        #endregion
    }
}
