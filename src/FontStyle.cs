namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Selects styles of the text.
    /// </summary>
    public enum FontStyle
    {
        /// <summary>
        /// Shows Normal style text.
        /// </summary>
        Regular,

        /// <summary>
        /// Shows Italics style text.
        /// </summary>
        Italics
    }
}
