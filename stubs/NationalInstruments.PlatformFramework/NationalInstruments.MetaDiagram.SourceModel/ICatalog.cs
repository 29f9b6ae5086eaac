// Stand-in for NationalInstruments.MetaDiagram.SourceModel.ICatalog of the host: the catalog of known products.
using System.Collections.Generic;

namespace NationalInstruments.MetaDiagram.SourceModel
{
    /// <summary>
    /// The host's catalog of products, each with its metadata.
    /// </summary>
    public interface ICatalog
    {
        /// <summary>
        /// Gets the metadata of each catalog entry, by entry name; the metadata holds values by key.
        /// </summary>
        IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> GetMetadata();
    }
}
