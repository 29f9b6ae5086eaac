namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface shall be implemented by driver operations interface to observe the modification information with the source manager.
    /// </summary>
    public interface IChannelCollectionObserver
    {
        /// <summary>
        /// This callback method gets invoked when the instrument is going to be online, which maps the channel collection identifier to <see cref="ChannelSpecification"/> collections.
        /// </summary>
        /// <param name="channelCollection">The channel collection object where the observer is attached to.</param>
        /// <param name="specifications">The channel specification collections to be added.</param>
        void OnAddChannels(IChannelCollection channelCollection, IEnumerable<IChannel> specifications);

        /// <summary>
        /// This callback method gets invoked when the source manager wants to remove using <see cref="IChannelQueueManager.RemoveChannels"/> in offline state, which maps the channel collection identifier to <see cref="ChannelSpecification"/> collections.
        /// </summary>
        /// <param name="channelCollection">The channel collection object where the observer is attached to.</param>
        /// <param name="specifications">The channel specification collections to be added.</param>
        void OnRemoveChannels(IChannelCollection channelCollection, IEnumerable<IChannel> specifications);

        /// <summary>
        /// This callback method gets invoked when the source manager needs to update the channel information, which maps the channel collection identifier to <see cref="IChannel"/> collections.
        /// </summary>
        /// <param name="channelCollection">The channel collection object where the observer is attached to.</param>
        /// <param name="specifications">The channel specification collections to be updated.</param>
        void UpdateChannels(IChannelCollection channelCollection, IEnumerable<IChannel> specifications);
    }
}
