namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the error status of an attribute value.
    /// </summary>
    public enum AttributeStateNotification
    {
        /// <summary>
        /// The state notification is normal.
        /// </summary>
        Normal,

        /// <summary>
        /// The state notification is warning.
        /// </summary>
        Warning,

        /// <summary>
        /// The state notification is error.
        /// </summary>
        Error,
    }
}
