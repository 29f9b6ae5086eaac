// Stand-in for NationalInstruments.Semiconductor.Specifications.Instrument of the maker's semiconductor specifications assembly.
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// A pin map instrument whose name is its one resource.
    /// </summary>
    public class Instrument : IInstrument
    {
        /// <summary>Constructs an instrument with its name.</summary>
        public Instrument(string name)
        {
            Name = name;
            InstrumentResources = new[] { new InstrumentResource(name) };
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public IEnumerable<InstrumentResource> InstrumentResources { get; }
    }
}
