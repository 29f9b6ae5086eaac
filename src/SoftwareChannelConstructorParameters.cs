using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class contains the parameters for Software Channel constructors.
    /// </summary>
    public sealed class SoftwareChannelConstructorParameters : ChannelConstructorParameters
    {
        /// <summary>
        /// Initializes an instance of SoftwareChannelConstructorParameters.
        /// </summary>
        /// <param name="name">Name of the channel.</param>
        /// <param name="alias">Alias of the channel.</param>
        /// <param name="source">Source of the channel.</param>
        /// <param name="channelIndex">Index of this channel in the channel collection. This is not a human-visible value.</param>
        /// <param name="channelCollection">The channel collection to which this channel belongs.</param>
        /// <param name="nameValidator">The name validator for this channel.</param>
        /// <param name="instrumentServices">Query service for converter instance.</param>
        public SoftwareChannelConstructorParameters(string name, string alias, string source, int channelIndex, IChannelCollection channelCollection, INameValidator nameValidator, IQueryService instrumentServices)
            : base(name, alias, source, channelIndex, channelCollection, nameValidator, 4294963202ul, DevicePresence.Live, instrumentServices)
        {

        }
    }
}
