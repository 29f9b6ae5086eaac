// Stand-in for NationalInstruments.Core.NITaskCompletionSource<T> of the maker's core assembly.
using System.Threading.Tasks;

namespace NationalInstruments.Core
{
    /// <summary>
    /// A task completion source that carries a name for diagnostics.
    /// </summary>
    public class NITaskCompletionSource<T> : TaskCompletionSource<T>
    {
        /// <summary>
        /// Creates a completion source with the given name.
        /// </summary>
        public NITaskCompletionSource(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Gets the name of the completion source.
        /// </summary>
        public string Name { get; }
    }
}
