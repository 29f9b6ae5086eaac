using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Converts values from one unit to another.
    /// </summary>
    internal interface IUnitConverter
    {
        Units FromUnits { get; }

        Units ToUnits { get; }

        Func<double, double> Convert { get; }
    }
}
