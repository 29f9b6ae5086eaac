using NationalInstruments.Core;
using NationalInstruments.DataManagement;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the metadata for <see cref="IErrorInformationProvider"/>.
    /// </summary>
    public class ErrorInformationProviderMetaData : MetadataViewBase, IErrorInformationProviderMetaData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorInformationProviderMetaData"/> class.
        /// </summary>
        /// <param name="metadataValues">The metadata values.</param>
        public ErrorInformationProviderMetaData(IDictionary<string, object> metadataValues) : base(metadataValues)
        {
        }

        /// <summary>
        /// Gets the driver name.
        /// </summary>
        public String DriverName { get; private set; }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        public Double Priority { get; private set; }
    }
}
