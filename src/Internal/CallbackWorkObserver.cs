/*
 * Work observer that forwards each notification to an optional delegate. A null delegate simply
 * ignores that kind of notification. There is no guard against repeats, so every call invokes its
 * delegate again.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Implements an <see cref="IWorkObserver"/> with callback delegates for each observable condition.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Passing callbacks increases class coupling.")]
    internal sealed class CallbackWorkObserver : IWorkObserver
    {
        private readonly Action? _notifyComplete;
        private readonly Action? _notifyCanceled;
        private readonly Action<AggregateException>? _notifyException;

        public CallbackWorkObserver(
            Action? completeNotifier,
            Action? cancelNotifier,
            Action<AggregateException>? exceptionNotifier)
        {
            _notifyComplete = completeNotifier;
            _notifyCanceled = cancelNotifier;
            _notifyException = exceptionNotifier;
        }

        void IWorkObserver.OnWorkComplete()
        {
            _notifyComplete?.Invoke();
        }

        void IWorkObserver.OnWorkCanceled()
        {
            _notifyCanceled?.Invoke();
        }

        void IWorkObserver.OnWorkException(AggregateException exception)
        {
            // The exception is passed on exactly as received; its inner exceptions are not
            // unwrapped.
            _notifyException?.Invoke(exception);
        }
    }
}
