namespace NationalInstruments.InstrumentFramework.Cursors.Internal
{
    /// <summary>
    /// Represents whether to use configuring or one of the cursors.
    /// </summary>
    public enum Identifier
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
