// Stand-in for NationalInstruments.Controls.Graph of the maker's controls assembly: a WPF element, since PanZoomGraph derives from it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// A graph that draws plots against its axes; here the plot area is the whole element.
    /// </summary>
    public class Graph : Control
    {
        /// <summary>
        /// Gets the size of the plot area.
        /// </summary>
        protected Size GetPlotAreaSize()
        {
            return new Size(ActualWidth, ActualHeight);
        }

        /// <summary>
        /// Gets the mouse position of <paramref name="e"/> within the plot area.
        /// </summary>
        protected Point GetPlotAreaPosition(MouseEventArgs e)
        {
            return e.GetPosition(this);
        }
    }
}
