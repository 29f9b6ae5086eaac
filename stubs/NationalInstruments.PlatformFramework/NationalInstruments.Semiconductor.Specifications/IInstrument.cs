// Stand-in for NationalInstruments.Semiconductor.Specifications.IInstrument of the maker's semiconductor specifications assembly.
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// An instrument that a pin map names.
    /// </summary>
    public interface IInstrument
    {
        /// <summary>The instrument name the pin map gives.</summary>
        string Name { get; }

        /// <summary>The resources (devices) of the instrument.</summary>
        IEnumerable<InstrumentResource> InstrumentResources { get; }
    }
}
