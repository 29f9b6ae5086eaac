/*
 * Holds one named data series with its unit, description, values and string properties; the array
 * and dictionary are kept as passed, so later changes by the caller show through.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    public class XYDataVector<TData>
    {
        public XYDataVector(string name, string unit, string description, TData[] data, IReadOnlyDictionary<string, string> properties)
        {
            Name = name;
            Unit = unit;
            Description = description;
            Data = data;
            Properties = properties;
        }

        public string Name { get; }

        public string Unit { get; }

        public string Description { get; }

        public TData[] Data { get; }

        public IReadOnlyDictionary<string, string> Properties { get; }
    }
}
