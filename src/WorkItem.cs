using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A class representing work items in a <see cref="WorkQueue"/>
    /// </summary>
    public class WorkItem
    {
        private readonly Action _work;
        private readonly WorkContext _context;
        private readonly bool _executeUnconditionally;

        /// <summary>
        /// The constructor is private, so every item goes through the two factory methods and gets
        /// a valid context.
        /// </summary>
        private WorkItem(Action work, WorkContext context, bool executeUnconditionally = false)
        {
            _work = work;
            _context = context;
            _executeUnconditionally = executeUnconditionally;
        }

        /// <summary>
        /// The <see cref="Action"/> that actually takes the work of the item
        /// </summary>
        public Action Work { get { return _work; } }

        /// <summary>
        /// The default <see cref="WorkContext"/> for this item.
        /// (<see cref="WorkContext.Main"/> indicates this work should ideally happen on the main thread,
        /// whereas <see cref="WorkContext.Background"/> indicates it should ideally happen on a separate thread).
        /// </summary>
        public WorkContext Context { get { return _context; } }

        /// <summary>
        /// Indicates that this particular work item should always be executed, regardless of any other work present
        /// in the queue. This is usually used for "urgent" items, such as disposal of sessions.
        /// </summary>
        public bool ExecuteUnconditionally { get { return _executeUnconditionally; } }
        
        /// <summary>
        /// Helper function for creating a work item destined for the main thread
        /// </summary>
        /// <param name="work">The work to be performed for this item</param>
        /// <param name="executeUnconditionally">Indicates that the work item should always be run sequentially in the queue, regardless of other work.
        /// This is usually only enabled for non-essential "housekeeping" items.</param>
        /// <returns>A <see cref="WorkItem"/> instance</returns>
        public static WorkItem CreateMainThreadWorkItem(Action work, bool executeUnconditionally = false)
        {
            // Only main-thread items may be marked unconditional; the parameter docs here and the
            // ExecuteUnconditionally docs describe its use differently.
            return new WorkItem(work, WorkContext.Main, executeUnconditionally);
        }

        /// <summary>
        /// Helper function for creating a work item destined for the background thread
        /// </summary>
        /// <param name="work">The work to be performed for this item</param>
        /// <returns>A <see cref="WorkItem"/> instance</returns>
        public static WorkItem CreateBackgroundWorkItem(Action work)
        {
            // Background items are never unconditional.
            return new WorkItem(work, WorkContext.Background, false);
        }
    }
}
