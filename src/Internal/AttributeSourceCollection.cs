/*
 * Holds attribute-source additions and removals, keyed by manager, until a consumer drains them.
 * Producers call the two Enqueue methods, and a consumer calls the matching Dequeue method.
 * Dequeue copies the buffered entries and clears the buffer, so each entry is handed out once.
 * Both buffers share one lock, so no enqueue or dequeue on either side can interleave with
 * another.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class AttributeSourceCollection : IAttributeSourceCollection
    {
        /// <summary>
        /// One lock guards both dictionaries, so an added batch and a removed batch are never read
        /// while half written.
        /// </summary>
        private readonly object _attributeLock = new();
        private readonly IDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> _addedAttributeSources;
        private readonly IDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> _removedAttributeSources;

        public AttributeSourceCollection()
        {
            _addedAttributeSources = new Dictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>>();
            _removedAttributeSources = new Dictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>>();
        }

        public void EnqueueAddedAttributeSources(
            IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> addedAttributeSources)
        {
            lock (_attributeLock)
            {
                _addedAttributeSources.AddRange(addedAttributeSources);
            }
        }

        public void EnqueueRemovedAttributeSources(
            IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> removedAttributeSources)
        {
            lock (_attributeLock)
            {
                _removedAttributeSources.AddRange(removedAttributeSources);
            }
        }

        public IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> DequeueAddedAttributeSource()
        {
            lock (_attributeLock)
            {
                // The copy and the Clear happen under the same lock, so an entry enqueued by
                // another thread cannot slip in between them and be lost. The caller gets a
                // separate dictionary that later enqueues do not touch, and an empty buffer yields
                // an empty dictionary.
                var addedAttributeSources = _addedAttributeSources.ToDictionary(
                    x => x.Key,
                    x => x.Value.AsEnumerable());
                _addedAttributeSources.Clear();
                return addedAttributeSources;
            }
        }

        public IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> DequeueRemovedAttributeSource()
        {
            lock (_attributeLock)
            {
                // This is the same snapshot-then-clear step as for added sources, so each removal
                // is returned by exactly one Dequeue call.
                var removedAttributeSources = _removedAttributeSources.ToDictionary(
                    x => x.Key,
                    x => x.Value.AsEnumerable());
                _removedAttributeSources.Clear();
                return removedAttributeSources;
            }
        }
    }
}
