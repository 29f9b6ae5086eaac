namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An item drawn in a stack of items, the one with the highest z-index on top.
    /// </summary>
    public interface IZIndexProvider
    {
        /// <summary>
        /// The item's place in the stack.
        /// </summary>
        IIntegerAttribute ZIndex { get; }
    }
}
