namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// How the tier two host is opened.
    /// </summary>
    public enum InstrumentPanelsTierTwoMode
    {
        /// <summary>In a window of its own, with the list always shown.</summary>
        Window
    }
}
