// Stand-in for NationalInstruments.Semiconductor.Specifications.IPinMap of the maker's semiconductor specifications assembly.
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// A loaded pin map: its sites, instruments and pin connections.
    /// </summary>
    public interface IPinMap
    {
        /// <summary>The site numbers, in the order the file declares them.</summary>
        IEnumerable<int> GetSites { get; }

        /// <summary>The instruments, in the order the file declares them.</summary>
        IEnumerable<IInstrument> GetInstruments { get; }

        /// <summary>The connections of pins to instrument channels.</summary>
        IEnumerable<IConnection> GetPinConnections { get; }
    }
}
