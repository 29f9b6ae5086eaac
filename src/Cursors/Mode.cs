namespace NationalInstruments.InstrumentFramework.Cursors
{
    /// <summary>
    /// Represents how the cursors move.
    /// </summary>
    public enum Mode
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
}
