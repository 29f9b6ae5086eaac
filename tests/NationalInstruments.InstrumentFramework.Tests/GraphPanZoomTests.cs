/*
 * Pins the range arithmetic behind graph panning and zooming with worked cases. A zoom in followed
 * by a zoom out by the same share restores the range. A horizontal pan moves by a share of the
 * span and is held inside the limits without changing the span. A vertical pan clamps only the
 * top.
 */
using NationalInstruments.Controls;
using Xunit;
using PrimitiveRange = NationalInstruments.Controls.Primitives.IRange;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// The range maths behind panning and zooming a graph.
    /// </summary>
    public class GraphPanZoomTests
    {
        /// <summary>
        /// Builds a double range typed as the primitive interface the utility methods take.
        /// </summary>
        private static PrimitiveRange R(double min, double max) => new Range<double>(min, max);

        private static void AssertRange(double min, double max, PrimitiveRange range)
        {
            // Nine decimal places absorb floating-point error from the share arithmetic.
            Assert.Equal(min, range.GetMin(), 9);
            Assert.Equal(max, range.GetMax(), 9);
        }

        [Fact]
        public void ZoomingKeepsThePointUnderTheMouseAndZoomingOutUndoesZoomingIn()
        {
            // With share 0.25, the range 0..100 becomes 8.75..73.75, a span of 65. Zooming out by
            // the same share must give back exactly 0..100.
            var zoomedIn = GraphPanZoomInteractionsUtility.GetZoomedRange(ZoomDirection.ZoomIn, 0.25, R(0, 100));
            AssertRange(8.75, 73.75, zoomedIn);

            var zoomedOut = GraphPanZoomInteractionsUtility.GetZoomedRange(ZoomDirection.ZoomOut, 0.25, zoomedIn);
            AssertRange(0, 100, zoomedOut);

            // NoZoom leaves the bounds untouched whatever share is passed.
            AssertRange(10, 20, GraphPanZoomInteractionsUtility.GetZoomedRange(ZoomDirection.NoZoom, 0.5, R(10, 20)));
        }

        [Fact]
        public void HorizontalPanShiftsByTheShareOfTheSpanAndStopsAtTheLimitsKeepingTheSpan()
        {
            // Share 0.5 of span 10 moves 10..20 to 15..25. Share -2 would give -10..0 and share 20
            // would give 210..220; these are held at 0..10 and 90..100, keeping the span of 10.
            AssertRange(15, 25, GraphPanZoomInteractionsUtility.GetHorizontallyPannedRange(0.5, R(10, 20), 0, 100));
            AssertRange(0, 10, GraphPanZoomInteractionsUtility.GetHorizontallyPannedRange(-2, R(10, 20), 0, 100));
            AssertRange(90, 100, GraphPanZoomInteractionsUtility.GetHorizontallyPannedRange(20, R(10, 20), 0, 100));
        }

        [Fact]
        public void HorizontalPanLeavesARangeAlreadyPastTheUpperLimitAsItIs()
        {
            var beyond = R(95, 105);

            // Assert.Same requires the very same instance back, not a clamped copy.
            Assert.Same(beyond, GraphPanZoomInteractionsUtility.GetHorizontallyPannedRange(-0.5, beyond, 0, 100));
        }

        [Fact]
        public void VerticalPanMovesTheTopDownByTheShareOfTheSpanAndClampsOnlyTheTop()
        {
            // Share 0.5 moves 0..10 down by 5 to -5..5. Share -20 would raise the top to 200, so
            // it is clamped to 90..100. Share 11 moves the range to -110..-100, because the bottom
            // has no limit.
            AssertRange(-5, 5, GraphPanZoomInteractionsUtility.GetVerticallyPannedRange(0.5, R(0, 10), 100));
            AssertRange(90, 100, GraphPanZoomInteractionsUtility.GetVerticallyPannedRange(-20, R(0, 10), 100));
            AssertRange(-110, -100, GraphPanZoomInteractionsUtility.GetVerticallyPannedRange(11, R(0, 10), 100));
        }
    }
}
