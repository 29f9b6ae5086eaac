using System;
using System.Windows;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Determines whether left mouse pan occurs horizontally, vertically, or diagonally.
    /// </summary>
    public class PanHelper
    {
        /// <summary>
        /// The mouse must move more than 3 pixels on one axis before a direction is chosen; smaller
        /// moves leave the direction undetermined.
        /// </summary>
        private const double MinimumPanPixelThreshold = 3;

        private Point _previousMousePosition;

        /// <summary>
        ///   Whether a single-directional, bi-directional, or indeterminate (no) pan is occurring.
        /// </summary>
        /// <value>The determined pan direction, which may be the passed-in direction filter, the to-be-determined direction explicitly, or indeterminate.</value>
        public PanDirection PanDirection { get; private set; }

        /// <summary>
        ///   Change in mouse position from the last determined method invocation and the current one.
        /// </summary>
        /// <value>Change type in point space.</value>
        public Vector Delta { get; private set; }

        /// <summary>
        ///   Main method to start the panning interaction.  Must be called before update to end up with valid Delta information.
        /// </summary>
        /// <param name="relativeMouseLocation">The current mouse position relative to the top-left corner of the graph</param>
        /// <param name="panDirectionFilter">Optional argument that allows a specific direction to be set; typically this is bidirectional or to-be-determined</param>
        public void Start(Point relativeMouseLocation, PanDirection panDirectionFilter = PanDirection.Indeterminate)
        {
            _previousMousePosition = relativeMouseLocation;
            PanDirection = panDirectionFilter;
        }

        /// <summary>
        ///   Main method to update the panning interaction; based on the mouse position will determine the correct movement direction and calculate Delta (change from last time called).
        /// </summary>
        /// <param name="isMouseCaptured">Whether the call to Start occurred or the left mouse has been captured in response to it.  Useful to abort if necessary.</param>
        /// <param name="currentMousePositionInGraph">The mouse position relative to the top-left corner of the graph</param>
        public void Update(bool isMouseCaptured, Point currentMousePositionInGraph)
        {
            if (!isMouseCaptured)
            {
                return;
            }

            // Delta is the previous position minus the current one, so moving the mouse right
            // gives a negative X.
            Delta = _previousMousePosition - currentMousePositionInGraph;

            // Once a direction is set, the anchor point follows every update, so Delta covers only
            // the latest step.
            if (PanDirection != PanDirection.Indeterminate)
            {
                _previousMousePosition = currentMousePositionInGraph;
                return;
            }

            bool horizontalPanOccurring = Math.Abs(Delta.X) > MinimumPanPixelThreshold;
            bool verticalPanOccurring = Math.Abs(Delta.Y) > MinimumPanPixelThreshold;

            // Horizontal wins when both axes pass the threshold. Until one does, the anchor stays
            // put, so small moves add up.
            if (horizontalPanOccurring)
            {
                PanDirection |= PanDirection.Horizontal;
                _previousMousePosition = currentMousePositionInGraph;
            }
            else if(verticalPanOccurring)
            {
                PanDirection |= PanDirection.Vertical;
                _previousMousePosition = currentMousePositionInGraph;
            }
        }

        /// <summary>
        ///   Resets the internal state of this class for a pan operation
        /// </summary>
        public void Reset()
        {
            // Only the direction is cleared; Delta and the anchor point are set again by the next
            // Start.
            PanDirection = PanDirection.Indeterminate;
        }
    }
}
