// Stand-in for NationalInstruments.SourceModel.SourceFile of the maker's source model: a plain stand-in.
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// A document file in the host.
    /// </summary>
    public class SourceFile
    {
        /// <summary>The envoy that refers to the file, or null.</summary>
        public Envoy ReferencingEnvoy { get; set; }
    }
}
