namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// It is used for communication between <see cref="IAttributeSource.AddAttributeSource"/>, <see cref="IAttributeSource.RemoveAllSources"/> and <see cref="IAttributeSource.AddAttributeSourceObserver"/> 
    /// where a mass amount of attribute source data is provided.
    /// </summary>
    public interface IAttributeSourceCollection
    {
        /// <summary>
        /// Enqueues the added attribute sources, grouped by their attribute source manager.
        /// </summary>
        /// <param name="addedAttributeSources">The added attribute sources.</param>
        void EnqueueAddedAttributeSources(IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> addedAttributeSources);

        /// <summary>
        /// Enqueues the removed attribute sources, grouped by their attribute source manager.
        /// </summary>
        /// <param name="removedAttributeSources">The removed attribute sources.</param>
        void EnqueueRemovedAttributeSources(IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> removedAttributeSources);

        /// <summary>
        /// Dequeues the added attribute sources.
        /// </summary>
        /// <returns>The added attribute sources, grouped by their attribute source manager.</returns>
        IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> DequeueAddedAttributeSource();

        /// <summary>
        /// Dequeues the removed attribute sources.
        /// </summary>
        /// <returns>The removed attribute sources, grouped by their attribute source manager.</returns>
        IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> DequeueRemovedAttributeSource();
    }
}
