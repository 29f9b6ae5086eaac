using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides functionality to retrieve instrument information based on given channel names.
    /// </summary>
    public class InstrumentInformation : IInstrumentInformation
    {
        private readonly IChannelCollection _channelCollection;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="channels">Channel collection to search from.</param>
        public InstrumentInformation(IChannelCollection channels)
        {
            _channelCollection = channels;
        }

        /// <summary>
        /// Gets the alias name for the specified internal channel name.
        /// </summary>
        /// <param name="internalChannelName">Channel name to return alias name of.</param>
        /// <returns>The alias name of the <paramref name="internalChannelName"/>.</returns>
        public string GetChannelAlias(string internalChannelName)
        {
            var requestedChannel = _channelCollection.Channels.FirstOrDefault(
                chan =>
                {
                    // Both names are trimmed before comparison, so surrounding whitespace on
                    // either side is ignored; the comparison stays case-sensitive and ordinal.
                    return chan.Name.CurrentValue.Trim() == internalChannelName.Trim();
                }
            );

            // An unknown channel name yields an empty string rather than null, so callers cannot
            // tell "no match" from a channel whose alias is empty.
            return requestedChannel == null ? string.Empty : requestedChannel.Alias.CurrentValue;
        }
    }
}
