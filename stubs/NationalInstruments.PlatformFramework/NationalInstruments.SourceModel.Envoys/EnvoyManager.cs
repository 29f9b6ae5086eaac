// Stand-in for NationalInstruments.SourceModel.Envoys.EnvoyManager of the maker's source model assembly: the host's document model.
namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>
    /// Manages the items of a document stored at one path.
    /// </summary>
    public class EnvoyManager
    {
        /// <summary>Gets or sets the path the document is stored at.</summary>
        public string StoragePath { get; set; }
    }
}
