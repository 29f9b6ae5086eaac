using NationalInstruments.InstrumentFramework.TestStandIntegration;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A set of driver operations that the framework requires to provide general functionality for an instrument driver
    /// </summary>
    public interface IDriverOperations
    {
        /// <summary>
        /// Gets the device manager instance.
        /// </summary>
        IDeviceManager DeviceManager { get; }

        /// <summary>
        /// Gets the driver session parameters.
        /// </summary>
        ISessionParameters SessionParameters { get; }

        /// <summary>
        /// Gets the TestStand driver operations interface object.
        /// </summary>
        ITestStandDriverOperations TestStandDriverOperations { get; }

        /// <summary>
        /// Performs initialization needed to set up the instrument driver for data acquisition.
        /// </summary>
        /// <param name="taskName">The name of the task as it is to be registered with the driver.</param>
        /// <param name="reset">True to send a reset command to the hardware.</param>
        void Initialize(string taskName, bool reset);

        /// <summary>
        /// Starts the data acquisition operations of the driver.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the data acquisition operations of the driver.
        /// </summary>
        void Stop();

        /// <summary>
        /// Forces the instrument driver to unregister all the tasks of a specified name.
        /// </summary>
        /// <param name="taskName">The name of the task to be unregistered with the driver.</param>
        void ClearConfiguration(string taskName);

        /// <summary>
        /// Evaluates whether or not the instrument driver is capable of starting acquisition with the given configuration settings.
        /// </summary>
        void ValidateConfiguration();

        /// <summary>
        /// Closes a driver session.
        /// </summary>
        void Close();

        /// <summary>
        /// Calls the driver Abort function. Used to abort long operations.
        /// </summary>
        void Abort();

        /// <summary>
        /// Takes an XML string of attribute settings and imports them to the driver.
        /// </summary>
        /// <param name="configuration">A string representing an xml configuration block.</param>
        void ImportConfiguration(string configuration);

        /// <summary>
        /// Gets the attribute configuration from the driver as an XML string and perpares it for export in a configuration file.
        /// </summary>
        /// <param name="name">The name of task being exported.</param>
        /// <param name="configuration">The xml string representing the driver configuration to be exported.</param>
        /// <param name="configurationFormat">XML configurationFormat</param>
        void ExportConfiguration(string name, out string configuration, out string configurationFormat);

        /// <summary>
        /// Exports the current driver state to an XML file at the supplied directory path with the supplied prefix concatenated to the frontpanel name.
        /// </summary>
        /// <param name="directoryName">A string representing the full directory path name</param>
        /// <param name="filePrefix">A string representing the string preceding the frontpanel name for the filename.</param>
        void ExportConfigurationFile(string directoryName, string filePrefix);
        
    }
}
