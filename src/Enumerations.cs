namespace NationalInstruments.InstrumentFramework
{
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
}
