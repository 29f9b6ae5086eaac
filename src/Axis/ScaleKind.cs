namespace NationalInstruments.InstrumentFramework.Axis
{
    /// <summary>
    /// The scale of a value axis, as the user picks it.
    /// </summary>
    public enum ScaleKind
    {
        /// <summary>
        /// A linear scale.
        /// </summary>
        Linear,

        /// <summary>
        /// A logarithmic scale.
        /// </summary>
        Logarithmic
    }
}
