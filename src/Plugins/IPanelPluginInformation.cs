namespace NationalInstruments.InstrumentFramework.Plugins
{
    /// <summary>
    /// Information a panel plug-in gives about one of its panels, for the host to offer it.
    /// </summary>
    public interface IPanelPluginInformation
    {
    }
}
