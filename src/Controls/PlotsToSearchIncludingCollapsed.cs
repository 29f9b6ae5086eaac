using System.Collections.Generic;
using NationalInstruments.Controls;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The plots a marker snaps to, collapsed plots included.
    /// </summary>
    public static class PlotsToSearchIncludingCollapsed
    {
        /// <summary>
        /// Any plot of the graph.
        /// </summary>
        public static PlotsToSearch Any { get; } = new PlotsToSearch(null, true);

        /// <summary>
        /// Only the plots of the indices.
        /// </summary>
        public static PlotsToSearch CreateInclude(IEnumerable<int> plotIndices)
        {
            return new PlotsToSearch(plotIndices, true);
        }
    }
}
