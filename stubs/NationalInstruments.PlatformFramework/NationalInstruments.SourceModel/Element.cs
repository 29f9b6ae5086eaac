// Stand-in for NationalInstruments.SourceModel.Element of the maker's source model: a plain stand-in.
namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// An element of a document in the host.
    /// </summary>
    public class Element
    {
        /// <summary>The file that holds the element, or null.</summary>
        public SourceFile File { get; set; }
    }
}
