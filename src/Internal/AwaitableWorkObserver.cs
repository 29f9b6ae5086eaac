/*
 * Turns work notifications into a Task that callers can await. Completion, cancellation or an
 * exception ends the task returned by WaitForCompletedWorkAsync. Each notification uses a Try
 * call, so only the first one to arrive decides the outcome and later ones are ignored.
 */
using System;
using System.Threading.Tasks;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class AwaitableWorkObserver : IWorkObserver
    {
        private readonly NITaskCompletionSource<bool> _taskCompletionSource;

        public AwaitableWorkObserver(string name)
        {
            _taskCompletionSource = new NITaskCompletionSource<bool>(name);
        }

        public Task WaitForCompletedWorkAsync()
        {
            return _taskCompletionSource.Task;
        }

        void IWorkObserver.OnWorkComplete()
        {
            _taskCompletionSource.TrySetResult(true);
        }

        void IWorkObserver.OnWorkCanceled()
        {
            _taskCompletionSource.TrySetCanceled();
        }

        void IWorkObserver.OnWorkException(AggregateException exception)
        {
            // The inner exceptions are stored rather than the aggregate wrapper itself.
            _taskCompletionSource.TrySetException(exception.InnerExceptions);
        }
    }
}
