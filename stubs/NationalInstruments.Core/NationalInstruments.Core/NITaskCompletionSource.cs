// Stand-in for NationalInstruments.Core.NITaskCompletionSource<T> of the maker's core assembly.
using System.Threading.Tasks;

namespace NationalInstruments.Core
{
    /// <summary>
    /// A task completion source, named by its creator for diagnostics.
    /// </summary>
    public class NITaskCompletionSource<T> : TaskCompletionSource<T>
    {
        /// <summary>
        /// Creates a completion source; the stand-in keeps no name.
        /// </summary>
        public NITaskCompletionSource(string name)
        {
        }
    }
}
