using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Runs sequences of work items in order, each on its work context.
    /// </summary>
    public interface IWorkSequencer
    {
        /// <summary>
        /// Schedules the work items to run one after another and reports the outcome to the observer.
        /// </summary>
        IWorkSequenceToken ScheduleWorkItems(IReadOnlyList<WorkItem> workItems, IWorkObserver workObserver);

        /// <summary>
        /// Drops the queued work that has not started yet.
        /// </summary>
        void FlushWorkQueue();

        /// <summary>
        /// Stops taking work and waits for the queue consumer to end.
        /// </summary>
        void Shutdown();
    }
}
