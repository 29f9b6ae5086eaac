using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Debug.Internal
{
    /// <summary>
    /// Polls the devices of an instrument for a change of their debug state, in one monitor mode.
    /// </summary>
    internal interface IStateChangeWorker
    {
        /// <summary>
        /// Starts polling.
        /// </summary>
        void Start();

        /// <summary>
        /// Gets the work items of one poll, or null when there is nothing to poll.
        /// </summary>
        IEnumerable<WorkItem> GetWorkItemsForPollingDeviceStateChanges();

        /// <summary>
        /// Stops polling.
        /// </summary>
        void Stop();
    }
}
