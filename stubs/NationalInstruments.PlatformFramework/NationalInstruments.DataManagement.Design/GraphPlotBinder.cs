// Stand-in for NationalInstruments.DataManagement.Design.GraphPlotBinder of the host's graphs: a plain stand-in.
using System.Windows.Media;

namespace NationalInstruments.DataManagement.Design
{
    /// <summary>
    /// Binds a channel's data to a plot of the host's graph, with the plot's look.
    /// </summary>
    public class GraphPlotBinder
    {
        /// <summary>
        /// Gets or sets the plot's label.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the plot's colour.
        /// </summary>
        public SolidColorBrush Color { get; set; }

        /// <summary>
        /// Gets or sets whether the plot is shown.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the plot's line thickness.
        /// </summary>
        public double Thickness { get; set; }

        /// <summary>
        /// Gets or sets the formatter of the plot's Y values, or null for the graph's own.
        /// </summary>
        public IMeasurementValueFormatter CustomYValueFormatter { get; set; }

        /// <summary>
        /// Sets the plot's place in the drawing order; the stand-in draws no plot.
        /// </summary>
        public void SetPlotZIndex(int value)
        {
        }
    }
}
