namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// What the graph's renderer knows of a draggable item it draws.
    /// </summary>
    public interface IGraphPositionRendererInformation
    {
        /// <summary>
        /// Gets whether the item is drawn.
        /// </summary>
        bool Visible { get; }

        /// <summary>
        /// Gets the item's horizontal position as a share of the plot area's width.
        /// </summary>
        double XPosition { get; }

        /// <summary>
        /// Gets the item's vertical position as a share of the graph's height, from the bottom.
        /// </summary>
        double YPosition { get; }
    }
}
