// Stand-in for NationalInstruments.Controls.PlotsToSearch of the maker's controls assembly: the plots a graph marker snaps to.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// The plots of a graph that a marker searches when it snaps to a plot.
    /// </summary>
    public sealed class PlotsToSearch
    {
        /// <summary>
        /// Searches the plots of the indices, or any plot when they are null.
        /// </summary>
        public PlotsToSearch(IEnumerable<int>? plotIndices, bool includeCollapsed)
        {
            PlotIndices = plotIndices?.ToArray();
            IncludeCollapsed = includeCollapsed;
        }

        /// <summary>
        /// The indices of the plots searched; null for any plot.
        /// </summary>
        public IReadOnlyList<int>? PlotIndices { get; }

        /// <summary>
        /// Whether collapsed plots are searched too.
        /// </summary>
        public bool IncludeCollapsed { get; }
    }
}
