namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// The kind of panel a session exported to TestStand comes from.
    /// </summary>
    public enum PanelType
    {
        /// <summary>
        /// An instrument panel, driving an instrument through its driver.
        /// </summary>
        InstrumentPanel,

        /// <summary>
        /// A custom plug-in panel, with no driver session of its own.
        /// </summary>
        CustomPanel
    }
}
