/*
 * Collects what one instrument update changes, starting from the given behavior flags and starting
 * state. Added and removed attribute sources build up per source manager over repeated calls, and
 * the added and removed channel lists are worked out from them on each read. The channel source
 * strings are computed only once, on first read, so sources merged after that point do not show up
 * in them. The two synchronized attribute sets are filled by callers. ConfigurationCleared is set
 * by handing this object to the instrument operations, so it reflects whatever has been recorded
 * up to that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class UpdateInformation : IUpdateInformation
    {
        private readonly IDictionary<IAttributeSourceManager, List<IAttributeSource>> _addedAttributeSources = new Dictionary<IAttributeSourceManager, List<IAttributeSource>>();
        private readonly IDictionary<IAttributeSourceManager, List<IAttributeSource>> _removedAttributeSources = new Dictionary<IAttributeSourceManager, List<IAttributeSource>>();
        private readonly Lazy<IReadOnlyCollection<string>> _addedChannelSources;
        private readonly Lazy<IReadOnlyCollection<string>> _removedChannelSources;

        public ISet<IAttribute> SynchronizedModelAttributes { get; } = new HashSet<IAttribute>();

        public ISet<IAttribute> SynchronizedDriverAttributes { get; } = new HashSet<IAttribute>();

        /// <summary>
        /// A new dictionary is built on every read, so callers cannot change the stored map through
        /// it.
        /// </summary>
        public IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> AddedAttributeSources => _addedAttributeSources.ToDictionary(x => x.Key, x => x.Value.AsEnumerable());

        public IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> RemovedAttributeSources => _removedAttributeSources.ToDictionary(x => x.Key, x => x.Value.AsEnumerable());

        public IReadOnlyCollection<string> AddedChannelSources => _addedChannelSources.Value;

        public IReadOnlyCollection<string> RemovedChannelSources => _removedChannelSources.Value;

        /// <summary>
        /// Stays UpdateModelFromDriver unless a caller sets another operation.
        /// </summary>
        public SynchronizationOperation PostUpdateSynchronizationOperation { get; set; } = SynchronizationOperation.UpdateModelFromDriver;

        /// <summary>
        /// The cast succeeds because the backing set is a HashSet, which implements
        /// IReadOnlyCollection. The same set is returned, so later additions to
        /// SynchronizedDriverAttributes show up here.
        /// </summary>
        public IReadOnlyCollection<IAttribute> ChangedDriverAttributes => (IReadOnlyCollection<IAttribute>)SynchronizedDriverAttributes;

        public bool ConfigurationCleared { get; private set; } = false;

        public IReadOnlyCollection<IChannel> AddedChannels => GetReadOnlyChannelCollectionFromAttributeSources(_addedAttributeSources);

        public IReadOnlyCollection<IChannel> RemovedChannels => GetReadOnlyChannelCollectionFromAttributeSources(_removedAttributeSources);

        public bool IsVisitingStartedState { get; internal set; } = false;

        public UpdateInformation(UpdateBehavior updateBehaviorFlags, InstrumentState fromState)
        {
            // The value is fixed on first access. The HashSet merges duplicates, so two added
            // channels with the same Source.CurrentValue give one entry.
            _addedChannelSources = new Lazy<IReadOnlyCollection<string>>(() =>
                new HashSet<string>(AddedChannels.Select(channel => channel.Source.CurrentValue)));
            _removedChannelSources = new Lazy<IReadOnlyCollection<string>>(() =>
                new HashSet<string>(RemovedChannels.Select(channel => channel.Source.CurrentValue)));
            UpdateBehaviorFlags = updateBehaviorFlags;
            FromState = fromState;
        }

        public UpdateBehavior UpdateBehaviorFlags { get; }

        public InstrumentState FromState { get; }

        /// <summary>
        /// Merges into the existing lists rather than replacing them. If manager M has [a] and this
        /// call passes M with [b], M ends with [a, b]. Duplicates are kept. A manager not seen
        /// before gets its own copy of the passed sequence.
        /// </summary>
        public void UpdateAddedAttributeSources(IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> attributeSourceDictionary)
        {
            foreach (KeyValuePair<IAttributeSourceManager, IEnumerable<IAttributeSource>> keyValuePair in attributeSourceDictionary)
            {
                List<IAttributeSource> list;
                if (_addedAttributeSources.TryGetValue(keyValuePair.Key, out list))
                    list.AddRange(keyValuePair.Value);
                else
                    _addedAttributeSources.Add(keyValuePair.Key, new List<IAttributeSource>(keyValuePair.Value));
            }
        }

        /// <summary>
        /// Works the same way as UpdateAddedAttributeSources, but merges into the removed map.
        /// </summary>
        public void UpdateRemovedAttributeSources(IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> attributeSourceDictionary)
        {
            foreach (KeyValuePair<IAttributeSourceManager, IEnumerable<IAttributeSource>> keyValuePair in attributeSourceDictionary)
            {
                List<IAttributeSource> list;
                if (_removedAttributeSources.TryGetValue(keyValuePair.Key, out list))
                    list.AddRange(keyValuePair.Value);
                else
                    _removedAttributeSources.Add(keyValuePair.Key, new List<IAttributeSource>(keyValuePair.Value));
            }
        }

        public void UpdateConfigurationCleared<TMementoType, TDriverOperationsType>(
            IInstrumentOperations<TMementoType, TDriverOperationsType> instrumentOperations)
            where TMementoType : class, IInstrumentMemento
            where TDriverOperationsType : class, IDriverOperations
        {
            // Each call overwrites the previous result instead of combining with it.
            ConfigurationCleared = instrumentOperations.ShouldClearConfiguration(this);
        }

        private static IReadOnlyCollection<IChannel> GetReadOnlyChannelCollectionFromAttributeSources(IDictionary<IAttributeSourceManager, List<IAttributeSource>> attributeSourcesDictionary)
        {
            var channels = new List<IChannel>();
            // Keeps only the sources that are IChannel, in dictionary order and then list order. A
            // fresh list is built on each call.
            IEnumerable<IChannel> channelAttributeSources = attributeSourcesDictionary.SelectMany(keyValuePair => keyValuePair.Value.OfType<IChannel>());
            channels.AddRange(channelAttributeSources);
            return channels.AsReadOnly();
        }
    }
}
