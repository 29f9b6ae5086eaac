using System;

namespace NationalInstruments.InstrumentFramework.Plugins
{
    /// <summary>
    /// The panels an instrument is shown in: the tier two settings panel alone, or the full panel with its
    /// display. An instrument that supports both names both.
    /// </summary>
    [Flags]
    public enum PanelPresentation
    {
        None = 0,
        TierTwo = 1,
        Full = 2
    }
}
