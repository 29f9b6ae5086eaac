/*
 * Runs a list of work items as a chain of tasks, each following the one before, and ends the chain
 * with a task that tells the observer about completion or an exception on the main scheduler. Only
 * the first task goes onto a blocking work queue, together with the scheduler for its context.
 * Derived classes start and cancel the consumer of that queue, build the continuations and supply
 * the background scheduler. FlushWorkQueue restarts the consumer on an empty queue, and Shutdown
 * stops new entries and waits for the consumer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    public abstract class WorkSequencer : IWorkSequencer
    {
        private const TaskCreationOptions DefaultCreationOptions = TaskCreationOptions.PreferFairness;

        /// <summary>
        /// Maps each work context to the scheduler its tasks run on; filled once in the constructor
        /// and only read afterwards.
        /// </summary>
        private readonly Dictionary<WorkContext, TaskScheduler> _taskSchedulerFromWorkContext;

        private readonly BlockingCollection<WorkQueueEntry> _workQueue = new BlockingCollection<WorkQueueEntry>();

        protected abstract TaskContinuationOptions DefaultContinuationOptions { get; }

        /// <summary>
        /// Called from the base constructor, which runs before a derived constructor body, so it
        /// cannot rely on fields that body assigns.
        /// </summary>
        protected abstract TaskScheduler GetBackgroundTaskScheduler();

        protected abstract void StartQueueConsumer();

        protected abstract void CancelWorkConsumer();

        /// <summary>
        /// Receives the previous task in the chain and the scheduler for the item's context; the
        /// task it returns becomes the prior task of the next step.
        /// </summary>
        protected abstract Task AddTaskFromWorkItem(WorkItem workItem, Task priorTask, CancellationToken cancelToken, TaskScheduler scheduler);

        protected WorkSequencer()
        {
            WorkQueueConsumer = null;
            ConsumerCancelSource = null;

            // The main scheduler is captured on the thread that constructs the sequencer.
            _taskSchedulerFromWorkContext = new Dictionary<WorkContext, TaskScheduler>()
            {
                { WorkContext.Main, GetMainTaskScheduler() },
                { WorkContext.Background, GetBackgroundTaskScheduler() }
            };
        }

        /// <summary>
        /// Gets the work queue.
        /// </summary>
        protected BlockingCollection<WorkQueueEntry> WorkQueue
        {
            get { return _workQueue; }
        }

        protected CancellationTokenSource ConsumerCancelSource { get; set; }

        protected Task WorkQueueConsumer { get; set; }

        protected IReadOnlyDictionary<WorkContext, TaskScheduler> TaskSchedulerFromWorkContext
        {
            get { return _taskSchedulerFromWorkContext; }
        }

        public static IWorkSequencer CreateAsynchronousWorkSequencer(IScheduledActivityManager activityManager = null)
        {
            return new AsynchronousWorkSequencer(activityManager);
        }

        public IWorkSequenceToken ScheduleWorkItems(IReadOnlyList<WorkItem> workItems, IWorkObserver workObserver)
        {
            Verifier.VerifyArgumentIsNotNull(workObserver, "workObserver");
            var cancelSource = new CancellationTokenSource();
            var cancelToken = cancelSource.Token;
            // Cancelling this source calls the observer's OnWorkCanceled; if that happens before
            // the final task runs, that task reports nothing.
            cancelToken.Register(workObserver.OnWorkCanceled);
            var tasksToSchedule = AssembleTaskSequence(workItems, cancelToken, workObserver);
            // With an empty list, indexing the first item throws in AssembleTaskSequence, so at
            // least one item is needed.
            var firstTask = tasksToSchedule[0];
            var scheduler = _taskSchedulerFromWorkContext[workItems[0].Context];
            // Only the first task is queued; the rest are chained to it.
            ScheduleWork(firstTask, scheduler);
            return new WorkSequenceToken(cancelSource, tasksToSchedule);
        }

        public void FlushWorkQueue()
        {
            // The consumer is cancelled before the queue is drained, and a new consumer then
            // starts on an empty queue, so entries queued before the flush are discarded.
            CancelWorkConsumer();
            ClearWorkQueue();
            ConsumerCancelSource = null;
            WorkQueueConsumer = null;
            StartQueueConsumer();
        }

        public void Shutdown()
        {
            WorkQueue.CompleteAdding();
            try
            {
                // A null consumer is skipped; an AggregateException whose inner exception is a
                // cancellation is ignored, and any other exception escapes to the caller.
                WorkQueueConsumer?.Wait();
            }
            catch (AggregateException ex) when (ex.InnerException is OperationCanceledException)
            {
                // It's totally okay for the task to cancel
            }
        }

        protected TaskScheduler GetMainTaskScheduler()
        {
            // On a thread with a synchronization context, such as a UI thread, main-context tasks
            // are posted to it; otherwise the current scheduler is used.
            if (SynchronizationContext.Current != null)
            {
                return TaskScheduler.FromCurrentSynchronizationContext();
            }

            return TaskScheduler.Current;
        }

        private static void NotifyException(IWorkObserver observer, AggregateException workException)
        {
            // A null observer is skipped, and exceptions from its handler that
            // ShouldExceptionBeCaught accepts are swallowed so they do not escape the
            // continuation.
            try
            {
                observer?.OnWorkException(workException);
            }
            catch (Exception ex) when (ExceptionHelper.ShouldExceptionBeCaught(ex))
            {
                // DE537: Throwing within a catch block triggers an FxCop violation. We use the constructor to wrap exceptions instead.
                var combinedException = new AggregateException(ex, workException);
            }
        }

        private IReadOnlyList<Task> AssembleTaskSequence(IReadOnlyList<WorkItem> workItems, CancellationToken cancelToken,
            IWorkObserver workObserver)
        {
            Verifier.VerifyArgumentIsNotNull(workObserver, "workObserver");

            var tempTasks = new List<Task>();

            Task newTask = null;
            Task taskToCheck = null;
            // The loop runs Count + 1 times: two items give the first task, one continuation and
            // the observer-notify task, three tasks in all.
            for (var i = 0; i <= workItems.Count; i++)
            {
                if (i == 0)
                {
                    // The first task is created unstarted; ScheduleWork only places it on the
                    // queue with its scheduler.
                    newTask = CreateTaskFromWorkItem(workItems[i], cancelToken);
                }
                else if (i < workItems.Count)
                {
                    newTask = AddTaskFromWorkItem(workItems[i], taskToCheck, cancelToken, _taskSchedulerFromWorkContext[workItems[i].Context]);
                }
                else
                {
                    newTask = AddNotifyObserverTask(taskToCheck, cancelToken, workObserver);
                }

                tempTasks.Add(newTask);
                taskToCheck = newTask;
            }

            return tempTasks;
        }

        private Task CreateTaskFromWorkItem(WorkItem workItem, CancellationToken cancelToken)
        {
            Verifier.VerifyArgumentIsNotNull(workItem, "workItem");

            // DE299: Task creation options tell the task scheduler how to assign tasks to threads.
            // We use the same creation options for all tasks (ScheduleWorkItem is always called with new work).
            var taskCreationOptions = TaskCreationOptions.PreferFairness;

            // The cancel token keeps the task from starting once the sequence is cancelled.
            var newTask = new Task(workItem.Work, cancelToken, taskCreationOptions);

            return newTask;
        }

        private Task AddNotifyObserverTask(Task taskToCheck, CancellationToken cancelToken, IWorkObserver workObserver)
        {
            Verifier.VerifyArgumentIsNotNull(taskToCheck, "taskToCheck");
            Verifier.VerifyArgumentIsNotNull(workObserver, "workObserver");

            // CancellationToken.None means the sequence token does not cancel this continuation;
            // the token is checked inside instead.
            return taskToCheck.ContinueWith(antecedant =>
            {
                var workException = antecedant.Exception;
                if (!cancelToken.IsCancellationRequested)
                {
                    if (workException != null)
                    {
                        InstrumentFrameworkEventSource.Log.ExceptionOccurred(workException, "AddNotifyObserverTask");
                        NotifyException(workObserver, workException);
                    }
                    else
                    {
                        try
                        {
                            // If the completion handler throws, that exception is wrapped and
                            // reported through OnWorkException instead.
                            workObserver.OnWorkComplete();
                        }
                        catch (Exception ex) when (ExceptionHelper.ShouldExceptionBeCaught(ex))
                        {
                            InstrumentFrameworkEventSource.Log.ExceptionOccurred(ex, "AddNotifyObserverTask");

                            // DE537: Throwing within a catch block triggers an FxCop violation. We use the constructor to wrap exceptions instead.
                            var combinedException = new AggregateException(ex);
                            NotifyException(workObserver, combinedException);
                        }
                    }
                }
            }, CancellationToken.None, DefaultContinuationOptions, _taskSchedulerFromWorkContext[WorkContext.Main]);
        }

        private void ScheduleWork(Task task, TaskScheduler scheduler)
        {
            Verifier.VerifyArgumentIsNotNull(task, "task");
            Verifier.VerifyArgumentIsNotNull(scheduler, "scheduler");
            Verifier.VerifyArgumentIsNotNull(WorkQueue, "WorkQueue");

            // BlockingCollection.Add throws after CompleteAdding, so work scheduled after Shutdown
            // is logged and dropped.
            if (WorkQueue.IsAddingCompleted)
            {
                InstrumentFrameworkEventSource.Log.TaskScheduledAfterWorkQueueCompletedAdding();
                return;
            }

            WorkQueue.Add(new WorkQueueEntry(task, scheduler));
        }

        private void ClearWorkQueue()
        {
            Verifier.VerifyArgumentIsNotNull(WorkQueue, "WorkQueue");

            while (WorkQueue.Count > 0)
            {
                WorkQueue.Take();
            }
        }
    }
}
