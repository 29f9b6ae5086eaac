// Stand-in for NationalInstruments.Controls.PlotsToSearch of the maker's controls assembly: the plots a graph marker snaps to.
using System.Collections.Generic;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// The plots of a graph that a marker searches when it snaps to a plot.
    /// </summary>
    public sealed class PlotsToSearch
    {
        /// <summary>
        /// Searches the plots of the indices, or any plot when they are null; the host graph reads them, the stand-in keeps none.
        /// </summary>
        public PlotsToSearch(IEnumerable<int>? plotIndices, bool includeCollapsed)
        {
        }
    }
}
