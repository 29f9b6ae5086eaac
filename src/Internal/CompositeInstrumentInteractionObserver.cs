using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    ///     Class for holding multiple instrument interaction observers.
    /// </summary>
    internal sealed class CompositeInstrumentInteractionObserver : IInstrumentInteractionObserver
    {
        /// <summary>
        /// Duplicate registrations are kept, and each one is called.
        /// </summary>
        private readonly ICollection<IInstrumentInteractionObserver> _interactionObserverCollection = new List<IInstrumentInteractionObserver>();

        /// <summary>
        ///     Adds an instrument interaction observer.
        /// </summary>
        /// <param name="interactionObserver">IInstrumentInteractionObserver to add.</param>
        public void AddObserver(IInstrumentInteractionObserver interactionObserver)
        {
            _interactionObserverCollection.Add(interactionObserver);
        }

        /// <summary>
        ///     Removes an instrument interaction observer.
        /// </summary>
        /// <param name="interactionObserver">IInstrumentInteractionObserver to remove.</param>
        public void RemoveObserver(IInstrumentInteractionObserver interactionObserver)
        {
            _interactionObserverCollection.Remove(interactionObserver);
        }

        /// <inheritdoc />
        public void OnInteractionChanged(IInstrument instrument, bool isNewInteractionEnabled)
        {
            // Observers must not change the observer list while this loop is running.
            foreach (var observer in _interactionObserverCollection)
            {
                observer.OnInteractionChanged(instrument, isNewInteractionEnabled);
            }
        }
    }
}
