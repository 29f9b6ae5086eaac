using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Event arguments for mouse pan events for Pan Zoom Graph.
    /// </summary>
    public sealed class PanRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Constructor for PanRoutedEventArgs.
        /// </summary>
        /// <param name="routedEvent">The routed event to throw.</param>
        /// <param name="panDirection">The pan direction.</param>
        /// <param name="mousePosition">The mouse position in graph coordinates.</param>
        /// <param name="panDisplacement">The pan displacement in graph coordinates.</param>
        /// <param name="plotAreaDimension">The plot area dimension in pixels corresponding to panDirection.</param>
        /// <param name="closestPannableItem">The closest PannableItem.  </param>
        public PanRoutedEventArgs(RoutedEvent routedEvent, PanDirection panDirection, double mousePosition, double panDisplacement, double plotAreaDimension, PannableItemImmutableInformation closestPannableItem) : base(routedEvent)
        {
            // Values are stored as given; a null closest item means the drag is not tied to any
            // pannable item and the direction comes from the drag itself.
            PanDirection = panDirection;
            MousePosition = mousePosition;
            PanDisplacement = panDisplacement;
            ClosestPannableItem = closestPannableItem;
            // Mouse position and displacement are in graph coordinates while the plot area
            // dimension is in pixels, so a handler can scale displacement against the visible
            // extent.
            PlotAreaDimension = plotAreaDimension;
        }

        /// <summary>
        /// The pan direction.
        /// </summary>
        public PanDirection PanDirection { get; }

        /// <summary>
        /// The mouse position in graph coordinates.
        /// </summary>
        public double MousePosition { get; }

        /// <summary>
        /// The pan displacement in graph coordinates.
        /// </summary>
        public double PanDisplacement { get; }

        /// <summary>
        /// The plot area dimension in pixels corresponding to panDirection.
        /// </summary>
        public double PlotAreaDimension { get; }

        /// <summary>
        /// The closest pannable item.
        /// </summary>
        public PannableItemImmutableInformation ClosestPannableItem { get; }
    }
}
