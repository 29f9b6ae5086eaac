using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    ///     Represents an entry into a queue to be run by a <see cref="WorkQueue" />
    /// </summary>
    public sealed class WorkQueueEntry
    {
        /// <summary>
        /// Both fields are set once in the constructor and are never null after construction.
        /// </summary>
        private readonly Task _task;
        private readonly TaskScheduler _scheduler;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="task">The task that represents the items' work.</param>
        /// <param name="scheduler">The TaskScheduler that the task should be processed on. </param>
        public WorkQueueEntry(Task task, TaskScheduler scheduler)
        {
            // Null arguments are rejected here, so a consumer can rely on Task and Scheduler being
            // non-null.
            Verifier.VerifyArgumentIsNotNull(task, nameof(task));
            Verifier.VerifyArgumentIsNotNull(scheduler, nameof(scheduler));

            _task = task;
            _scheduler = scheduler;
        }

        /// <summary>
        ///     The <see cref="Task" /> that represents an entry's work.
        /// </summary>
        public Task Task => _task;

        /// <summary>
        ///     The <see cref="TaskScheduler" /> that is linked to this entry.
        /// </summary>
        public TaskScheduler Scheduler => _scheduler;
    }
}
