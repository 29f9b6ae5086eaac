namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// This interface represents the API methods for managing <see cref="IChannel"/> addition and removal used for dynamic configuration within the driver.
    /// </summary>
    public interface IChannelQueueManager : IAttributeSourceManager
    {
        /// <summary>
        /// This method adds channels in channel collection identified with the identifier property.
        /// </summary>
        void AddChannels();

        /// <summary>
        /// This method adds a single channel using the specified source identification information.
        /// The framework will construct a generic specification and call AddChannel() with it.
        /// </summary>
        /// <param name="sourceIdentificationInformation">The source identification information, which includes the key to construct a specification.</param>
        void AddChannel(SourceIdentificationInformation sourceIdentificationInformation);

        /// <summary>
        /// Adds a single channel using the specified channel specification.
        /// </summary>
        /// <param name="channelSpecification">The channel specification that will be used to construct the new channel.</param>
        void AddChannel(IChannelSpecification channelSpecification);

        /// <summary>
        /// Removes the provided channel from the instrument's tree. If the channel does not exist, this method silently returns without any error.
        /// </summary>
        /// <param name="channels">The channels that need to be removed from the instrument's tree..</param>
        void RemoveChannels(IEnumerable<IChannel> channels);
    }
}
