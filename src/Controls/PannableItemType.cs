namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The kind of item on a graph that the user can drag.
    /// </summary>
    public enum PannableItemType
    {
        /// <summary>
        /// A cursor handle.
        /// </summary>
        Cursor,

        /// <summary>
        /// A marker.
        /// </summary>
        Marker
    }
}
