namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines hide graph options.
    /// </summary>
    public enum HideGraphOptions
    {
        /// <summary>
        /// Allows the automatic rescale options.
        /// </summary>
        Auto,
        
        /// <summary>
        /// All the plots are not displayed in the instrument panels.
        /// </summary>
        Hide,
        
        /// <summary>
        /// All the plots are displayed in the instrument panels.
        /// </summary>
        Show,
    }
}
