namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// What a source search tells when it ends.
    /// </summary>
    public enum SourceSearchNotification
    {
        /// <summary>
        /// Nothing to tell.
        /// </summary>
        None,

        /// <summary>
        /// The desired source is available, but the channel does not support it.
        /// </summary>
        DeviceAvailableButUnsupported
    }
}
