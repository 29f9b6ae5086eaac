using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A type of work sequencer that executes all work synchronously.
    /// </summary>
    internal sealed class SynchronousWorkSequencer : WorkSequencer
    {
        /// <summary>
        /// Gets whether the work queue holds any work items.
        /// </summary>
        public bool HasWorkItems => WorkQueue.Any();

        #region WorkSequencer overrides

        /// <summary>
        /// Add in ExecuteSynchronously
        /// </summary>
        protected override TaskContinuationOptions DefaultContinuationOptions => TaskContinuationOptions.PreferFairness |
                                                                                 TaskContinuationOptions.ExecuteSynchronously;

        /// <summary>
        /// Explicitly executes the next work item and blocks until complete
        /// </summary>
        public void RunNextWorkItem()
        {
            // When the queue is empty the method returns at once instead of blocking in Take.
            if (WorkQueue.Count > 0)
            {
                var workItemEntry = WorkQueue.Take();
                // The task runs on the calling thread using the scheduler recorded when it was
                // queued. A first task cancelled before it ran has already completed and is dropped.
                if (!workItemEntry.Task.IsCompleted)
                {
                    workItemEntry.Task.RunSynchronously(workItemEntry.Scheduler);
                }
            }
        }

        /// <summary>
        /// Explicitly executes all work items synchronously until complete
        /// </summary>
        public void RunAllWorkItems()
        {
            // Running a work item can queue the next one through a synchronous continuation, so
            // this loop drains chains of dependent work.
            while (WorkQueue.Count > 0)
            {
                var workItem = WorkQueue.Take();
                if (!workItem.Task.IsCompleted)
                {
                    workItem.Task.RunSynchronously(workItem.Scheduler);
                }
            }
        }

        /// <summary>
        /// Define TaskScheduler for background task
        /// </summary>
        /// <returns>TaskScheduler</returns>
        protected override TaskScheduler GetBackgroundTaskScheduler()
        {
            // Background work runs on the main scheduler, so every task in this sequencer shares
            // one scheduler.
            return GetMainTaskScheduler();
        }

        /// <summary>
        /// Starts the associated work queue consumer task.
        /// </summary>
        protected override void StartQueueConsumer()
        {
            // We want to manually step the queue, because we are synchronous
            // so this method does nothing.
        }

        /// <summary>
        /// Cancels the currently executing work item.
        /// </summary>
        protected override void CancelWorkConsumer()
        {
            // This method does nothing in the synchronous case.
        }

        /// <summary>
        /// Adds a task to the work queue for execution.
        /// </summary>
        /// <param name="workItem">The work item.</param>
        /// <param name="priorTask">The prior work item.</param>
        /// <param name="cancelToken">The cancellation token.</param>
        /// <param name="scheduler">The task scheduler.</param>
        /// <returns>The task.</returns>
        protected override Task AddTaskFromWorkItem(WorkItem workItem, Task priorTask, CancellationToken cancelToken, TaskScheduler scheduler)
        {
            Verifier.VerifyArgumentIsNotNull(workItem, "workItem");
            Verifier.VerifyArgumentIsNotNull(priorTask, "priorTask");

            System.Action action = () =>
            {
                try
                {
                    // Work marked ExecuteUnconditionally runs even after cancellation or a failed
                    // prior task. Otherwise it is skipped.
                    if (workItem.ExecuteUnconditionally || (!cancelToken.IsCancellationRequested && !priorTask.IsFaulted))
                    {
                        workItem.Work();
                    }
                }
                catch (System.Exception ex) when (priorTask.IsFaulted)
                {
                    // When both this work and the prior task fail, both exceptions are reported
                    // together.
                    throw new System.AggregateException(new[] { ex, priorTask.Exception });
                }

                // Let any exceptions that may have occurred in the prior task propagate up.
                if (priorTask.IsFaulted)
                {
                    // A prior failure is rethrown even when this work was skipped, so the fault
                    // propagates down the chain.
                    throw priorTask.Exception;
                }
            };

            // Note that the task is created but not started.
            // The action checks the cancellation itself, so unconditional work still runs.
            Task task = new Task(action);

            // Continue this task with the prior work item's task.
            priorTask.ContinueWith(
                antecedant =>
                {
                    // The continuation task for the work item is just adding the task to the end of the queue.
                    WorkQueue.Add(new WorkQueueEntry(task, scheduler));
                },
                CancellationToken.None,
                DefaultContinuationOptions,
                scheduler);

            // The returned task is the unstarted one. Awaiting it will not complete until the
            // queue is stepped.
            return task;
        }

        #endregion
    }
}
