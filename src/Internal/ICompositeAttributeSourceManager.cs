using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Drives all attribute source managers of an instrument as one.
    /// </summary>
    internal interface ICompositeAttributeSourceManager
    {
        /// <summary>
        /// Adds the queued attribute sources and returns them per manager.
        /// </summary>
        IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> HandleAddedAttributeSources();

        /// <summary>
        /// Removes the queued attribute sources and returns them per manager.
        /// </summary>
        IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> HandleRemovedAttributeSources();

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
