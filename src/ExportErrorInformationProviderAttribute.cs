using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Meta data attribute for error information provider.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ExportErrorInformationProviderAttribute : ExportAttribute, IErrorInformationProviderMetaData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportErrorInformationProviderAttribute"/> class.
        /// </summary>
        /// <param name="driverName">Name of the driver that provides the error information.</param>
        public ExportErrorInformationProviderAttribute(string driverName)
            : base(typeof(IErrorInformationProvider))
        {
            // DriverName is exposed through the MEF metadata interface, letting importers pick a
            // provider by driver without creating it.
            DriverName = driverName;
        }

        /// <inheritdoc />
        public string DriverName
        {
            get;
        }

        /// <summary>
        /// Gets the default priority; this export names no other.
        /// </summary>
        public double Priority => ExportGenericErrorInformationProviderAttribute.DefaultPriority;
    }
}
