namespace NationalInstruments.InstrumentFramework.Converters
{
    /// <summary>
    /// What the instrument does about sessions to its devices that another program opened.
    /// </summary>
    public enum ExternalSessionOverride
    {
        Never,
        Override,
        SuppressExternalSessionDetection,
        DisableDebugging,

        /// <summary>
        /// Another name for <see cref="DisableDebugging"/>.
        /// </summary>
        DebuggingDisabled = DisableDebugging
    }
}
