// Stand-in for NationalInstruments.DataManagement.Design.ExportMeasurementValueFormatterFactoryAttribute of the maker's
// data management assembly: a MEF export of the factory.
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.DataManagement.Design
{
    /// <summary>
    /// Exports an <see cref="IMeasurementValueFormatterFactory"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportMeasurementValueFormatterFactoryAttribute : ExportAttribute
    {
        /// <summary>
        /// Exports the factory; the stand-in host looks no factory up by its <paramref name="factoryIdentifier"/>.
        /// </summary>
        public ExportMeasurementValueFormatterFactoryAttribute(string factoryIdentifier)
            : base(typeof(IMeasurementValueFormatterFactory))
        {
        }
    }
}
