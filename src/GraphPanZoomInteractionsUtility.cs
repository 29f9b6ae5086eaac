/*
 * Turns pan, zoom and click events from a graph plot area into fractions of the plot size and
 * passes them to caller-supplied handlers. It also computes new axis ranges from those fractions.
 * The Process methods are the entry points: each ignores event args of other types and uses
 * GetFractionChanged to divide a cursor position or displacement by the plot size. The Get…Range
 * methods take such a fraction and a current range and return a new range. All members are static
 * and share no state.
 */
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using System;
using System.Linq;
using System.Windows;

namespace NationalInstruments.InstrumentFramework
{
    public static class GraphPanZoomInteractionsUtility
    {
        /// <summary>
        /// The range change is span times this scale, so zooming in shrinks a span of 10 to 6.5,
        /// and zooming out grows 6.5 by about 3.5, giving back 10.
        /// </summary>
        public const double ZoomInScale = -0.35;
        public const double ZoomOutScale = 0.5384615384615384;

        /// <summary>
        /// Plain double division, so a zero dimension gives Infinity or NaN rather than throwing.
        /// </summary>
        public static double GetFractionChanged(double position, double dimension)
        {
            return position / dimension;
        }

        public static void ProcessPanRoutedEventArgs(RoutedEventArgs eventArgs, Action<double>? panHorizontalHandler, Action<double>? panVerticalHandler, Action<PannableItemImmutableInformation, double>? panItemHandler)
        {
            if (eventArgs is not PanRoutedEventArgs panRoutedEventArgs)
                return;

            // Item panning wins over axis panning. It only happens when both an item and its
            // handler are present, and it passes the cursor position as a fraction, not the
            // displacement.
            if (panRoutedEventArgs.ClosestPannableItem != null && panItemHandler != null)
            {
                panItemHandler(panRoutedEventArgs.ClosestPannableItem, GetFractionChanged(panRoutedEventArgs.MousePosition, panRoutedEventArgs.PlotAreaDimension));
            }
            else
            {
                double fractionChanged = GetFractionChanged(panRoutedEventArgs.PanDisplacement, panRoutedEventArgs.PlotAreaDimension);

                // Any PanDirection other than Horizontal or Vertical pans nothing.
                if (panRoutedEventArgs.PanDirection == PanDirection.Horizontal)
                {
                    panHorizontalHandler.InvokeIfNotNull(fractionChanged);
                }
                else if (panRoutedEventArgs.PanDirection == PanDirection.Vertical)
                {
                    panVerticalHandler.InvokeIfNotNull(fractionChanged);
                }
            }
        }

        public static void ProcessZoomRoutedEventArgs(RoutedEventArgs eventArgs, Action<ZoomDirection, double>? zoomHandler)
        {
            if (eventArgs is ZoomRoutedEventArgs zoomRoutedEventArgs)
            {
                double fractionChanged = GetFractionChanged(zoomRoutedEventArgs.MousePosition, zoomRoutedEventArgs.PlotAreaWidth);

                zoomHandler.InvokeIfNotNull(zoomRoutedEventArgs.ZoomDirection, fractionChanged);
            }
        }

        /// <summary>
        /// Processes the MouseClickRoutedEventArgsForZoom event data and invokes zoomHandler delegate.
        /// </summary>
        /// <remarks>If cursor clicked is over a <see cref="PannableItemImmutableInformation"/>, resets the item position, instead of zooming the graph</remarks>
        public static void ProcessMouseClickRoutedEventArgsForZoom(RoutedEventArgs eventArgs, Action<ZoomDirection, double>? zoomHandler)
        {
            if (eventArgs is MouseClickPanZoomRoutedEventArgs mouseClickPanZoomRoutedEventArgs)
            {
                // A click over captured items resets them and does not zoom.
                if (mouseClickPanZoomRoutedEventArgs.CapturedPannableItems.Any())
                {
                    foreach (var graphPositionViewModel in mouseClickPanZoomRoutedEventArgs.CapturedPannableItems)
                    {
                        graphPositionViewModel.GraphPositionViewModel.ResetToDefaultPosition();
                    }
                }
                else
                {
                    double fractionChanged = GetFractionChanged(mouseClickPanZoomRoutedEventArgs.MousePosition, mouseClickPanZoomRoutedEventArgs.PlotAreaWidth);
                    ZoomDirection zoomDirection = GetZoomDirection(mouseClickPanZoomRoutedEventArgs.MouseButton);
                    zoomHandler.InvokeIfNotNull(zoomDirection, fractionChanged);
                }
            }
        }

