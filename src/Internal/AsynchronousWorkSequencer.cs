using System;
using System.Collections.Concurrent;
using System.Diagnostics.Contracts;
using System.Threading;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Asynchronous Work Sequencer
    /// </summary>
    internal sealed class AsynchronousWorkSequencer : WorkSequencer
    {
        private readonly IScheduledActivityManager _activityManager;

        /// <summary>
        /// Initializes a new instance of the AsynchronousWorkSequencer class
        /// </summary>
        public AsynchronousWorkSequencer(IScheduledActivityManager activityManager = null)
        {
            // A null manager means the consumer runs on a dedicated long-running task instead of a
            // scheduled activity.
            _activityManager = activityManager;
            // The consumer starts in the constructor, so queued work can start running as soon as
            // the sequencer exists.
            StartQueueConsumer();
        }

        /// <summary>
        /// To maintain a true FIFO queue, a continuation consumer task needs to restrict scheduling to avoid weird re-ordering
        /// that can occur when scheduling work using a continuation task.
        /// This includes syncing the flow of the exiting continuation task with a new continuation task, and not allowing the inlining.
        /// However VS 2010 does not support deny flags so we are going to try to work around this with fairness taking in count that since we are creating all the
        /// continuation tasks one after the other it will be ok. That way at least we can take in count some kind of FIFO ordering, even if the start tasks
        /// can be started without being in order.
        /// </summary>
        protected override TaskContinuationOptions DefaultContinuationOptions => TaskContinuationOptions.PreferFairness;

        #region Factory and Helpers
        /// <summary>
        /// Returns a task scheduler from the thread-pool, typically for use in running background tasks.
        /// </summary>
        /// <returns>A Task Scheduler for use with WorkStep callbacks</returns>
        protected override TaskScheduler GetBackgroundTaskScheduler()
        {
            return TaskScheduler.Default;
        }

        #region Queue consumer
        protected override void StartQueueConsumer()
        {
            ConsumerCancelSource = new CancellationTokenSource();
            if (null == _activityManager)
            {
                WorkQueueConsumer = Task.Factory.StartNew(RunWorkQueueConsumer, ConsumerCancelSource.Token, TaskCreationOptions.LongRunning, TaskSchedulerFromWorkContext[WorkContext.Background]);
            }
            else
            {
                WorkQueueConsumer = _activityManager.RunActivityAsync(ActivityResourceAffinities.Default, AsyncTaskPriorityHelpers.WorkerNormalOrInheritedPriority, "WorkSequencerLifetimeTask", WorkSequencerLifetimeTask);
            }
        }

        protected override void CancelWorkConsumer()
        {
            Verifier.VerifyArgumentIsNotNull(ConsumerCancelSource, nameof(ConsumerCancelSource));
            // Wait blocks until the consumer loop exits; only a cancellation exception is
            // swallowed, and any other fault propagates.
            ConsumerCancelSource.Cancel();
            try
            {
                WorkQueueConsumer.Wait();
            }
            catch (AggregateException ex) when (ex.InnerException is OperationCanceledException)
            {
                // We don't really care if the consumer Task complains that its cancelled, we are canceling.
            }
        }

        /// <summary>
        /// Adds a <see cref="Task" /> based on the <paramref name="workItem" /> and creates a continuation if a <paramref name="priorTask" /> is supplied
        /// </summary>
        /// <param name="workItem">The work item to add a task for.</param>
        /// <param name="priorTask">The prior task to create a continuation off of.</param>
        /// <param name="cancelToken">If canceled, the corresponding work is cancelled on a per-step basis.</param>
        /// <param name="scheduler">The task scheduler to use when scheduling the task.</param>
        /// <returns>The <see cref="Task" /> that was added</returns>
        protected override Task AddTaskFromWorkItem(WorkItem workItem, Task priorTask, CancellationToken cancelToken, TaskScheduler scheduler)
        {
            Verifier.VerifyArgumentIsNotNull(workItem, nameof(workItem));
            Verifier.VerifyArgumentIsNotNull(priorTask, nameof(priorTask));
            // Continuations are created with CancellationToken.None so every step runs and can
            // pass an earlier fault down the chain; cancellation is checked inside the step
            // instead.
            return priorTask.ContinueWith(
                antecedant =>
                {
                    // Work runs if it is marked unconditional, or if nothing was cancelled and the
                    // earlier step did not fault.
                    if (workItem.ExecuteUnconditionally ||
                        (!cancelToken.IsCancellationRequested && !antecedant.IsFaulted))
                    {
                        try
                        {
                            workItem.Work();
                        }
                        catch (Exception workException) when (ExceptionHelper.ShouldExceptionBeCaught(workException) && antecedant.IsFaulted)
                        {
                            // The earlier step faulted, and then our workException faulted as well.
                            // Report both of them together in an AggregateException.
                            throw new AggregateException(workException, antecedant.Exception);
                        }
                    }

                    if (antecedant.IsFaulted)
                    {
                        // Something in WorkStep failed, so record that and throw it up the chain again, so that the Task faults.
                        InstrumentFrameworkEventSource.Log.ExceptionOccurred(antecedant.Exception, "WorkStep");
                        // Rethrows so the fault reaches every later step; only steps marked
                        // ExecuteUnconditionally still run.
                        throw antecedant.Exception;
                    }
                },
                CancellationToken.None,
                DefaultContinuationOptions,
                scheduler);
        }

        private void RunWorkQueueConsumer()
        {
            Verifier.VerifyArgumentIsNotNull(WorkQueue, nameof(WorkQueue));
            Verifier.VerifyArgumentIsNotNull(ConsumerCancelSource, nameof(ConsumerCancelSource));
            // Starts queued tasks one by one in queue order until cancellation; cancelling ends
            // the enumeration with OperationCanceledException.
            foreach (WorkQueueEntry entry in WorkQueue.GetConsumingEnumerable(ConsumerCancelSource.Token))
            {
                try
                {
                    entry.Task.Start(entry.Scheduler);
                }
                catch (InvalidOperationException)
                {
                    // This can only occur due to a race condition in Task.Start(). Best we can do is ignore it for now.
                }
            }
        }

        /// <summary>
        /// Runs the work queue consumer as a scheduled activity.
        /// </summary>
        /// <returns> A task that completes when the WorkSequencer is shut down. </returns>
        private Task WorkSequencerLifetimeTask()
        {
            RunWorkQueueConsumer();
            // The task finishes only after the consumer loop has ended, which is the sequencer's
            // lifetime.
            return AsyncHelpers.CompletedTask;
        }
        #endregion
        #endregion
    }
}
