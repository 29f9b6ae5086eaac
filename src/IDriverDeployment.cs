namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A simple interface used to describe driver deployment
    /// </summary>
    public interface IDriverDeployment
    {
        /// <summary>
        /// Returns a string representing a driver file name
        /// </summary>
        string DriverLibraryPath { get; }

        /// <summary>
        /// Returns a string representing a driver register entry point method.
        /// </summary>
        string DriverRegisterEntryPoint { get; }

        /// <summary>
        /// Returns a string representing a driver unregister entry point method.
        /// </summary>
        string DriverUnregisterEntryPoint { get; }

        /// <summary>
        /// Returns a string representing a driver deploy entry point method.
        /// </summary>
        string DriverDeployEntryPoint { get; }

        /// <summary>
        /// Returns a string representing a driver undeploy entry point method.
        /// </summary>
        string DriverUndeployEntryPoint { get; }

        /// <summary>
        /// Gets the name used to register the driver task with the driver.
        /// </summary>
        /// <param name="taskName">The task name specified by the user.</param>
        string FormatDriverTaskName(string taskName);

        /// <summary>
        /// Prefix the configuration text with the unique prefix used to identify the task location in the configuration.
        /// </summary>
        string FormatDriverConfigurationString(string taskConfigString, string driverTaskName);
    }
}
