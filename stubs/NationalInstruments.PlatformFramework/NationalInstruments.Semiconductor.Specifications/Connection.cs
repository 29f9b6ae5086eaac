// Stand-in for NationalInstruments.Semiconductor.Specifications.Connection of the maker's semiconductor specifications assembly.
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// A connection as <see cref="PinMapLoader"/> reads it.
    /// </summary>
    public sealed class Connection : IConnection
    {
        /// <summary>Constructs a connection from its parts.</summary>
        public Connection(Pin pin, IReadOnlyList<int> siteNumbers, IInstrument instrument, string channel, string switchExecutiveVirtualDevice)
        {
            Pin = pin;
            SiteNumbers = siteNumbers;
            Instrument = instrument;
            Channel = channel;
            SwitchExecutiveVirtualDevice = switchExecutiveVirtualDevice;
        }

        /// <inheritdoc />
        public Pin Pin { get; }

        /// <inheritdoc />
        public IEnumerable<int> SiteNumbers { get; }

        /// <inheritdoc />
        public IInstrument Instrument { get; }

        /// <inheritdoc />
        public string Channel { get; }

        /// <inheritdoc />
        public string SwitchExecutiveVirtualDevice { get; }
    }
}
