using System;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Provides functionality to export TestStand configuration file
    /// </summary>
    public interface ITestStandConfigurationFileProvider
    {
        /// <summary>
        /// Gets and sets the TestStand configuration file location
        /// </summary>
        string TestStandConfigurationFileLocation
        {
            // The path where the exported configuration file is written.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether TestStand is in edit mode or not
        /// </summary>
        bool TestStandEditModeInProgress
        {
            // True while the exported file is being edited in TestStand.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the unique name for the edit event. This event is used
        /// for listening in TestStand about whether the user is done modifying
        /// the exported configuration file.
        /// </summary>
        string TestStandEditEventName
        {
            // The name must be unique so TestStand waits on the event for this edit session only.
            get;
            set;
        }

        /// <summary>
        /// Exports configuration file at the provided folder.
        /// </summary>
        /// <param name="fileName">File name for the exported file.</param>
        /// <param name="exportDirectory">Directory where the exported file will be created.</param>
        /// <param name="showNotificationAction">Action to be called to show a notification to the user if one is needed.</param>
        /// <param name="launchApplicationAfterExport">True if integration application should be launched after export otherwise false.</param>
        /// <returns>True if file is created successfully otherwise false.</returns>
        bool ExportTestStandConfigurationFile(string fileName, string exportDirectory, Action showNotificationAction, bool launchApplicationAfterExport);

        /// <summary>
        /// Signals the completion of TestStand edit mode
        /// </summary>
        /// <param name="saveConfiguration">True if resulting in the saving of configuration changes made in TestStand</param>
        void OnTestStandConfigurationFileEditingComplete(bool saveConfiguration);
    }
}
