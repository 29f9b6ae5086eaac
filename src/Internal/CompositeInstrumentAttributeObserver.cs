using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    ///     Internal instrument role used to maintain a list of registered
    ///     instrument attribute observers.
    /// </summary>
    internal sealed class CompositeInstrumentAttributeObserver : IInstrumentAttributeObserver
    {
        /// <summary>
        /// Observers are called in registration order, and nothing stops duplicates from being
        /// registered.
        /// </summary>
        private readonly ICollection<IInstrumentAttributeObserver> _attributeObserverCollection = new List<IInstrumentAttributeObserver>();

        /// <summary>
        ///     Adds an Instrument Attribute Observer.
        /// </summary>
        /// <param name="attributeObserver">The attribute observer to add.</param>
        public void AddObserver(IInstrumentAttributeObserver attributeObserver)
        {
            _attributeObserverCollection.Add(attributeObserver);
        }

        /// <summary>
        ///     Removes an Instrument Attribute Observer.
        /// </summary>
        /// <param name="attributeObserver">Attribute observer to remove.</param>
        public void RemoveObserver(IInstrumentAttributeObserver attributeObserver)
        {
            _attributeObserverCollection.Remove(attributeObserver);
        }

        /// <inheritdoc />
        public void OnChangeAttributes(IInstrument instrument, IReadOnlyCollection<IAttribute> attributes)
        {
            // Observers must not register or unregister during this callback, since the list is
            // being enumerated.
            foreach (var observer in _attributeObserverCollection)
            {
                observer.OnChangeAttributes(instrument, attributes);
            }
        }
    }
}
