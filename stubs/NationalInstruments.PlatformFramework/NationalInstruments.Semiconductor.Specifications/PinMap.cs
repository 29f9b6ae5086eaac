// Stand-in for NationalInstruments.Semiconductor.Specifications.PinMap of the maker's semiconductor specifications assembly.
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// A pin map as <see cref="PinMapLoader"/> reads it from a .pinmap file.
    /// </summary>
    public sealed class PinMap : IPinMap
    {
        /// <summary>Constructs a pin map from its parts.</summary>
        public PinMap(IReadOnlyList<int> sites, IReadOnlyList<IInstrument> instruments, IReadOnlyList<IConnection> connections)
        {
            GetSites = sites;
            GetInstruments = instruments;
            GetPinConnections = connections;
        }

        /// <inheritdoc />
        public IEnumerable<int> GetSites { get; }

        /// <inheritdoc />
        public IEnumerable<IInstrument> GetInstruments { get; }

        /// <inheritdoc />
        public IEnumerable<IConnection> GetPinConnections { get; }
    }
}
