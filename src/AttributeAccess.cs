namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the read or write access to the attribute.
    /// </summary>
    public enum AttributeAccess
    {
        /// <summary>
        /// Read only access to the attribute.
        /// </summary>
        ReadOnly,

        /// <summary>
        /// Read and write access to the attribute.
        /// </summary>
        ReadWrite,

        /// <summary>
        /// Write only access to the attribute.
        /// </summary>
        WriteOnly
    }
}
