namespace NationalInstruments.InstrumentFramework.TestStandIntegration.Internal
{
    /// <summary>
    /// This contains keys for parsing the file contained in the Instrument Studio
    /// TestStand browse session task.
    /// </summary>
    internal sealed class TestStandFileDefinition
    {
        /// <summary>
        /// Instrument Studio application name.
        /// </summary>
        public const string InstrumentStudioApplicationName = "InstrumentStudio";

        /// <summary>
        /// The file extension of the configuration file(s).
        /// </summary>
        public const string ConfigurationFileExtension = ".instudioTask";

        /// <summary>
        /// The <see cref="NationalInstruments.InstrumentFramework.IInstrumentStudioPlugin.PluginIdentifier"/>.
        /// </summary>
        public const string PluginIdentifier = "{B6E2A126-04EB-4D58-998D-5C56B28D02F3}";

        /// <summary>
        /// The key to the application name.
        /// </summary>
        public const string ApplicationNameKey = "ApplicationName";

        /// <summary>
        /// The key to the version information of the application.
        /// </summary>
        public const string VersionInformationKey = "VersionInformation";

        /// <summary>
        /// The key to the version of the application.
        /// </summary>
        public const string VersionKey = "Version";

        /// <summary>
        /// The key to the oldest compatible version of the TestStand API we are backwards compatible up to.
        /// </summary>
        public const string OldestCompatibleVersionKey = "OldestCompatibleVersion";

        /// <summary>
        /// The key to the time stamp.
        /// </summary>
        public const string TimestampKey = "Timestamp";

        /// <summary>
        /// The key to the plug-in identifier.
        /// </summary>
        public const string PluginIdentifierKey = "PluginIdentifier";

        /// <summary>
        /// The key to the file name.
        /// </summary>
        public const string FileNameKey = "FileName";

        /// <summary>
        /// The key to the file extension.
        /// </summary>
        public const string FileExtensionKey = "FileExtension";

        /// <summary>
        /// The key to the file contents.
        /// </summary>
        public const string FileContentKey = "File";

        /// <summary>
        /// The key to the potential session count.
        /// </summary>
        public const string PotentialSessionsCountKey = "PotentialSessionsCount";

        /// <summary>
        /// The key to the potential session.
        /// </summary>
        public const string PotentialSessionsKey = "PotentialSessions";

        /// <summary>
        /// The key to the instrument identifier.
        /// </summary>
        public const string InstrumentIdentifierKey = "InstrumentIdentifier";

        /// <summary>
        /// The key to the instrument type.
        /// </summary>
        public const string InstrumentTypeKey = "InstrumentType";

        /// <summary>
        /// The key to the driver name.
        /// </summary>
        public const string DriverNameKey = "DriverName";

        /// <summary>
        /// The key to the driver version.
        /// </summary>
        public const string DriverVersionKey = "DriverVersion";

        /// <summary>
        /// The key to the resource name.
        /// </summary>
        public const string ResourceNameKey = "ResourceName";

        /// <summary>
        /// The key to the runtime registry location.
        /// </summary>
        public const string RuntimeRegistryLocationKey = "RuntimeRegistryLocation";

        /// <summary>
        /// The key to the location, manifested as a serial number for modular instruments.
        /// </summary>
        public const string LocationKey = "Location";

        /// <summary>
        /// The key to the model name.
        /// </summary>
        public const string ModelNameKey = "ModelName";

        /// <summary>
        /// The key to the session channels.
        /// </summary>
        public const string SessionChannelsKey = "SessionChannels";

        /// <summary>
        /// The key to the enabled channels.
        /// </summary>
        public const string EnabledChannelsKey = "EnabledChannels";

        /// <summary>
        /// The key to the driver option string.
        /// </summary>
        public const string DriverOptionStringKey = "DriverOptionString";

        /// <summary>
        /// Formatter to the driver option string for a simulated session.
        /// </summary>
        public const string SimulatedSessionDriverOptionStringFormat = "Simulate=1, DriverSetup={0}";

        /// <summary>
        /// The key to the driver configuration.
        /// </summary>
        public const string DriverConfigurationKey = "DriverConfiguration";

        /// <summary>
        /// The key to the attribute list.
        /// </summary>
        public const string AttributeListKey = "AttributeList";

        /// <summary>
        /// The key to the attribute full name.
        /// </summary>
        public const string AttributeFullNameKey = "FullName";

        /// <summary>
        /// The key to the attribute formatted current value.
        /// </summary>
        public const string AttributeFormattedCurrentValueKey = "FormattedCurrentValue";

