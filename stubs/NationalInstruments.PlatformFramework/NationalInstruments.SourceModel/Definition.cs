// Stand-in for NationalInstruments.SourceModel.Definition of the maker's source model: a plain stand-in.
using NationalInstruments.Composition;
using NationalInstruments.Core;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// A document's definition in the host, such as the instrument panel an instrument belongs to.
    /// </summary>
    public class Definition : Element
    {
        /// <summary>The composition host of the document.</summary>
        public ICompositionHost Host { get; set; }

        /// <summary>The qualified name of the definition.</summary>
        public QualifiedName Name { get; set; }
    }
}