        /// <summary>
        /// Buttons other than Left and Right map to NoZoom, and the handler is still invoked with
        /// it.
        /// </summary>
        private static ZoomDirection GetZoomDirection(System.Windows.Input.MouseButton mouseButton)
        {
            return mouseButton switch
            {
                System.Windows.Input.MouseButton.Left => ZoomDirection.ZoomIn,
                System.Windows.Input.MouseButton.Right => ZoomDirection.ZoomOut,
                _ => ZoomDirection.NoZoom,
            };
        }

        public static NationalInstruments.Controls.Primitives.IRange GetZoomedRange(ZoomDirection zoomDirection, double fractionChanged, NationalInstruments.Controls.Primitives.IRange currentRange)
        {
            double wholeRange = currentRange.GetSpan();

            wholeRange = zoomDirection switch
            {
                ZoomDirection.ZoomIn => wholeRange * ZoomInScale,
                ZoomDirection.ZoomOut => wholeRange * ZoomOutScale,
                _ => wholeRange * 0.0,
            };

            // The fraction splits the span change between the ends, so the point under the cursor
            // keeps its relative place: for [0,10], ZoomIn at 0.2, the change is -3.5, giving
            // [0.7,7.2], and 2 stays at 0.2 of the span.
            double min = currentRange.GetMin() - (wholeRange * fractionChanged);
            double max = currentRange.GetMax() + (wholeRange * (1.0 - fractionChanged));

            return new NationalInstruments.Controls.Range<double>(min, max);

        }

        /// <summary>
        /// The span is always kept. For [2,12] with limits [0,20] and fraction -0.5, the shift of
        /// -5 is clamped to -2, giving [0,10].
        /// </summary>
        public static NationalInstruments.Controls.Primitives.IRange GetHorizontallyPannedRange(double fractionChanged, NationalInstruments.Controls.Primitives.IRange horizontalRange, double minLimit, double maxLimit)
        {
            double wholeRange = fractionChanged * horizontalRange.GetSpan();
            double min = horizontalRange.GetMin();
            double max = horizontalRange.GetMax();

            // A range already past maxLimit is returned unchanged.
            if (max > maxLimit)
                return horizontalRange;

            if (min + wholeRange < minLimit)
                wholeRange = minLimit - min;

            double range = max + wholeRange;

            // This clamp runs last, so the max limit wins when both limits are exceeded.
            if (range > maxLimit)
                wholeRange = maxLimit - max;

            range = max + wholeRange;
            return new NationalInstruments.Controls.Range<double>(min + wholeRange, range);
        }

        public static NationalInstruments.Controls.Primitives.IRange GetVerticallyPannedRange(double fractionChanged, NationalInstruments.Controls.Primitives.IRange horizontalRange, double maxLimit)
        {
            double range = horizontalRange.GetSpan();
            double rangeToBePanned = fractionChanged * range;

            // A positive fraction moves the range down: [0,10] with 0.3 becomes [-3,7]. Only the
            // top is capped.
            double minRange = horizontalRange.GetMax() - rangeToBePanned;

            if (minRange > maxLimit)
                minRange = maxLimit;

            return new NationalInstruments.Controls.Range<double>(minRange - range, minRange);
        }

        public static void PanItem(GraphPositionViewModel graphPositionViewModel, bool positionChangeStarted, double newUncoercedPosition)
        {
            // Starting a change runs the start command before the first position update.
            if (positionChangeStarted)
            {
                graphPositionViewModel.PositionChangeStartedCommand.Execute(null);
            }

            graphPositionViewModel.Position = graphPositionViewModel.PositionRange.CoerceWithinRange(newUncoercedPosition);

            graphPositionViewModel.PositionChangedCommand.Execute(null);
        }
    }
}
