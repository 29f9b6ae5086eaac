/*
 * Fans each call out to a fixed set of attribute source managers, in enumeration order. The two
 * Handle methods drain every manager and collect only non-empty results into a dictionary keyed by
 * manager. NotifyChangedAttributeSources takes those two dictionaries and hands each manager its
 * own added and removed sources, so the expected sequence is to handle additions and removals
 * first, then notify.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <inheritdoc/>
    internal sealed class CompositeAttributeSourceManager : ICompositeAttributeSourceManager
    {
        /// <summary>
        /// Stored as given and enumerated again on every call.
        /// </summary>
        readonly IEnumerable<IAttributeSourceManager> _attributeSourceManagers;

        public CompositeAttributeSourceManager(IEnumerable<IAttributeSourceManager> attributeSourceManagers)
        {
            _attributeSourceManagers = attributeSourceManagers;
        }

        /// <inheritdoc/>
        public void InitializeMementos(IInstrumentMemento modelMemento, IInstrumentMemento driverMemento)
        {
            foreach (var attributeSourceManager in _attributeSourceManagers)
            {
                // Every manager receives the same model and driver mementos.
                attributeSourceManager.InitializeMemento(modelMemento, driverMemento);
            }
        }

        /// <inheritdoc/>
        public IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> HandleAddedAttributeSources()
        {
            var dictionary = new Dictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>>();
            foreach (var attributeSourceManager in _attributeSourceManagers)
            {
                var sourcesAdded = attributeSourceManager.HandleAddedAttributeSources();
                // A manager with nothing to report gets no entry, so an empty dictionary means no
                // changes anywhere.
                if (sourcesAdded.Any())
                {
                    dictionary.Add(attributeSourceManager, sourcesAdded);
                }
            }
            return dictionary;
        }

        /// <inheritdoc/>
        public IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> HandleRemovedAttributeSources()
        {
            var dictionary = new Dictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>>();
            foreach (var attributeSourceManager in _attributeSourceManagers)
            {
                var sourcesRemoved = attributeSourceManager.HandleRemovedAttributeSources();
                if (sourcesRemoved.Any())
                {
                    dictionary.Add(attributeSourceManager, sourcesRemoved);
                }
            }
            return dictionary;
        }

        /// <inheritdoc/>
        public void NotifyChangedAttributeSources(
            IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> addedSourceDictionary,
            IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> removedSourceDictionary)
        {
            foreach (var attributeSourceManager in _attributeSourceManagers)
            {
                // A manager missing from a dictionary receives null for that side, not an empty
                // sequence. Every manager is still notified, even when both sides are null.
                IEnumerable<IAttributeSource> added = null;
                if (addedSourceDictionary.ContainsKey(attributeSourceManager))
                {
                    added = addedSourceDictionary[attributeSourceManager];
                }

                IEnumerable<IAttributeSource> removed = null;
                if (removedSourceDictionary.ContainsKey(attributeSourceManager))
                {
                    removed = removedSourceDictionary[attributeSourceManager];
                }

                attributeSourceManager.NotifyObservers(added, removed);
            }
        }

        /// <inheritdoc/>
        public void ClearAddRemoveQueue()
        {
            foreach (var attributeSourceManager in _attributeSourceManagers)
            {
                // Only pending queue entries are discarded; sources already handled stay in place.
                attributeSourceManager.ClearAddAndRemoveQueue();
            }
        }

        /// <inheritdoc/>
        public void RemoveAllAttributeSources()
        {
            foreach (var attributeSourceManager in _attributeSourceManagers)
            {
                // Each manager decides what removing all sources means. The channel manager, for
                // instance, only queues removals that take effect at its next
                // HandleRemovedAttributeSources.
                attributeSourceManager.RemoveAllSources();
            }
        }
    }
}
