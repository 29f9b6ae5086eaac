using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// NoopWorkObserver is a concrete implementation of IWorkObserver that emulates SynchronousObserver,
    /// ignoring all calls. The intent behind this implementation is to provide a means to obtain a
    /// stubbed IWorkObserver without undue allocations. Typically used when async operations don't
    /// require using IWorkObserver (or subsequently discarding the object).
    /// </summary>
    public sealed class NoopWorkObserver : IWorkObserver
    {
        /// <summary>
        /// Completion and cancellation are ignored; one shared instance can serve any number of
        /// operations.
        /// </summary>
        void IWorkObserver.OnWorkCanceled()
        {
            // Do nothing
        }

        void IWorkObserver.OnWorkComplete()
        {
            // Do nothing
        }

        void IWorkObserver.OnWorkException(AggregateException exception)
        {
            // The flattened result is discarded, so exceptions reported here are swallowed.
            exception.Flatten();
        }
    }
}
