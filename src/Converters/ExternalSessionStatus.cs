namespace NationalInstruments.InstrumentFramework.Converters
{
    /// <summary>
    /// What the instrument found out about sessions to its devices that another program opened.
    /// </summary>
    public enum ExternalSessionStatus
    {
        NoExternalSessionsInfo,
        Exists,
        ObtainedSharedSession,
        VisaSessionHighPriority,

        /// <summary>
        /// Another name for <see cref="VisaSessionHighPriority"/>: a high priority session was found.
        /// </summary>
        HighPriorityFound = VisaSessionHighPriority
    }
}
