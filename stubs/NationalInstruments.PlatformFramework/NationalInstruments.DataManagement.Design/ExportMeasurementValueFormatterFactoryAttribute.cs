// Stand-in for NationalInstruments.DataManagement.Design.ExportMeasurementValueFormatterFactoryAttribute of the maker's
// data management assembly: a MEF export of the factory with its identifier as metadata.
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.DataManagement.Design
{
    /// <summary>
    /// Exports an <see cref="IMeasurementValueFormatterFactory"/> under its identifier.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportMeasurementValueFormatterFactoryAttribute : ExportAttribute
    {
        /// <summary>
        /// Exports the factory under <paramref name="factoryIdentifier"/>.
        /// </summary>
        public ExportMeasurementValueFormatterFactoryAttribute(string factoryIdentifier)
            : base(typeof(IMeasurementValueFormatterFactory))
        {
            FactoryIdentifier = factoryIdentifier;
        }

        /// <summary>
        /// Gets the identifier of the factory.
        /// </summary>
        public string FactoryIdentifier { get; }
    }
}
