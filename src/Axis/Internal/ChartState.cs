namespace NationalInstruments.InstrumentFramework.Axis.Internal
{
    /// <summary>
    /// How far a chart has filled its time window.
    /// </summary>
    internal enum ChartState
    {
        /// <summary>
        /// Not yet updated.
        /// </summary>
        Unknown,

        /// <summary>
        /// Cleared, with no data.
        /// </summary>
        Cleared,

        /// <summary>
        /// Holding less than one chart length of data.
        /// </summary>
        PartiallyFilled,

        /// <summary>
        /// Holding a full chart length, so the window scrolls with the data.
        /// </summary>
        Scrolling
    }
}
