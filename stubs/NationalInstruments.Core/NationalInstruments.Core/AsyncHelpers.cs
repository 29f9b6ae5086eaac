// Stand-in for NationalInstruments.Core.AsyncHelpers of the maker's core assembly.
using System.Threading.Tasks;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Helpers for tasks.
    /// </summary>
    public static class AsyncHelpers
    {
        /// <summary>
        /// A task that has already completed.
        /// </summary>
        public static Task CompletedTask => Task.CompletedTask;

        /// <summary>
        /// Lets a task run on without awaiting it; its exception is observed so that it is not rethrown later.
        /// </summary>
        public static void IgnoreAwait(this Task task)
        {
            task?.ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Blocks until the task ends and returns its result.
        /// </summary>
        public static T SynchronouslyWait<T>(Task<T> task)
        {
            return task.GetAwaiter().GetResult();
        }
    }
}
