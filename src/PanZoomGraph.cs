using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Core;
using NationalInstruments.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Class for methods and events for Pan and Zoom for <see cref="NationalInstruments.Controls.Graph"/>.
    /// </summary>
    public sealed class PanZoomGraph : NationalInstruments.Controls.Graph
    {
        /// <summary>
        /// PannableItems dependency property.
        /// </summary>
        public static readonly DependencyProperty PannableItemsProperty = DependencyProperty.Register("PannableItems", typeof(IEnumerable<PannableItemImmutableInformation>), typeof(PanZoomGraph), new PropertyMetadata(Enumerable.Empty<PannableItemImmutableInformation>()));
        /// <summary>
        /// An item counts as grabbable only when it lies within this many pixels of the mouse; for
        /// example an item at 2.5 pixels away qualifies, one at 3.1 does not.
        /// </summary>
        private const double MinimumCloseDistancePixelThreshold = 3;

        /// <summary>
        /// A null override cursor hands cursor choice back to the element's own Cursor property.
        /// </summary>
        private static readonly Cursor _standardMouseCursor = null;
        private static readonly Cursor _horizontalPanHoverMouseCursor = System.Windows.Input.Cursors.SizeWE;
        private static readonly Cursor _verticalPanHoverMouseCursor = System.Windows.Input.Cursors.SizeNS;
        private static readonly Cursor _twoDimensionalPanHoverMouseCursor = System.Windows.Input.Cursors.SizeAll;
        private static readonly Cursor _hoverMouseCursor = InstrumentFramework.Resources.Cursors.PanNormal;
        private static readonly Cursor _mouseDownMouseCursor = InstrumentFramework.Resources.Cursors.PanMouseDown;

        /// <summary>
        /// Event indicating that the graph has been zoomed.
        /// </summary>
        public event RoutedEventHandler MouseWheelZoom
        {
            add => AddHandler(MouseWheelZoomEvent, value);
            remove => RemoveHandler(MouseWheelZoomEvent, value);
        }

        /// <summary>
        /// Registers the event to enable the pan event.
        /// </summary>
        public event RoutedEventHandler MouseDownPan
        {
            add => AddHandler(MouseDownPanEvent, value);
            remove => RemoveHandler(MouseDownPanEvent, value);
        }

        /// <summary>
        /// Registers the event to enable the zoom or pan depending on orientation event.
        /// </summary>
        public event RoutedEventHandler MouseSingleClickPanZoom
        {
            add => AddHandler(MouseSingleClickPanZoomEvent, value);
            remove => RemoveHandler(MouseSingleClickPanZoomEvent, value);
        }

        /// <summary>
        /// Registers the event to enable the zoom or pan orientation depending on orientation event.
        /// </summary>
        public event RoutedEventHandler MouseDoubleClickPanZoom
        {
            add => AddHandler(MouseDoubleClickPanZoomEvent, value);
            remove => RemoveHandler(MouseDoubleClickPanZoomEvent, value);
        }

        /// <summary>
        /// Registers the event to enable the pan complete event.
        /// </summary>
        public event RoutedEventHandler PanningComplete
        {
            add => AddHandler(PanningCompleteEvent, value);
            remove => RemoveHandler(PanningCompleteEvent, value);
        }

        /// <summary>
        /// Router event for when the graph is zoomed.
        /// </summary>
        public static readonly RoutedEvent MouseWheelZoomEvent =
        EventManager.RegisterRoutedEvent("MouseWheelZoom", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(PanZoomGraph));

        /// <summary>
        /// Router event for when the graph is panned.
        /// </summary>
        public static readonly RoutedEvent MouseDownPanEvent =
        EventManager.RegisterRoutedEvent("MouseDownPan", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(PanZoomGraph));

        /// <summary>
        /// Router event for when the graph is clicked with the mouse, and uses orientation to determine whether to zoom or pan.
        /// </summary>
        public static readonly RoutedEvent MouseSingleClickPanZoomEvent =
       EventManager.RegisterRoutedEvent("MouseSingleClickPanZoom", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(PanZoomGraph));

        /// <summary>
        /// Router event for when the graph is clicked with the mouse, and uses orientation to determine whether to zoom or pan.
        /// </summary>
        public static readonly RoutedEvent MouseDoubleClickPanZoomEvent =
       EventManager.RegisterRoutedEvent("MouseDoubleClickPanZoom", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(PanZoomGraph));

        /// <summary>
        /// Router event for when a mouse click pan event has completed.
        /// </summary>
        public static readonly RoutedEvent PanningCompleteEvent =
          EventManager.RegisterRoutedEvent("PanningComplete", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(PanZoomGraph));

        /// <summary>
        /// Tracks the drag start, running delta and chosen pan direction between mouse down, move
        /// and up.
        /// </summary>
        private readonly PanHelper _panHelper = new PanHelper();
        private static readonly IDriverValueConverter<Orientation, PanDirection> _orientationToPanDirectionConverter =
            DriverValueConverterFactory.Create<Orientation, PanDirection>(new Dictionary<Orientation, PanDirection>
        {
            { Orientation.Horizontal, PanDirection.Horizontal },
            { Orientation.Vertical, PanDirection.Vertical }
        });
        private static readonly IDriverValueConverter<Orientation, Cursor> _orientationToCursorConverter =
               DriverValueConverterFactory.Create<Orientation, Cursor>(new Dictionary<Orientation, Cursor>
        {
            { Orientation.Horizontal, _horizontalPanHoverMouseCursor },
            { Orientation.Vertical, _verticalPanHoverMouseCursor }
        });
        private Window _parentWindow;
        private bool _isPanning;
        /// <summary>
        /// Filled on each mouse down and cleared when panning completes, so mouse moves keep
        /// panning the items grabbed at the start of the drag even after the mouse moves away from
        /// them.
        /// </summary>
        private IList<PannableItemImmutableInformation> _closestPannableItems = new List<PannableItemImmutableInformation>();

        /// <summary>
        /// Get or sets the pannable items.
        /// </summary>
        public IEnumerable<PannableItemImmutableInformation> PannableItems
        {
            get => (IEnumerable<PannableItemImmutableInformation>)GetValue(PannableItemsProperty);
            set => SetValue(PannableItemsProperty, value);
        }

        /// <summary>
        /// Width of the plot area.
        /// </summary>
        private double PlotAreaWidth => GetPlotAreaSize().Width;

        /// <summary>
        /// Height of the plot area.
        /// </summary>
        private double PlotAreaHeight => GetPlotAreaSize().Height;

        /// <summary>
        /// Creates a <see cref="PanZoomGraph"/>.
        /// </summary>
        public PanZoomGraph()
        {
            // Mouse events
            MouseDown += GraphMouseDown;
            MouseMove += GraphMouseMove;
            MouseWheel += GraphMouseWheel;
            MouseUp += GraphMouseUp;
            MouseLeave += GraphMouseLeave;

            // Loss of focus events
            LostFocus += GraphLostFocus;
            Loaded += ViewLoaded;
            Unloaded += ViewUnloaded;
        }

        /// <summary>
        /// Gets the closest pannable items that are currently visible and within a certain threshold distance to the mouse.
        /// </summary>
        private static IEnumerable<PannableItemInformation> GetPannableItemsWithinThreshold(IEnumerable<PannableItemInformation> pannableItems)
        {
            // Only visible items are considered, and the distance is compared by absolute value
            // because it is signed depending on which side of the item the mouse is.
            return pannableItems.Where(pannableItem => pannableItem.IsVisible).Where(pannableItem =>
                 {
                     return Math.Abs(pannableItem.PixelsAwayFromMouse) <= MinimumCloseDistancePixelThreshold;
                 });
        }

        /// <summary>
        /// If the routed event args have been set to not null, then raises the event.
        /// </summary>
        private void InvokeRoutedEventIfNotNull(RoutedEventArgs routedEventArgs)
        {
            // Only event args that carry a routed event are raised.
            if (routedEventArgs.RoutedEvent != null)
            {
                RaiseEvent(routedEventArgs);
            }
        }

        /// <summary>
        /// Losing focus or window deactivation ends a drag the same way a mouse up does, so
        /// handlers always receive PanningComplete.
        /// </summary>
        private void GraphLostFocus(object sender, RoutedEventArgs e)
        {
            if (_isPanning)
            {
                OnPanningComplete();
            }
        }

        private void GraphMouseLeave(object sender, MouseEventArgs e)
        {
            // The override cursor is global to the application, so it must be reset when leaving
            // or it would persist over other controls.
            if (!Equals(Mouse.OverrideCursor, _standardMouseCursor))
            {
                Mouse.OverrideCursor = _standardMouseCursor;
            }

            e.Handled = true;
        }

        private void GraphMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_isPanning)
            {
                OnPanningComplete();
            }

            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }

            e.Handled = true;
        }

        /// <summary>
        /// Handles zoom occurring on a graph.  The x coordinate of the mouse is the focus of the zoom.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The mouse wheel event args.</param>
        private void GraphMouseWheel(object sender, MouseWheelEventArgs e)
        {
            int mouseWheelDelta = e.Delta;
            double mouseX = GetPlotAreaPosition(e).X;

            // Wheel zoom only happens inside the horizontal plot area and never during a drag, so
            // a pan in progress is not disturbed by a zoom.
            if (0 <= mouseX && mouseX <= PlotAreaWidth && !IsMouseCaptured)
            {
                ZoomDirection zoomDirection;
                // A delta of zero still raises the event, with NoZoom.
                if (mouseWheelDelta > 0)
                {
                    zoomDirection = ZoomDirection.ZoomIn;
                }
                else if (mouseWheelDelta < 0)
                {
                    zoomDirection = ZoomDirection.ZoomOut;
                }
                else
                {
                    zoomDirection = ZoomDirection.NoZoom;
                }

                InvokeRoutedEventIfNotNull(new ZoomRoutedEventArgs(MouseWheelZoomEvent, zoomDirection, mouseX, PlotAreaWidth));
            }

            e.Handled = true;
        }

        private void GraphMouseMove(object sender, MouseEventArgs e)
        {
            var currentMousePosition = e.GetPosition(this);
            _panHelper.Update(IsMouseCaptured, currentMousePosition);

            // Cursor is chosen after the pan helper update so the captured state matches the
            // current drag.
            var newMouseCursor = GetNewMouseCursor(IsMouseCaptured, Mouse.OverrideCursor, currentMousePosition);
            if (!Equals(Mouse.OverrideCursor, newMouseCursor))
            {
                Mouse.OverrideCursor = newMouseCursor;
            }

            // No pan events are raised until the pan helper has settled on a direction.
            if (_panHelper.PanDirection == PanDirection.Indeterminate)
            {
                return;
            }

            if (_closestPannableItems.Any())
            {
                // Each grabbed item gets its own event in its own orientation, so an orthogonal
                // pair moves in both axes at once.
                foreach (PannableItemImmutableInformation closestPannableItem in _closestPannableItems)
                {
                    InvokeRoutedEventIfNotNull(GetPanRoutedEventArgs(_orientationToPanDirectionConverter.ConvertValueToDriver(closestPannableItem.Orientation), currentMousePosition, closestPannableItem));
                }
            }
            else
            {
                // With no grabbed item the whole view pans in the helper's direction.
                InvokeRoutedEventIfNotNull(GetPanRoutedEventArgs(_panHelper.PanDirection, currentMousePosition, null));
            }

            e.Handled = true;
        }

        private void GraphMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Set for any button and click count, so any mouse up, focus loss or window
            // deactivation later raises PanningComplete.
            _isPanning = true;
            var currPos = e.GetPosition(this);

            // A click count of 2 or more is treated as a double click, and no drag is started for
            // it.
            if (e.ClickCount >= 2)
            {
                GraphMouseDoubleClick(e.ChangedButton, currPos);
            }
            else
            {
                GraphMouseSingleClick(e.ChangedButton, currPos);
            }

            e.Handled = true;
        }

        private void GraphMouseDoubleClick(MouseButton mouseButton, Point positionInGraph)
        {
            _closestPannableItems = GetClosestVisiblePannableItems(positionInGraph);
            InvokeRoutedEventIfNotNull(new MouseClickPanZoomRoutedEventArgs(MouseDoubleClickPanZoomEvent, mouseButton, positionInGraph.X, PlotAreaWidth, PlotAreaHeight, _closestPannableItems));
        }

        private void GraphMouseSingleClick(MouseButton mouseButton, Point positionInGraph)
        {
            _closestPannableItems = GetClosestVisiblePannableItems(positionInGraph);
            // Only the left button starts a drag and captures the mouse; other buttons still raise
            // the click event.
            if (mouseButton == MouseButton.Left)
            {
                PanDirection panDirection = GetPanDirection(_closestPannableItems);
                _panHelper.Start(positionInGraph,panDirection);
                CaptureMouse();
            }

            InvokeRoutedEventIfNotNull(new MouseClickPanZoomRoutedEventArgs(MouseSingleClickPanZoomEvent, mouseButton, positionInGraph.X, PlotAreaWidth, PlotAreaHeight, _closestPannableItems));
        }

        private void ViewLoaded(object sender, RoutedEventArgs e)
        {
            // The window is looked up on load because the control has no parent window before
            // then; the handler is removed on unload to avoid keeping the graph alive.
            _parentWindow = Window.GetWindow(this);
            if (_parentWindow != null)
            {
                _parentWindow.Deactivated += WindowDeactivated;
            }

            Cursor = _hoverMouseCursor;
        }

        private void ViewUnloaded(object sender, RoutedEventArgs e)
        {
            if (_parentWindow != null)
            {
                _parentWindow.Deactivated -= WindowDeactivated;
                _parentWindow = null;
            }
        }

        private void WindowDeactivated(object sender, EventArgs e)
        {
            // Null args are passed because GraphLostFocus does not read them.
            GraphLostFocus(sender, null);
        }

        /// <summary>
        /// Fires when panning of the view model has finished.
        /// </summary>
        private void OnPanningComplete()
        {
            // Resets state before raising the event so handlers see the graph idle; the item list
            // is cleared in place.
            _isPanning = false;
            _panHelper.Reset();
            _closestPannableItems.Clear();
            InvokeRoutedEventIfNotNull(new RoutedEventArgs(PanningCompleteEvent));
        }

        /// <summary>
        /// Gets the mouse cursor to use given the inputs.
        /// </summary>
        /// <remarks>
        /// Priority: Panning is captured > Panning is not possible for the given location > Indeterminate panning > Specific pan.
        /// </remarks>
        /// <param name="isMouseCaptured">The mouse is captured.  This signifies that the user is either panning OR zooming.</param>
        /// <param name="mousePositionInGraph">Mouse position in graph coordinates.</param>
        /// <param name="currentCursor">Current mouse cursor.</param>
        private Cursor GetNewMouseCursor(bool isMouseCaptured, Cursor currentCursor, Point mousePositionInGraph)
        {
            // During a drag the cursor chosen at the start is kept unless it is the standard
            // cursor.
            if (isMouseCaptured && !Equals(currentCursor, _standardMouseCursor))
            {
                return currentCursor;
            }

            var pannableItems = GetClosestVisiblePannableItems(mousePositionInGraph);
            if (!pannableItems.Any())
            {
                return isMouseCaptured ? _mouseDownMouseCursor : _standardMouseCursor;
            }

            var orientations = pannableItems.Select(x => x.Orientation).Distinct();
            // A single orientation gives a one-axis cursor; two distinct orientations give the
            // four-way cursor.
            return orientations.Count() <= 1 ?
                _orientationToCursorConverter.ConvertValueToDriver(orientations.First()) :
                _twoDimensionalPanHoverMouseCursor;
        }

        /// <summary>
        /// Returns the PannableItemWithInformation for the given mouse position in graph coordinates.
        /// </summary>
        /// <param name="mousePositionInGraph">Mouse position in graph coordinates.</param>
        private IEnumerable<PannableItemInformation> GetPannableItemsInformation(Point mousePositionInGraph)
        {
            var pannableItemsWithInfo = new List<PannableItemInformation>();

            if (PannableItems == null || !PannableItems.Any())
            {
                return pannableItemsWithInfo;
            }

            foreach (PannableItemImmutableInformation pannableItem in PannableItems)
            {
                var distanceToMouseInPixels = double.NaN;

                if (Equals(pannableItem.Orientation, Orientation.Horizontal))
                {
                    // Horizontal items store X as a fraction of plot width; for example 0.5 with
                    // width 400 and mouse X 195 gives 5 pixels.
                    distanceToMouseInPixels = pannableItem.ViewInformation.XPosition * PlotAreaWidth - mousePositionInGraph.X;
                }
                else if (Equals(pannableItem.Orientation, Orientation.Vertical))
                {
                    // Vertical items store Y as a fraction of the full control height measured
                    // from the bottom, so the mouse Y is flipped before subtracting.
                    var threshUpperLimitInPixels = pannableItem.ViewInformation.YPosition * ActualHeight;
                    var mousePositionFromBottomInPixels = ActualHeight - mousePositionInGraph.Y;
                    distanceToMouseInPixels = threshUpperLimitInPixels - mousePositionFromBottomInPixels;
                }
                
                // Items of any other orientation keep a NaN distance, which never passes the
                // threshold test.
                var pannableItemWithInfo = new PannableItemInformation(pannableItem, distanceToMouseInPixels);
                pannableItemsWithInfo.Add(pannableItemWithInfo);
            }

            return pannableItemsWithInfo;
        }

        /// <summary>
        /// Gets the closest visible pannable items for the given position.
        /// </summary>
        /// <remarks>
        /// Items for which <see cref="PannableItemInformation.IsVisible"/> is false are not returned.
        /// Orthogonal item pairs will only return more than one item when both are within <see cref="MinimumCloseDistancePixelThreshold"/>.
        /// </remarks>
        private IList<PannableItemImmutableInformation> GetClosestVisiblePannableItems(Point positionInGraph)
        {
            var closestVisiblePannableItems = new List<PannableItemImmutableInformation>();
            var pannableItems = GetPannableItemsInformation(positionInGraph);
            if (pannableItems == null || !pannableItems.Any())
            {
                return closestVisiblePannableItems;
            }

            // Evaluate the pannable items that are within threshold distance for our items.
            var pannableItemsWithinThreshold = GetPannableItemsWithinThreshold(pannableItems).ToList(); 
            // Ties in distance keep the original order of PannableItems.
            var closestItem = pannableItemsWithinThreshold.OrderBy(pannableItem => Math.Abs(pannableItem.PixelsAwayFromMouse)).FirstOrDefault();

            // If first/closest item is null then we are outside our pan threshold and no items are within
            // the pan threshold.
            if (closestItem == null)
            {
                return closestVisiblePannableItems;
            }
            
            // At most two items are returned: the closest one and its orthogonal pair.
            closestVisiblePannableItems.Add(closestItem.ImmutableInformation);

            // Check if our closest item has an orthogonal pair
            var orthogonalPair = closestItem.ImmutableInformation.OrthogonalPair;
            if (orthogonalPair == null)
            {
                return closestVisiblePannableItems;
            }
            
            // If the orthogonal pair is available and within the threshold distance add to our results
            var foundOrthogonalPair = pannableItemsWithinThreshold
                .SingleOrDefault(itemInformation => Equals(itemInformation.ImmutableInformation, closestItem.ImmutableInformation.OrthogonalPair));
            if (foundOrthogonalPair != null)
            {
                closestVisiblePannableItems.Add(closestItem.ImmutableInformation.OrthogonalPair);
            }

            return closestVisiblePannableItems;
        }

        private PanDirection GetPanDirection(IEnumerable<PannableItemImmutableInformation> pannableItems)
        {
            var panDirection = PanDirection.Indeterminate;
            if (!pannableItems.Any())
            {
                return panDirection;
            }

            foreach (var pannableItem in pannableItems)
            {
                // Directions are combined bitwise, so a horizontal and vertical pair yields both
                // flags together.
                panDirection = panDirection | _orientationToPanDirectionConverter.ConvertValueToDriver(pannableItem.Orientation);
            }

            return panDirection;
        }

        private PanRoutedEventArgs GetPanRoutedEventArgs(PanDirection panDirection, Point mousePositionInGraph, PannableItemImmutableInformation closestPannableItemInformation)
        {
            double panDisplacement = 0;
            double mousePosition = 0;
            double plotAreaDimension = 0;
            // Any combined or indeterminate direction falls through with zero position,
            // displacement and dimension.
            if (panDirection == PanDirection.Horizontal)
            {
                mousePosition = mousePositionInGraph.X;
                panDisplacement = _panHelper.Delta.X;
                plotAreaDimension = PlotAreaWidth;
            }
            else if (panDirection == PanDirection.Vertical)
            {
                mousePosition = mousePositionInGraph.Y;
                panDisplacement = _panHelper.Delta.Y;
                plotAreaDimension = PlotAreaHeight;
            }

            return new PanRoutedEventArgs(MouseDownPanEvent, panDirection, mousePosition, panDisplacement, plotAreaDimension,
                closestPannableItemInformation);
        }
    }
}
