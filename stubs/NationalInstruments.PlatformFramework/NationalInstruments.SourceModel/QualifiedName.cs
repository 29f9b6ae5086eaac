// Stand-in for NationalInstruments.SourceModel.QualifiedName of the maker's source model.
using System.Linq;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// A name made of parts, such as the folders and the file of a document.
    /// </summary>
    public sealed class QualifiedName
    {
        private readonly string[] _names;

        /// <summary>
        /// Creates the name from its parts, outermost first.
        /// </summary>
        public QualifiedName(params string[] names)
        {
            _names = names;
        }

        /// <summary>
        /// Gets the last part, or null when there are none.
        /// </summary>
        public string Last => _names.LastOrDefault();
    }
}
