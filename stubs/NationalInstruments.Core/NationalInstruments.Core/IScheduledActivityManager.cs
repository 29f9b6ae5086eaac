// Stand-in for NationalInstruments.Core.IScheduledActivityManager of the maker's core assembly.
using System;
using System.Threading.Tasks;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Which resources an activity needs.
    /// </summary>
    public enum ActivityResourceAffinities
    {
        /// <summary>No particular resource.</summary>
        Default
    }

    /// <summary>
    /// Priorities of scheduled activities.
    /// </summary>
    public static class AsyncTaskPriorityHelpers
    {
        /// <summary>Normal worker priority, or the priority of the caller.</summary>
        public const int WorkerNormalOrInheritedPriority = 0;
    }

    /// <summary>
    /// Runs activities on the host's UI thread or in the background.
    /// </summary>
    public interface IScheduledActivityManager
    {
        /// <summary>Whether the caller is on the UI thread.</summary>
        bool IsUIThread { get; }

        /// <summary>Runs an activity.</summary>
        Task RunActivityAsync(ActivityResourceAffinities affinities, int priority, string name, Func<Task> activity);

        /// <summary>Runs a synchronous activity in the background.</summary>
        Task RunBackgroundActivityAsync(string name, Action activity);

        /// <summary>Runs an activity in the background and returns its result.</summary>
        Task<T> RunBackgroundActivityAsync<T>(string name, Func<Task<T>> activity);
    }
}
