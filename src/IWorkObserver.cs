using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Hears how a scheduled sequence of work items ended.
    /// </summary>
    public interface IWorkObserver
    {
        /// <summary>
        /// Called when every work item has run without an exception.
        /// </summary>
        void OnWorkComplete();

        /// <summary>
        /// Called when the sequence is cancelled.
        /// </summary>
        void OnWorkCanceled();

        /// <summary>
        /// Called with the exceptions of the sequence.
        /// </summary>
        void OnWorkException(AggregateException exception);
    }
}
