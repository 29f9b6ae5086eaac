namespace NationalInstruments.InstrumentFramework.Plugins
{
    /// <summary>
    /// Strings that plug-ins show in place of their own.
    /// </summary>
    public static class PublicResources
    {
        /// <summary>
        /// Shown where a plug-in's string resource is missing.
        /// </summary>
        public const string MissingStringResource = "<missing string resource>";
    }
}
