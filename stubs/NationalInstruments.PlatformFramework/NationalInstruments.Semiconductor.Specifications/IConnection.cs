// Stand-in for NationalInstruments.Semiconductor.Specifications.IConnection of the maker's semiconductor specifications assembly.
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// A connection of a pin, on one or more sites, to an instrument channel.
    /// </summary>
    public interface IConnection
    {
        /// <summary>The connected pin.</summary>
        Pin Pin { get; }

        /// <summary>The sites of the connection; a system pin has the one site -1.</summary>
        IEnumerable<int> SiteNumbers { get; }

        /// <summary>The instrument of the connection.</summary>
        IInstrument Instrument { get; }

        /// <summary>The instrument channel of the connection.</summary>
        string Channel { get; }

        /// <summary>The switch virtual device the connection is routed through, or null.</summary>
        string SwitchExecutiveVirtualDevice { get; }
    }
}
