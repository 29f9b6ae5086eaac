namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Launches the InstrumentStudio ConfigurationEditor to edit or open a .instudioTask files.
    /// </summary>
    public interface ITestStandApplicationLauncher
    {
        /// <summary>
        /// Gets whether InstrumentStudio.exe is installed.
        /// </summary>
        bool IsApplicationInstalled { get; }

        /// <summary>
        /// Get the integration export directory currently configured.
        /// </summary>
        string GetExportDirectoryPath();

        /// <summary>
        /// Get whether the active version of InstrumentStudio supports integration.
        /// </summary>
        bool ActiveVersionSupportsIntegration();

        /// <summary>
        /// Launches the ConfigurationEditor for editing the configuration file at the specified path.
        /// </summary>
        /// <param name="configurationFileName">.instudioTask file name to edit.</param>
        void LaunchApplication(string configurationFileName);
    }
}
