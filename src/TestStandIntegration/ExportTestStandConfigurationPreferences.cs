using System.Windows;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// This class encapsulates the attributes with the corresponding preferences that are either used on the
    /// ExportTestStandConfigurations dialog box or can be set on the test stand integration panel.
    /// </summary>
    public sealed class ExportTestStandConfigurationPreferences : IAttributeUpdater
    {
        /// <summary>
        /// Gets the launch test stand after export selection flag.
        /// </summary>
        /// <value>true if the launch test stand after export options check box is selected; otherwise false.</value>
        public static bool IsLaunchTestStandAfterExportSelected => NationalInstruments.Core.PreferencesHelper.GetPreference(typeof(ExportTestStandConfigurationPreferences), LaunchTestStandAfterExportKey, LaunchTestStandAfterExportDefault);

        /// <summary>
        /// Gets the default name format of configuration. It applies to the default configuration behavior
        /// only upon exporting configuration.
        /// </summary>
        /// <value>Default name format to be used for configuration file.</value>
        public static string DefaultConfigurationNameFormat => NationalInstruments.Core.PreferencesHelper.GetPreference(typeof(ExportTestStandConfigurationPreferences), DefaultConfigurationNameKey, _defaultConfigurationNameFormatValue);

        /// <summary>
        /// Represents the default configuration name attribute that can be changed in TestStand panel.
        /// </summary>
        /// <value>Default name format to be used for the configuration file.</value>
        public IStringAttribute DefaultConfigurationName { get; }

        /// <summary>
        /// Represents the launch test stand after export attribute that can be changed in TestStand panel.
        /// </summary>
        /// <value>True if the TestStand is to be launched after export, and false otherwise.</value>
        public IBooleanAttribute LaunchTestStandAfterExport { get; }

        /// <summary>
        /// Gets or sets the attribute observer.
        /// </summary>
        public IAttributeObserver AttributeObserver { get; set; }

        /// <summary>
        /// Gets a value indicating whether or not test stand is installed on the system.
        /// </summary>
        public bool IsTestStandInstalled => TestStandApplicationLauncher.IsTestStandInstalled();

        /// <summary>
        /// Gets the current production instance of test stand on the system.
        /// </summary>
        public string ActiveTestStandVersion => TestStandApplicationLauncher.GetTestStandActiveVersion().ToString();

        /// <summary>
        /// Initializes a new instance of the <see cref="T:NationalInstruments.InstrumentFramework.TestStandIntegration.ExportTestStandConfigurationPreferences"/> class.
        /// Initializes the attributes of this class and set the default attribute values.
        /// </summary>
        public ExportTestStandConfigurationPreferences()
        {
            // The initial values come from the stored preferences, so a new instance reflects
            // whatever was last committed.
            LaunchTestStandAfterExport = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource(this, "ExportTestStandConfiguration.LaunchTestStandAfterExport"),
            IsLaunchTestStandAfterExportSelected);
            DefaultConfigurationName = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource(this, "ExportTestStandConfiguration.DefaultConfigurationName"),
                DefaultConfigurationNameFormat);
        }

        /// <summary>
        /// Commits the changes to the attributes.
        /// </summary>
        public void CommitChanges()
        {
            // Only these two keys are persisted; the stored preferences are overwritten with the
            // current attribute values as they are, without validation.
            NationalInstruments.Core.PreferencesHelper.SetPreference(typeof(ExportTestStandConfigurationPreferences), LaunchTestStandAfterExportKey, LaunchTestStandAfterExport.CurrentValue);
            NationalInstruments.Core.PreferencesHelper.SetPreference(typeof(ExportTestStandConfigurationPreferences), DefaultConfigurationNameKey, DefaultConfigurationName.CurrentValue);
        }

        /// <summary>
        /// Resets the attributes to their default values.
        /// </summary>
        public void ResetToDefaults()
        {
            // True here matches LaunchTestStandAfterExportDefault; keep the two in sync.
            LaunchTestStandAfterExport.CurrentValue = true;
            DefaultConfigurationName.CurrentValue = _defaultConfigurationNameFormatValue;
            // The observer is optional; when it is set, it is told about both attributes together
            // so that bound views refresh.
            AttributeObserver?.OnChangeAttributes(this, new IAttribute[] { LaunchTestStandAfterExport, DefaultConfigurationName });
        }

        private const string LaunchTestStandAfterExportKey = "Launch TestStand after export";
        private const string DefaultConfigurationNameKey = "Default Configuration Name";
        /// <summary>
        /// This name template is filled in with the document name and the export time; its braces
        /// are keywords, not format placeholders.
        /// </summary>
        private static readonly string _defaultConfigurationNameFormatValue = "{Document}_{Year}-{Month}-{Day}_{Hour}-{Minute}-{Second}".NotLocalized();
        private const bool LaunchTestStandAfterExportDefault = true;
    }
}
