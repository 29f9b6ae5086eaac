// Stand-in for NationalInstruments.Semiconductor.Specifications.NIDCPowerInstrument of the maker's semiconductor specifications assembly.
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// A DC power instrument of a pin map, with its channel groups.
    /// </summary>
    public sealed class NIDCPowerInstrument : Instrument
    {
        /// <summary>Constructs the instrument with its name and channel groups.</summary>
        public NIDCPowerInstrument(string name, IReadOnlyDictionary<string, IEnumerable<int>> channelGroups)
            : base(name)
        {
            ChannelGroups = channelGroups;
        }

        /// <summary>The channels of each channel group, by group name.</summary>
        public IReadOnlyDictionary<string, IEnumerable<int>> ChannelGroups { get; }
    }
}
