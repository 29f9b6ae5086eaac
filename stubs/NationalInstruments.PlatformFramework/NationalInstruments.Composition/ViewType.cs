// Stand-in for NationalInstruments.Composition.ViewType of the maker's composition assembly.
using System;

namespace NationalInstruments.Composition
{
    /// <summary>
    /// The kinds of view a document can be shown in.
    /// </summary>
    [Flags]
    public enum ViewType
    {
        None = 0,
        InstrumentPanel = 1
    }
}
