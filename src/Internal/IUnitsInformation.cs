using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// The symbol, name and supported metric prefixes of a unit.
    /// </summary>
    internal interface IUnitsInformation
    {
        string UnitSymbol { get; }

        string LocalizedName { get; }

        IEnumerable<MetricPrefix> SupportedPrefixes { get; }
    }
}
