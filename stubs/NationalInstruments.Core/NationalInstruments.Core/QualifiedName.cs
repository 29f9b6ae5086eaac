// Stand-in for NationalInstruments.Core.QualifiedName of the maker's core assembly.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Core
{
    /// <summary>
    /// A name made of parts, from the outermost to the innermost.
    /// </summary>
    public sealed class QualifiedName
    {
        private readonly IReadOnlyList<string> _parts;

        /// <summary>Creates the name of the parts.</summary>
        public QualifiedName(params string[] parts)
        {
            _parts = parts.ToList();
        }

        /// <summary>The innermost part; empty for a name without parts.</summary>
        public string Last => _parts.Count == 0 ? string.Empty : _parts[_parts.Count - 1];
    }
}
