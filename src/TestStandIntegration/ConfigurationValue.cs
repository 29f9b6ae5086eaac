using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// A Enumeration that represents the different types of ConfigurationValues.
    /// </summary>
    public enum ConfigurationType
    {
        /// <summary>
        /// This types represents data as a string.
        /// </summary>
        SingleValue,

        /// <summary>
        /// This type represents data as an IEnumerable collection.
        /// </summary>
        Collection,

        /// <summary>
        ///  This type represents data as a Dictionary.
        /// </summary>
        Container
    }

    /// <summary>
    /// Represents a configurable item.
    /// </summary>
    public interface IConfigurationType
    {
        /// <summary>
        /// Gets the configuration type.
        /// </summary>
        /// <value>Returns an enum ConfigurationType.</value>
        ConfigurationType ConfigurationType { get; }
    }

    /// <summary>
    /// This interface represents a value that can exist in a single string. It's the most simple type of a Configuration value.
    /// </summary>
    public interface IConfigurationSingleValue : IConfigurationType
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>Returns the configuration value.</value>
        object Value { get; }
    }

    /// <summary>
    ///This interface represents a collection value, a configuration value that is represented with a collection.
    ///</summary>
    public interface IConfigurationCollectionValue : IConfigurationType
    {
        /// <summary>
        /// Gets the configuration type list.
        /// </summary>
        /// <value>Returns an enumerable of a base object of type ConfigurationType.This object is an abstraction for the different configuration types representative of the collection.</value>
        IEnumerable<IConfigurationType> ConfigurationTypeList { get; }

        /// <summary>
        /// Adds a configuration type.
        /// </summary>
        /// <param name="configurationType">Represents the different options for configuration values, from a single string, to a collection, to a dictionary.</param>
        void AddConfigurationType(IConfigurationType configurationType);

        /// <summary>
        /// Clears any exisiting configuration types in the collection.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// This interface represents a container value, a configuration value that is represented by a dictionary where keys are strings and values are of type IConfigurationElement.
    /// </summary>
    public interface IConfigurationContainerValue : IConfigurationType
    {
        /// <summary>
        /// Gets the configuration element list.
        /// </summary>
        /// <value>Returns an enumerable of type IConfigurationElement.</value>
        IEnumerable<IConfigurationElement> ConfigurationElementList { get; }

        /// <summary>
        /// Adds a configuration element to the Configuration Element List. 
        /// </summary>
        /// <param name="configurationElement">Takes a parameter of type IConfigurationElement.</param>
        void AddConfigurationElement(IConfigurationElement configurationElement);

        /// <summary>
        /// Adds an IEnumerable list of configuration elements to the Configuration Element List.
        /// </summary>
        /// <param name="configurationElementList">Takes an IEnumerable list of type IConfigurationElement.</param>
        void AddConfigurationElementList(IEnumerable<IConfigurationElement> configurationElementList);

        /// <summary>
        /// Adds a list of IConfigurationElements to the Configurationelement list.
        /// </summary>
        /// <param name="configurationElements">Takes a parameter of type IConfigurationElement.</param>
        void AddConfigurationElementList(params IConfigurationElement[] configurationElements);

        /// <summary>
        /// Clears any existing configuration elements in the Configuration Elements List.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// Represents the most simple reprentation of a single option in a configuration.
    /// </summary>
    public interface IConfigurationElement
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>Returns the name of the configuration element in string form.</value>
        string Name { get; }
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>Returns the value of the configuration element.</value>
        IConfigurationType Value { get; }
    }

    /// <summary>
    /// Represents a configuration file definition.
    /// </summary>
    public interface IConfigurationFileDefinition
    {
        /// <summary>
        /// Gets a list of configuration elements that TestStand will use to configure instruments.
        /// </summary>
        /// <value>Returns an enumerable of configuration elements.</value>
        IEnumerable<IConfigurationElement> TestStandConfigurationElementList { get; }
    }

    /// <summary>
    /// Represents a .instudioTask file definition.
    /// </summary>
    public interface ITestStandConfigurationFileDefinition : IConfigurationFileDefinition
    {
        /// <summary>
        /// Gets the application name associated with this file.
        /// </summary>
        /// <value>Returns a string that represents the application name.</value>
        string ApplicationName { get; }
        /// <summary>
        /// Gets the file name.
        /// </summary>
        /// <value>Returns the file name in string form.</value>
        string FileName { get; }
        /// <summary>
        /// Gets the file extension.
        /// </summary>
        /// <value>Returns the file extension in string form.</value>
        string FileExtension { get; }

        /// <summary>
        /// Clears out the driver configuration for all sessions stored in this .instudioTask file.
        /// </summary>
        void ClearDriverConfiguration();

        /// <summary>
        /// Get the work item required to add driver configuration to drivers. This should only
        /// be used for file definitions that were potentially exported from sessions matching
        /// the given ITestStandIntegrationOperations
        /// </summary>
        /// <param name="host">Composition host.</param>
        /// <param name="testStandIntegrationOperations">Integration operations to retrieve configuration from.</param>
        /// <param name="workItem">Work item that can be used to set configuration.</param>
        /// <returns>true if configuration work item could be created.</returns>
        bool TryGetWorkItemToAddDriverConfigurations(
            Composition.ICompositionHost host,
            ITestStandIntegrationOperations testStandIntegrationOperations,
            out WorkItem? workItem);
    }

    /// <summary>
    /// Represents a file as a string for testSTand to use.
    /// </summary>
    public interface IConfigurationFileOperations
    {
        /// <summary>
        /// Writes the file to disk.
        /// </summary>
        /// <param name="fileDefinition">Takes a file definition parameter of type IConfigurationFileDefinition.</param>
        /// <param name="path">Takes a path parameter as a string.</param>
        void WriteFile(IConfigurationFileDefinition fileDefinition, string path);

        /// <summary>
        /// Get the information from the .instudioTask file in stream form.
        /// </summary>
        Stream GetUnifiedTaskFileContentAsStream(string file);
    }

    /// <summary>
    /// Represents a Config file edit session
    /// </summary>
    public interface ITestStandConfigurationFileEditSession
    {
        /// <summary>
        /// Gets the storage path of the .instudioTask file.
        /// </summary>
        /// <value>Returns the storage path of the .instudioTask file as a string.</value>
        string StoragePath { get; }

        /// <summary>
        /// Gets the site number associated with the instrument sessions in this .instudioTask file.
        /// </summary>
        /// <value>Returns the exported site number as an int.</value>
        int ExportedSiteNumber { get; }

        /// <summary>
        /// Closes the file edit session.
        /// </summary>
        void Close();
    }

    /// <summary>
    /// Represents a captured instrument session during latest export.
    /// </summary>
    public interface ITestStandPotentialSession
    {
        /// <summary>
        /// Gets an enum value for the instrument type.
        /// </summary>
        /// <value>Returns an enumerated value of type PanelType.</value>
        PanelType PanelType { get; }

        /// <summary>
        /// Raw string representation of the type of session this is (further interpreted against the TestStandDriverOperations.)
        /// </summary>
        string InstrumentType { get; }
        /// <summary>
        /// Unqualified instrument identifier for this session. This identifies only which instrument is being referred to. It may or may not mean something to TestStand when used alone.
        /// </summary>
        int InstrumentIdentifier { get; }
        /// <summary>
        /// Driver name associated with this instrument session.
        /// </summary>
        string DriverName { get; }
        /// <summary>
        /// Driver version associated with this instrument session.
        /// </summary>
        string DriverVersion { get; }
        /// <summary>
        /// Gets the user-visible resource name for this session.
        /// </summary>
        /// <value>Returns the instrument resource name as a string</value>
        string ResourceName { get; }
        /// <summary>
        /// Gets the model name associated with this instrument session.
        /// </summary>
        /// <value>Returns the instrument model name as a string.</value>
        string ModelName { get; }
        /// <summary>
        /// Gets the SCT key location associated with this instrument session.
        /// </summary>
        /// <value>Returns the registry key location as a string value.</value>
        string RuntimeRegistryKeyLocation { get; }

        /// <summary>
        /// Gets the instrument session location.
        /// </summary>
        /// <value>Returns the instrument session device class interpreted location.</value>
        string Location { get; }

        /// <summary>
        /// Gets the channel string associated with this instrument session.
        /// </summary>
        /// <value>Returns the channel string as a string.</value>
        string ChannelString { get; }

        /// <summary>
        /// Gets the channels associated with this instrument session. This includes only the session channel, not other enabled channels.
        /// </summary>
        IEnumerable<string> SessionChannels { get; }

        /// <summary>
        /// Gets the enabled channels. This includes the session channel and all other channels that are not included in the session, but are enabled in the hardware. 
        /// </summary>
        IEnumerable<string> EnabledChannels { get; }

        /// <summary>
        /// Gets the driver option string associated with this instrument session.
        /// </summary>
        /// <value>Returns the driver option string as a string.</value>
        string DriverOptionString { get; }

        /// <summary>
        /// Gets the driver configuration data associated with this instrument session. This optionally included for drivers that
        /// embed this information into the .instudioTask file and use this to reset driver configuration from TestStand.
        /// </summary>
        /// <value>Returns a byte data array.</value>
        byte[] DriverConfiguration { get; }

        /// <summary>
        /// Gets the potential additional configuration items associated with this instrument session. For example this might include runtime pin mapping configuration.
        /// </summary>
        /// <value>Returns an IEnumerable for IConfigurationElement items.</value>
        IEnumerable<IConfigurationElement> AdditionalConfigurationElements { get; }

        /// <summary>
        /// Display information for the session's attributes. This is the only settable member here,
        /// so it can be filled in after the session has been collected.
        /// </summary>
        IEnumerable<IAttributeDisplayInformation> AttributeDisplayInformation { get; set; }

        /// <summary>
        /// A readable description of the session. Its serialized key is SessionDescriptionKey.
        /// </summary>
        string SessionDescription { get; }

        /// <summary>
        /// Gets a Boolean value indicating whether this instrument session requires a CXP system.
        /// </summary>
        bool IsCxpSession { get; }

        /// <summary>
        /// Get an IConfigurationType object that represents this session in a .instudioTask file.
        /// </summary>
        /// <returns>Returns an IConfigurationType object</returns>
        IConfigurationType ToConfiguration();
    }

    /// <summary>
    /// Contains the information to export a Test Stand (.instudioTask) file.
    /// </summary>
    public interface ITestStandSessionExportInformation
    {
        /// <summary>
        /// Indicates if the session can be exported.
        /// </summary>
        /// <value>True if the session can be exported, otherwise false.</value>
        bool CanExport { get; }

        /// <summary>
        /// Gets the session description.
        /// </summary>
        /// <value>A string representing the description of the session.</value>
        string Description { get; }

        /// <summary>
        /// Gets the session channel string.
        /// </summary>
        /// <value>A string representing the channel string of the session.</value>
        string ChannelString { get; }

        /// <summary>
        /// Gets the session driver name.
        /// </summary>
        /// <value>A string representing the driver name of the session.</value>
        string DriverName { get; }

        /// <summary>
        /// Gets the session error message.
        /// </summary>
        /// <value>A string representing the error message of the session.</value>
        string ExportErrorMessage { get; }

        /// <summary>
        /// Gets the session location.
        /// </summary>
        /// <value>A string representing the location of the session.</value>
        string Location { get; }

        /// <summary>
        /// Gets the session model name.
        /// </summary>
        /// <value>A string representing the model name of the session.</value>
        string ModelName { get; }

        /// <summary>
        /// Gets the resource name of the session.
        /// </summary>
        /// <value>A string representing the resource name of the session.</value>
        string ResourceName { get; }

        /// <summary>
        /// Gets an enumeration of the session sources.
        /// </summary>
        /// <value>A string representing the sources of the session.</value>
        IEnumerable<string> Sources { get; }

        /// <summary>
        /// Gets a boolean for if the device being used is a simulated device.
        /// </summary>
        /// <value>A bool representing if device is simulated.</value>
        bool IsDemoMode { get; }
    }

    /// <summary>
    /// Gets a description for the test stand export information
    /// </summary>
    public interface ITestStandSessionExportDescriptionBuilder
    {
        /// <summary>
        /// Builds a description for test stand export information
        /// </summary>
        string BuildDescription(ITestStandSessionExportInformation testStandSessionInformation);
    }

    /// <summary>
    /// Represents an active instrument session with direct communication to the instrument
    /// </summary>
    public interface ITestStandActiveSessionInformation
    {
        /// <summary>
        /// Returns an enumeration of the device names of the active instrument session
        /// </summary>
        IEnumerable<string> DeviceNames { get; }

        /// <summary>
        /// Returns an enumeration of the Channels of the active instrument session
        /// </summary>
        IEnumerable<string> Channels { get; }

        /// <summary>
        /// Returns the Resource Name of the active instrument session
        /// </summary>
        string ResourceName { get; }
    }
}
