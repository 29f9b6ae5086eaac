using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Drives all attribute source managers of an instrument as one.
    /// </summary>
    internal interface ICompositeAttributeSourceManager
    {
        /// <summary>
        /// Gives every manager the model and driver mementos.
        /// </summary>
        void InitializeMementos(IInstrumentMemento modelMemento, IInstrumentMemento driverMemento);

        /// <summary>
        /// Adds the queued attribute sources and returns them per manager.
        /// </summary>
        IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> HandleAddedAttributeSources();

        /// <summary>
        /// Removes the queued attribute sources and returns them per manager.
        /// </summary>
        IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> HandleRemovedAttributeSources();

        /// <summary>
        /// Tells every manager which of its attribute sources were added and removed.
        /// </summary>
        void NotifyChangedAttributeSources(
            IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> addedSourceDictionary,
            IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> removedSourceDictionary);

        /// <summary>
        /// Drops the queued additions and removals.
        /// </summary>
        void ClearAddRemoveQueue();

        /// <summary>
        /// Removes every attribute source of every manager.
        /// </summary>
        void RemoveAllAttributeSources();
    }
}
