namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The direction of a zoom gesture on a graph.
    /// </summary>
    public enum ZoomDirection
    {
        /// <summary>
        /// Leaves the range unchanged.
        /// </summary>
        NoZoom,

        /// <summary>
        /// Shrinks the range.
        /// </summary>
        ZoomIn,

        /// <summary>
        /// Grows the range.
        /// </summary>
        ZoomOut
    }
}
