/*
 * Relays instrument lifecycle and configuration callbacks to each registered state observer in
 * registration order. Clear empties the list. The two state-transition callbacks carry TracedEvent
 * attributes, and OnShutdown is the one callback that iterates over a copy of the list.
 */
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.InstrumentFramework.Converters;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class CompositeInstrumentStateObserver : IInstrumentStateObserver
    {
        /// <summary>
        /// A list allows duplicates, so an observer registered twice is called twice per event.
        /// </summary>
        private readonly ICollection<IInstrumentStateObserver> _instrumentStateObserverCollection = new List<IInstrumentStateObserver>();

        /// <inheritdoc />
        public void AddObserver(IInstrumentStateObserver instrumentStateObserver)
        {
            _instrumentStateObserverCollection.Add(instrumentStateObserver);
        }

        /// <inheritdoc />
        public void RemoveObserver(IInstrumentStateObserver instrumentStateObserver)
        {
            _instrumentStateObserverCollection.Remove(instrumentStateObserver);
        }

        /// <inheritdoc />
        public void Clear()
        {
            // After Clear, every callback does nothing until observers are added again.
            _instrumentStateObserverCollection.Clear();
        }

        /// <inheritdoc />
        [TracedEvent(Events.InstrumentStateMachineTransitionStarted)]
        public void OnStateTransitionStarted(IInstrument instrument, InstrumentState state)
        {
            // An exception from one observer ends the loop, so the observers after it miss this
            // transition.
            foreach (var observer in _instrumentStateObserverCollection)
            {
                observer.OnStateTransitionStarted(instrument, state);
            }
        }

        /// <inheritdoc />
        [TracedEvent(Events.InstrumentStateMachineTransitionComplete)]
        public void OnStateTransitionComplete(IInstrument instrument, InstrumentState state)
        {
            foreach (var observer in _instrumentStateObserverCollection)
            {
                observer.OnStateTransitionComplete(instrument, state);
            }
        }

        /// <inheritdoc />
        public void OnInitialize(IInstrument instrument)
        {
            foreach (var observer in _instrumentStateObserverCollection)
            {
                observer.OnInitialize(instrument);
            }
        }

        /// <inheritdoc />
        public void OnClose(IInstrument instrument)
        {
            foreach (var observer in _instrumentStateObserverCollection)
            {
                observer.OnClose(instrument);
            }
        }

        /// <inheritdoc />
        public void OnStart(IInstrument instrument)
        {
            foreach (var observer in _instrumentStateObserverCollection)
            {
                observer.OnStart(instrument);
            }
        }

        /// <inheritdoc />
        public void OnStop(IInstrument instrument, bool goalStateIsStarted, bool previousStateIsStarted)
        {
            // Both flags pass through unchanged to every observer.
            foreach (var observer in _instrumentStateObserverCollection)
            {
                observer.OnStop(instrument, goalStateIsStarted, previousStateIsStarted);
            }
        }

        /// <inheritdoc />
        public void OnQueryConfiguration(IInstrument instrument)
        {
            foreach (var observer in _instrumentStateObserverCollection)
            {
                observer.OnQueryConfiguration(instrument);
            }
        }

        /// <inheritdoc />
        public void OnUpdateConfiguration(IInstrument instrument)
        {
            foreach (var observer in _instrumentStateObserverCollection)
            {
                observer.OnUpdateConfiguration(instrument);
            }
        }

        /// <inheritdoc />
        public void OnChangeMonitorMode(IInstrument instrument, MonitorMode newMonitorMode)
        {
            foreach (var observer in _instrumentStateObserverCollection)
            {
                observer.OnChangeMonitorMode(instrument, newMonitorMode);
            }
        }

        /// <inheritdoc />
        public void OnError(IInstrument instrument)
        {
            foreach (var observer in _instrumentStateObserverCollection)
            {
                observer.OnError(instrument);
            }
        }

        /// <inheritdoc />
        public void OnShutdown(IInstrument instrument)
        {
            // ToList copies the list first, so an observer may remove itself or others while
            // handling shutdown without breaking the loop. Observers removed this way still
            // receive this call, because they are in the copy.
            foreach (var observer in _instrumentStateObserverCollection.ToList())
            {
                observer.OnShutdown(instrument);
            }
        }
    }
}
