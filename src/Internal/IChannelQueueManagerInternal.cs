namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Manages the selection/deselection of the underlying channel from being used by the API engine.
    /// </summary>
    internal interface IChannelQueueManagerInternal : IChannelQueueManager, IAttributeSourceManager
    {
        /// <summary>
        /// Queries whether the underlying device should be removed.
        /// </summary>
        /// <param name="channel">The channel to query for.</param>
        /// <returns>true to indicate the device should be removed, false otherwise.</returns>
        bool ShouldRemoveDeviceForChannel(IChannel channel);
    }
}
