/*
 * Forwards channel collection events to a list of registered observers, and also turns attribute
 * source events into channel events. The attribute source callbacks ignore the manager argument,
 * keep only the IChannel sources and report them against the collection given at construction.
 * Observers are called in registration order.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    ///     Observrer observing IChannelCollection.
    /// </summary>
    internal sealed class CompositeChannelCollectionObserver : IChannelCollectionObserver, IAttributeSourceObserver
    {
        private readonly IChannelCollection _channelCollection;
        /// <summary>
        /// A list allows duplicates, so an observer added twice is called twice, and Remove takes
        /// out only one occurrence.
        /// </summary>
        private readonly ICollection<IChannelCollectionObserver> _observerCollection = new List<IChannelCollectionObserver>();

        /// <summary>
        ///     Initializes the Composite observer with the Channel Collection
        ///     it observes.
        /// </summary>
        /// <param name="channelCollection">Channel Collection being observed.</param>
        public CompositeChannelCollectionObserver(IChannelCollection channelCollection)
        {
            // This collection is passed in place of a caller's in every attribute-source callback.
            _channelCollection = channelCollection;
        }

        /// <summary>
        ///     Adds an observer to the list of observers.
        /// </summary>
        /// <param name="channelCollectionObserver">Observer to add.</param>
        public void AddObserver(IChannelCollectionObserver channelCollectionObserver)
        {
            _observerCollection.Add(channelCollectionObserver);
        }

        /// <summary>
        ///     Removes an observer to the list of observers.
        /// </summary>
        /// <param name="channelCollectionObserver">Observer to remove.</param>
        public void RemoveObserver(IChannelCollectionObserver channelCollectionObserver)
        {
            _observerCollection.Remove(channelCollectionObserver);
        }

        /// <inheritdoc />
        public void OnAddChannels(IChannelCollection channelCollection, IEnumerable<IChannel> specifications)
        {
            // Adding or removing an observer from inside a callback changes the list during
            // enumeration, which makes its enumerator throw InvalidOperationException.
            foreach (var observer in _observerCollection)
            {
                observer.OnAddChannels(channelCollection, specifications);
            }
        }

        /// <inheritdoc />
        public void OnRemoveChannels(IChannelCollection channelCollection, IEnumerable<IChannel> specifications)
        {
            foreach (var observer in _observerCollection)
            {
                observer.OnRemoveChannels(channelCollection, specifications);
            }
        }

        /// <inheritdoc />
        public void UpdateChannels(IChannelCollection channelCollection, IEnumerable<IChannel> specifications)
        {
            foreach (var observer in _observerCollection)
            {
                observer.UpdateChannels(channelCollection, specifications);
            }
        }

        /// <inheritdoc />
        public void OnAddAttributeSource(IAttributeSourceManager attributeSourceManager, IEnumerable<IAttributeSource> addedAttributeSources)
        {
            // OfType is lazy, so non-channel sources are dropped and the filter runs again for
            // each observer that enumerates it. An input with no channels still notifies
            // observers, with an empty sequence.
            OnAddChannels(_channelCollection, addedAttributeSources.OfType<IChannel>());
        }

        /// <inheritdoc />
        public void OnRemoveAttributeSource(IAttributeSourceManager attributeSourceManager, IEnumerable<IAttributeSource> removedAttributeSources)
        {
            OnRemoveChannels(_channelCollection, removedAttributeSources.OfType<IChannel>());
        }

        /// <inheritdoc />
        public void UpdateAttributeSource(IAttributeSourceManager attributeSourceManager, IEnumerable<IAttributeSource> attributeSources)
        {
            UpdateChannels(_channelCollection, attributeSources.OfType<IChannel>());
        }
    }
}
