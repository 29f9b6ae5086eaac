/*
 * Routed event arguments for a zoom request, carrying the zoom direction, the mouse position and
 * the plot area width given when the event is raised.
 */
using System.Windows;

namespace NationalInstruments.InstrumentFramework
{
    public sealed class ZoomRoutedEventArgs : RoutedEventArgs
    {
        public ZoomRoutedEventArgs(RoutedEvent routedEvent, ZoomDirection zoomDirection, double mousePosition, double plotAreaWidth)
            : base(routedEvent)
        {
            ZoomDirection = zoomDirection;
            MousePosition = mousePosition;
            PlotAreaWidth = plotAreaWidth;
        }

        public ZoomDirection ZoomDirection { get; }
        public double MousePosition { get; }
        public double PlotAreaWidth { get; }
    }
}
