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
    }
}
