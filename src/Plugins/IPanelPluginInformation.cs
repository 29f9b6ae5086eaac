namespace NationalInstruments.InstrumentFramework.Plugins
{
    /// <summary>
    /// The information a plug-in gives about one of its panels, for the application designer.
    /// </summary>
    public interface IPanelPluginInformation
    {
    }
}
