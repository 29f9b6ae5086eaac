namespace NationalInstruments.InstrumentFramework
{

    /// <summary>
    /// Data structure storing information about a graph item (reference or data line) that can be panned to.
    /// </summary>
    public sealed class PannableItemInformation
    {
        /// <summary>
        /// Constructs an instance of <see cref="PannableItemInformation"/>
        /// </summary>
        /// <param name="immutableInformation">A series of fields and properties whose values can't change after being stored in a set.</param>
        /// <param name="pixelsAwayFromMouse">Distance from the reference or data line's Y position and the mouse's current position.</param>
        public PannableItemInformation(PannableItemImmutableInformation immutableInformation, double pixelsAwayFromMouse)
        {
            // The distance is fixed when the object is made; measure again by making a new
            // instance.
            ImmutableInformation = immutableInformation;
            PixelsAwayFromMouse = pixelsAwayFromMouse;
        }

        /// <summary>
        /// A series of fields and properties whose values can't change after being stored in a set.
        /// </summary>
        public PannableItemImmutableInformation ImmutableInformation { get; }

        /// <summary>
        /// Determines whether the item should be drawn to the UI or not.
        /// </summary>
        public bool IsVisible => ImmutableInformation.ViewInformation.Visible;

        /// <summary>
        /// Distance from the reference or data line's Y position and the mouse's current position.
        /// </summary>
        public double PixelsAwayFromMouse { get; }
    }
}
