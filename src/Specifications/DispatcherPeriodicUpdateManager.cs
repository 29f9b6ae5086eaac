using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace NationalInstruments.InstrumentFramework.Specifications
{
    /// <summary>
    /// Updates the registered listeners at a fixed interval on the dispatcher of the thread that registered the first one.
    /// </summary>
    public static class DispatcherPeriodicUpdateManager
    {
        private static readonly TimeSpan UpdateInterval = TimeSpan.FromMilliseconds(100);
        private static readonly List<IPeriodicUpdateListener> _listeners = new List<IPeriodicUpdateListener>();
        private static DispatcherTimer _timer;

        /// <summary>
        /// Registers a listener; the updates run while at least one listener is registered.
        /// </summary>
        public static void Register(IPeriodicUpdateListener listener)
        {
            if (_listeners.Contains(listener))
            {
                return;
            }

            _listeners.Add(listener);
            if (_timer == null)
            {
                _timer = new DispatcherTimer(UpdateInterval, DispatcherPriority.Background, OnTick, Dispatcher.CurrentDispatcher);
            }

            _timer.Start();
        }

        /// <summary>
        /// Unregisters a listener; the updates stop when none is left.
        /// </summary>
        public static void Unregister(IPeriodicUpdateListener listener)
        {
            _listeners.Remove(listener);
            if (_listeners.Count == 0)
            {
                _timer?.Stop();
            }
        }

        private static void OnTick(object sender, EventArgs e)
        {
            // A listener may unregister itself or another during its update.
            foreach (var listener in _listeners.ToList())
            {
                listener.Update(PeriodicUpdateCondition.IntervalElapsed);
            }
        }
    }
}
