using System;
using System.Collections.Concurrent;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Tracks outstanding triggered work as tokens so that stopping can cancel and wait for each
    /// one.
    /// </summary>
    internal sealed class TriggeredInstrumentWorkManager<TMementoType, TDriverOperationsType> : InstrumentWorkManager<TMementoType, TDriverOperationsType>, IWorkObserver
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        /// <summary>
        /// A blocking collection that will be used to track the customer provided work.
        /// </summary>
        private readonly BlockingCollection<IWorkSequenceToken> _workTokens;

        #region Constructors
        public TriggeredInstrumentWorkManager(InstrumentStateTransitionManager<TMementoType, TDriverOperationsType> transitionManager, ITriggeredInstrumentOperations<TMementoType, TDriverOperationsType> triggeredInstrumentOperations)
            : base(transitionManager, triggeredInstrumentOperations)
        {
            _workTokens = new BlockingCollection<IWorkSequenceToken>();
        }
        #endregion

        #region Base implementation
        public override WorkItem CreateStartWorkItem(TMementoType instrumentMemento)
        {
            // Starting does nothing here, because the work arrives later through triggers.
            return WorkItem.CreateBackgroundWorkItem(() => { });
        }

        public override WorkItem CreateStopWorkItem()
        {
            return WorkItem.CreateBackgroundWorkItem(() =>
            {
                // Discard the in progress work and and wait for it to completely stop.
                foreach (var token in _workTokens)
                {
                    // cancel the work
                    token.CancelWork();

                    // request the manager to cancel the work
                    Cancel();

                    // wait for the customer provided work to shutdown
                    try
                    {
                        // Waiting happens after cancelling, so the stop item does not finish until
                        // each token's work has ended. An AggregateException is logged instead of
                        // stopping the loop.
                        token.WaitForCompletion();
                    }
                    catch (System.AggregateException exception)
                    {
                        EventTracing.InstrumentFrameworkEventSource.Log.ExceptionOccurred(exception, nameof(CreateStopWorkItem));
                    }
                }
            });
        }

        public void OnWorkComplete()
        {
            // dequeue the work that just finished.
            DiscardFinishedWork();
        }

        public void OnWorkCanceled()
        {
            // dequeue the work that was cancelled.
            DiscardFinishedWork();
        }

        public void OnWorkException(AggregateException exception)
        {
            // dequeue the work that failed.
            DiscardFinishedWork();

            // The queue is trimmed first, then the failure is passed on to the transition
            // manager's observer.
            TransitionManager.WorkObserver.OnWorkException(exception);
        }

        private void DiscardFinishedWork()
        {
            // Take removes the oldest token and blocks if the collection is empty, so each
            // completion callback must match exactly one earlier added token.
            _workTokens.Take();
        }

        #endregion
    }
}
