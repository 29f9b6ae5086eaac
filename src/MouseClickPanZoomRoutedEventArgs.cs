/*
 * Carries the data of a routed mouse-click event for plot panning and zooming: the button pressed,
 * a single position value, the plot area's width and height, and the pannable items captured for
 * the event. Each value is set once in the constructor and exposed read-only, and the list
 * reference is stored exactly as passed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework
{
    public sealed class MouseClickPanZoomRoutedEventArgs : RoutedEventArgs
    {
        public MouseClickPanZoomRoutedEventArgs(
            RoutedEvent routedEvent,
            MouseButton mouseButton,
            double mousePosition,
            double plotAreaWidth,
            double plotAreaHeight,
            IList<PannableItemImmutableInformation> capturedPannableItems)
            : base(routedEvent)
        {
            MouseButton = mouseButton;
            MousePosition = mousePosition;
            PlotAreaWidth = plotAreaWidth;
            PlotAreaHeight = plotAreaHeight;
            CapturedPannableItems = capturedPannableItems;
        }

        public MouseButton MouseButton { get; }

        public double MousePosition { get; }

        public double PlotAreaWidth { get; }

        public double PlotAreaHeight { get; }

        public IList<PannableItemImmutableInformation> CapturedPannableItems { get; }
    }
}
