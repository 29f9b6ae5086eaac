namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents cursor type.
    /// </summary>
    public enum CursorType
    {
        /// <summary>
        /// Moves on X axis of plot.
        /// </summary>
        MovesOnXAxis,

        /// <summary>
        ///  Moves on X axis and tracks plots for output values along the Y axis.
        /// </summary>
        MovesOnXAxisAndTracksPlot,

        /// <summary>
        /// Moves on Y axis of plot.
        /// </summary>
        MovesOnYAxis,

        /// <summary>
        /// Moves on X and Y axes of plot.
        /// </summary>
        MovesOnXAndYAxes
    }

    /// <summary>
    /// Represents a marker mode.
    /// </summary>
    public enum MarkerMode
    {
        /// <summary>
        /// The marker is not visible and does not take measurements.
        /// </summary>
        Off,

        /// <summary>
        /// The marker takes measurements at its configured source.
        /// </summary>
        Normal,

        /// <summary>
        /// The marker takes measurements using the delta reference source.
        /// </summary>
        Delta,
    }

    /// <summary>
    /// Represents whether to use configuring or one of the cursors.
    /// </summary>
    public enum CursorIdentifier
    {
        /// <summary>
        /// Cursor One
        /// </summary>
        One,

        /// <summary>
        /// Cursor Two
        /// </summary>
        Two,
    }
}