        /// <summary>
        /// The key to whether the attribute is channel based.
        /// </summary>
        public const string AttributeIsChannelBasedKey = "IsChannelBased";

        /// <summary>
        /// The key to the attribute channel.
        /// </summary>
        public const string AttributeChannelKey = "Channel";

        /// <summary>
        /// Specifies when the chassis number is unknown.
        /// </summary>
        public const string UnknownChassisNumber = "0";

        /// <summary>
        /// Specifies when the chassis slot is unknown.
        /// </summary>
        public const string UnknownChassisSlot = "0";

        /// <summary>
        /// The name of the project used to edit a configuration file in Instrument Studio.
        /// </summary>
        public const string InstrumentStudioRoundTripProjectName = "EditConfigurationFromTestStand";

        /// <summary>
        /// Driver name used in the session configuration file.
        /// </summary>
        public const string DriverNameDmm = "NI-DMM";

        /// <summary>
        /// Driver name used in the session configuration file.
        /// </summary>
        public const string DriverNameScope = "NI-SCOPE";

        /// <summary>
        /// Driver name used in the session configuration file.
        /// </summary>
        public const string DriverNameDcPower = "NI-DCPower";

        /// <summary>
        /// Driver name used in the session configuration file.
        /// </summary>
        public const string DriverNameFgen = "NI-FGEN";

        /// <summary>
        /// Driver name used in the session configuration file.
        /// </summary>
        public const string DriverNameRFSigGen = "NI-RFSG";

        /// <summary>
        /// Driver name used in the session configuration file.
        /// </summary>
        public const string DriverNameRmx410x = "NI-RMXPowerSupply";

        /// <summary>
        /// Driver name used in the session configuration file.
        /// </summary>
        public const string DriverNameRmx400x = "NI-RMXElectronicLoad";

        /// <summary>
        /// Instrument identifier used in the session configuration file for Scope sessions.
        /// </summary>
        public const int InstrumentIdentifierScope = 1;

        /// <summary>
        /// Instrument identifier used in the session configuration file for DCPower sessions.
        /// </summary>
        public const int InstrumentIdentifierDcPower = 2;

        /// <summary>
        /// Instrument identifier used in the session configuration file for DMM sessions.
        /// </summary>
        public const int InstrumentIdentifierDmm = 3;

        /// <summary>
        /// Instrument identifier used in the session configuration file for FGen sessions.
        /// </summary>
        public const int InstrumentIdentifierFgen = 4;

        /// <summary>
        /// Instrument identifier used in the session configuration file for RMX410x sessions.
        /// </summary>
        public const int InstrumentIdentifierRmx410x = 99999;

        /// <summary>
        /// Instrument identifier used in the session configuration file for RMX400x sessions.
        /// </summary>
        public const int InstrumentIdentifierRmx400x = 6;

        /// <summary>
        /// Instrument identifier used in the session configuration file for custom panels.
        /// </summary>
        public const int InstrumentIdentifierCustomPanel = 314;

        /// <summary>
        /// Key used for determining if a plugin is a custom panel.
        /// </summary>
        public const string IsCustomPanelKey = "IsCustomPanel";

        /// <summary>
        /// Key used for the description of the custom panel.
        /// </summary>
        public const string CustomPluginDescriptionKey = "Description";

        /// <summary>
        /// Key used for the long description of the custom panel.
        /// </summary>
        public const string CustomPluginLongDescriptionKey = "LongDescription";

        /// <summary>
        /// Key used for the configuration of the custom panel.
        /// </summary>
        public const string CustomPluginPanelNameKey = "PanelName";

        /// <summary>
        /// Key used for the runtime configuration of the custom panel.
        /// </summary>
        public const string CustomPluginPanelRuntimeConfigurationKey = "PanelRuntimeConfiguration";

        /// <summary>
        /// Key used for the TestStand step type name of the custom panel.
        /// </summary>
        public const string CustomPluginStepTypeName = "StepTypeName";

        /// <summary>
        /// Key used for the TestStand step type configuration property path of the custom panel.
        /// </summary>
        public const string CustomPluginStepTypeConfigurationPropertyPath = "StepTypeConfigurationPropertyPath";

        /// <summary>
        /// Delimiter used between similiar export sessions.
        /// </summary>
        public const string ExportItemSeparator = ", ";

        /// <summary>
        /// The key to the channel string.
        /// </summary>
        public const string ChannelStringKey = "ChannelString";

        /// <summary>
        /// The key to the session/potential session description.
        /// </summary>
        public const string SessionDescriptionKey = "SessionDescription";

        /// <summary>
        /// The key to the Cxp session indicator.
        /// </summary>
        public const string IsCxpSessionKey = "IsCxpSession";
    }
}
