/*
 * Holds one conversion between two units: the source units, the target units and the function that
 * maps a value between them, all set only by the constructor.
 */
using System;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class UnitConverter : IUnitConverter
    {
        public UnitConverter(Units fromUnits, Units toUnits, Func<Double, Double> convert)
        {
            FromUnits = fromUnits;
            ToUnits = toUnits;
            Convert = convert;
        }

        public Units FromUnits { get; private set; }

        public Units ToUnits { get; private set; }

        public Func<double, double> Convert { get; private set; }
    }
}
