using Newtonsoft.Json;
using NationalInstruments;
using NationalInstruments.Core;
using NationalInstruments.GrpcDeviceServices;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.UsageDataLogging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class implements the <see cref="ICeipLogger"/> interface by transforming the
    /// data collected from calls to the logging interface into CEIP entries and submitting
    /// them via the CEIP logging infrastructure.
    /// </summary>
    public sealed class CeipLogger : ICeipLogger
    {
        #region fields

        // Action categories
        internal const string TaskDocumentActionCategory = "IF_ACTION";
        /// <summary>
        /// Each usage key is sent together with its own identifier string; keep key and identifier
        /// paired when adding or editing entries.
        /// </summary>
        private const string TaskDocumentActionUID = @"XMKR[S^U";

        /// <summary>
        /// The key for instrument studio error counters in CEIP.
        /// </summary>
        public const string ErrorOccurredKey = "NG_INSTRUMENT_FRAMEWORK_ERRORS";
        private const string ErrorOccurredUID = @"]NS]Z^a\WTU^UYK\La^YUTY\^Y]";
        private const string Error = "Error";

        /// <summary>
        /// The key for instrument studio warning counters in CEIP.
        /// </summary>
        public const string WarningOccurredKey = "NG_INSTRUMENT_FRAMEWORK_WARNINGS";
        private const string WarningOccurredUID = @"]NS]Z^a\WTU^UYK\La^YUfH\]PXVZ";
        private const string Warning = "Warning";

        /// <summary>
        /// The key for instrument studio export configuration file counters in CEIP.
        /// </summary>
        public const string ExportConfigurationFileKey = "IF_EXPORT_DRIVER_CONFIGURATION_FILE";
        private const string ExportConfigurationFileUid = @"XMOgWYa[NaP`TYM^UPXN_aH^XVXUPVT";
        private const string Exported = "Exported";

        // Entry categories
        private const string TaskDocumentCategory = "TaskDocument";
        internal const string ActionCategory = "Action";
        private const string SourceCategory = "Source";
        private const string InstrumentTypeCategory = "InstrumentType";
        private const string IFMeasurementTypeChanged = "IF_MeasurementTypeChanged";
        private const string ChannelCreated = "Channel_Created";
        private const string TaskSaved = "Task_Saved";
        private const string TableVsSCTUsed = "TableVsSCT_Used";
        private const string ChannelDeleted = "Channel_Deleted";
        private const string NewChannelCount = "NewChannelCount";
        private const string SelectedElement = "SelectedElement";
        private const string NewType = "NewType";
        private const string MergeScriptDropped = "MergeScript_Dropped";
        private const string MergeScriptName = "MergeScriptName";

        /// <summary>
        /// The key for <see cref="InstrumentStudioRemotePanel"/> feature usage in CEIP.
        /// </summary>
        public const string RemotePanelActionKey = "IF_REMOTE_PANEL_ACTION";
        private const string RemotePanelActionUid = @"XM\\TTYcLZPUO[HMcPY]";

        /// <summary>
        /// Event Name sent when the edit layout window has initialized.
        /// </summary>
        public const string EditLayoutWindowInitialized = "EditLayoutWindowInitialized";

        /// <summary>
        /// Event Name sent when a new remote server is added to a layout.
        /// </summary>
        public const string RemoteServerAdded = "ServerAdded";

        /// <summary>
        /// Event Name sent with the number of remote servers saved to the instrumnet studio setup.
        /// </summary>
        public const string RemoteServerCount = "RemoteServerCount";

        /// <summary>
        /// Event Name sent when a user discovers remote panels.
        /// </summary>
        public const string RemoteServerDiscovered = "ServerDiscovered";

        /// <summary>
        /// Event Name sent when a connection to a remote device is established.
        /// </summary>
        public const string RemoteServerDeviceConnection = "DeviceConnection";

        /// <summary>
        /// Event Name sent when a remote server is deleted from a layout.
        /// </summary>
        public const string RemoteServerDeleted = "ServerDeleted";

        /// <summary>
        /// Event Name sent when a user sets a remote server as the default server.
        /// </summary>
        public const string RemoteServerDefaultSet = "SetDefaultServer";

        /// <summary>
        /// Used in the action category "RemoteServerAdded" to indicate the remote server's hostname.
        /// </summary>
        public const string RemoteServerHostname = "Hostname";

        /// <summary>
        /// Used in the action category "RemoteServerAdded" to indicate the remote server's port.
        /// </summary>
        public const string RemoteServerPort = "Port";

        /// <summary>
        /// An array of devices supported by a given "RemoteServerAdded" event.
        /// </summary>
        public const string Devices = "Devices";

        /// <summary>
        /// The number of devices supported by the remote server for a given "RemoteServerAdded" event.
        /// </summary>
        public const string DeviceCount = "DeviceCount";

        /// <summary>
        /// The name of the device to which we connect
        /// </summary>
        public const string DeviceName = "Name";

        /// <summary>
        /// The device model to which we connect to
        /// </summary>
        public const string DeviceModel = "Model";

        /// <summary>
        /// Whether the connection to the device succeeded
        /// </summary>
        public const string RemoteDeviceConnectionSucceeded = "Succeeded";

        /// <summary>
        /// Used in the action category "RemoteServerAdded" to indicate the type of panel (e.g. DCPower, DMM) the remote server is associated with.
        /// </summary>
        public const string PanelType = "PanelType";

        /// <summary>
        /// Used to indicate the number of groups in the Instrument Picker.
        /// </summary>
        public const string GroupCount = "GroupCount";

        /// <summary>
        /// Where the call to log the event is being made. This could be InstrumentStudio, Workspace UI, a TestStand UserInterface, or TestEngine.
        /// </summary>
        public const string Location = "Location";

        /// <summary>
        /// Event Name sent when local devices are discovered by DfX.
        /// </summary>
        public const string LocalDevicesDiscovered = "LocalDevicesDiscovered";

        /// <summary>
        /// The key for DfX plugin usage in CEIP.
        /// </summary>
        public const string PluginKey = "IF_PLUGIN";
        private const string PluginUid = @"XMZ[\\QXU";

        /// <summary>
        /// Used to indicate the name of a plugin.
        /// </summary>
        public const string PluginName = "PluginName";

        /// <summary>
        /// Used to indicate the number of groups in a given plugin's InstrumentPicker.
        /// </summary>
        public const string PluginGroupCount = "InstrumentPickerGroupCount";

        /// <summary>
        /// Used to indicate the number of items in a given plugin's InstrumentPicker.
        /// </summary>
        public const string PluginItemCount = "InstrumentPickerItemCount";

        /// <summary>
        /// Used to indicate the type of a plugin.
        /// </summary>
        public const string PluginType = "PluginType";
        
        /// <summary>
        /// Used to indicate all the plugin configuration keys.
        /// </summary>
        public const string PluginConfigurationKeys = "PluginConfigurationKeys";

        /// <summary>
        /// Used to indicate whether a specific plugin was found via the command line arguments.
        /// </summary>
        public const string FoundPlugin = "FoundPlugin";

        /// <summary>
        /// The Instrument Picker Search Filter Action Category.
        /// </summary>
        public const string InstrumentPickerSearchFilterAction = "InstrumentPickerSearchFilter";

        /// <summary>
        /// Used to indicate the text of a plugin instruments search.
        /// </summary>
        public const string SearchText = "SearchText";

        /// <summary>
        /// Used to indicate the filter category of a plugin instruments search.
        /// </summary>
        public const string FilterCategory = "FilterCategory";

        /// <summary>
        /// Used to indicate if the event is due to a user action operating on a filter.
        /// </summary>
        public const string IsFilterOperation = "IsFilterOperation";
        /// <summary>
        /// The Update Attribute Action Category.
        /// </summary>
        public const string UpdateAttributeAction = "UpdateAttribute";

        /// <summary>
        /// Used to indicate the name of an instrument driver attribute.
        /// </summary>
        public const string AttributeName = "AttributeName";

        /// <summary>
        /// Used to indicate the Help documentation topic for an instrument driver
        /// attribute is the same as the Help file stored in the driver.
        /// </summary>
        public const string AttributeHelpId = "AttributeHelpId";

        /// <summary>
        /// Used to indicate the type of the instrument.
        /// </summary>
        public const string AttributeInstrumentType = "InstrumentType";

        /// <summary>
        /// The Monitor Mode Action Category.
        /// </summary>
        public const string MonitorModeAction = "MonitorModeAction";

        /// <summary>
        /// Used to indicate the new monitor mode value.
        /// </summary>
        public const string MonitorModeChanged = "MonitorModeChanged";

        /// <summary>
        /// Used to indicate the new monitor mode is standalone.
        /// </summary>
        public const string StandaloneMode = "Standalone";

        /// <summary>
        /// Used to indicate the new monitor mode is monitor.
        /// </summary>
        public const string MonitorMode = "Monitor";

        /// <summary>
        /// Used to indicate the new monitor mode is control.
        /// </summary>
        public const string ControlMode = "Control";

        /// <summary>
        /// Used to indicate the new monitor mode is waiting.
        /// </summary>
        public const string WaitingMode = "WaitingForSessions";

        /// <summary>
        /// Used to indicate the instrument name.
        /// </summary>
        public const string InstrumentName = "InstrumentName";

        /// <summary>
        /// Used to indicate the product identifiers from the TSM.
        /// </summary>
        public const string ProductIdentifiers = "ProductIdentifiers";

        private const string UnifiedTaskDefinitionTypeName = "NationalInstruments.InstrumentFramework.UnifiedTask";

        private const string ExportToTestStandUsed = "INSTRUMENTSTUDIO_EXPORTTOTESTSTAND";
        private const string PinAwareUsed = "INSTRUMENTSTUDIO_PINAWARE";

        /// <summary>
        /// A single shared logger tagged with the unified task type name is created on first access
        /// and reused afterwards.
        /// </summary>
        private static readonly Lazy<ICeipLogger> _unifiedTaskUsageLoggerLazy = new Lazy<ICeipLogger>(() => new CeipLogger(UnifiedTaskDefinitionTypeName));

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CeipLogger"/> class.
        /// </summary>
        /// <param name="instrumentType">Type of the instrument.</param>
        public CeipLogger(string instrumentType)
        {
            InstrumentType = instrumentType;
        }

        /// <summary>
        /// Gets the UnifiedTaskUsageLoggerInstance, which has the appropriate
        /// UnifiedTask InstrumentType populated in the TestParameters.
        /// </summary>
        public static ICeipLogger UnifiedTaskUsageLoggerInstance => _unifiedTaskUsageLoggerLazy.Value;

        /// <summary>
        /// Gets the type of the instrument associated with an instance of this object.
        /// </summary>
        /// <value>The type of the instrument.</value>
        public string InstrumentType { get; }

        #region static methods

        /// <summary>
        /// Logs the measurement type, using the type name as the category key, and the value as the new value.
        /// </summary>
        /// <typeparam name="TEnumType">The type of the enum type.</typeparam>
        /// <param name="value">The new value of the enum type.</param>
        public void LogMeasurementType<TEnumType>(TEnumType value)
            where TEnumType : struct, IComparable, IFormattable, IConvertible
        {
            // The generic constraint also admits non-enum structs such as int; those are ignored
            // and nothing is logged.
            if (typeof(TEnumType).IsEnum)
            {
                string newType = value.ToString();
                LogAction(new Dictionary<string, string>()
                {
                    { ActionCategory, IFMeasurementTypeChanged },
                    { NewType, newType }
                });
            }
        }

        /// <summary>
        /// Logs the channel created.
        /// </summary>
        /// <param name="newChannelCount">The count of channels.</param>
        public void LogChannelCreated(int newChannelCount)
        {
            // The category joins two names with an underscore, giving
            // "TaskDocument_Channel_Created".
            LogAction(new Dictionary<string, string>()
            {
                { ActionCategory, TaskDocumentCategory + "_" + ChannelCreated },
                { NewChannelCount, newChannelCount.ToString() }
            });
        }

        /// <summary>
        /// Logs the task saved.
        /// </summary>
        public void LogTaskSaved()
        {
            LogAction(new Dictionary<string, string>()
            {
                { ActionCategory, TaskDocumentCategory + "_" + TaskSaved },
                { SourceCategory, InstrumentType ?? "" }
            });
        }

        /// <summary>
        /// Logs the API configuration.
        /// </summary>
        /// <param name="info">The information to log.</param>
        public void LogAPIConfigurationEvent(string info)
        {
            // Deprecated. Only necessary for monikers.
        }

        /// <summary>
        /// The length the latest recording.
        /// </summary>
        /// <param name="length">The length.</param>
        public void LogRecordingLength(string length)
        {
            // Deprecated. Only necessary for monikers.
        }

        /// <summary>
        /// Logs the SFP Undo event.
        /// </summary>
        /// <param name="taskType">Type of the task.</param>
        public void LogSFPUndoEvent(string taskType)
        {
            // Deprecated. Only necessary for monikers.
        }

        /// <summary>
        /// Logs the SFP Redo event.
        /// </summary>
        /// <param name="taskType">Type of the task.</param>
        public void LogSFPRedoEvent(string taskType)
        {
            // Deprecated. Only necessary for monikers.
        }

        /// <summary>
        /// Logs the trigger type used.
        /// </summary>
        /// <param name="triggerType">Type of the trigger.</param>
        public void LogTriggerUsed(string triggerType)
        {
            // Deprecated. Only necessary for monikers.
        }

        /// <summary>
        /// Logs the channel deleted.
        /// </summary>
        /// <param name="newChannelCount">The count of channels.</param>
        public void LogChannelDeleted(int newChannelCount)
        {
            LogAction(new Dictionary<string, string>()
            {
                { ActionCategory, TaskDocumentCategory + "_" + ChannelDeleted },
                { NewChannelCount, newChannelCount.ToString() }
            });
        }

        /// <summary>
        /// Logs that a merge script was loaded to be dropped.
        /// </summary>
        /// <param name="mergeScriptName">The resource file name of the merge script.</param>
        public void LogMergeScriptDropped(string mergeScriptName)
        {
            LogAction(new Dictionary<string, string>()
            {
                { ActionCategory, MergeScriptDropped },
                { MergeScriptName, mergeScriptName }
            });
        }

        /// <summary>
        /// Logs the table vs SCT usage.
        /// </summary>
        /// <param name="value">The value has been used (either TableFormat or SCT).</param>
        public void LogTableVsSCTUsed(string value)
        {
            // Unlike LogTaskSaved, InstrumentType is passed as is here, so it may be null.
            LogAction(new Dictionary<string, string>()
            {
                { ActionCategory, TaskDocumentCategory + "_" + TableVsSCTUsed },
                { SelectedElement, value},
                { InstrumentTypeCategory, InstrumentType }
            });
        }

        /// <summary>
        /// Logs export to test stand used.
        /// </summary>
        public void LogExportToTestStandUsed()
        {
            // This is a plain counter increment, not a keyed event with data.
            LogUsageCount(ExportToTestStandUsed);
        }

        /// <summary>
        /// A driver has been exported as a configuration file.
        /// </summary>
        public void LogExportConfigurationFile() => CoreEventSource.Log.LogUsage(ExportConfigurationFileKey, new Dictionary<string, object>() { { Exported, true } }, ExportConfigurationFileUid);

        /// <summary>
        /// Logs an error with the given code.
        /// </summary>
        /// <param name="code">The error code.</param>
        public void LogError(int code)
        {
            CoreEventSource.Log.LogUsage(ErrorOccurredKey, new Dictionary<string, object>() { { Error, code } }, ErrorOccurredUID);
        }

        /// <summary>
        /// Logs a warning with the given code.
        /// </summary>
        /// <param name="code">The warning code.</param>
        public void LogWarning(int code)
        {
            CoreEventSource.Log.LogUsage(WarningOccurredKey, new Dictionary<string, object>() { { Warning, code } }, WarningOccurredUID);
        }

        /// <summary>
        /// Logs a warning with a GUID.
        /// </summary>
        /// <param name="code">The warning code.</param>
        public void LogWarning(Guid code)
        {
            // The same warning key and field are used for integer and Guid codes; the two
            // overloads differ only in the boxed value type.
            CoreEventSource.Log.LogUsage(WarningOccurredKey, new Dictionary<string, object>() { { Warning, code } }, WarningOccurredUID);
        }

        /// <summary>
        /// Log that a remote server was added to an IS file.
        /// </summary>
        /// <param name="server">The remote server added to the layout.</param>
        /// <param name="callerLocation">Where the call to log the event is being made. This could be InstrumentStudio, Workspace UI, a TestStand UserInterface, or TestEngine.</param>
        /// <param name="supportedDevices">The devices hosted by the added server. This is based on the schema and is intended to be transient</param>
        public void LogRemoteServerAdded(GrpcDeviceServerIdentifier server, string callerLocation, IEnumerable<IDeviceDescriptor> supportedDevices)
        {
            // The hostname is replaced by a hash before logging, so the raw name is not sent;
            // supportedDevices is enumerated twice and must be re-enumerable.
            LogRemotePanelAction(new Dictionary<string, object>()
            {
                { ActionCategory, RemoteServerAdded },
                { RemoteServerHostname, server.HostnameIdentifier.GetHashCodeForLogging() },
                { RemoteServerPort, server.Port },
                { Location, callerLocation },
                { Devices, GetDeviceInformationForLogging(from x in supportedDevices select (x.DeviceName, x.ProductName)) },
                { DeviceCount, supportedDevices.Count() }
            });
        }

        /// <summary>
        /// Log that a remote server was removed from an IS file.
        /// </summary>
        /// <param name="server">The remote server removed from the layout.</param>
        public void LogRemoteServerRemoved(GrpcDeviceServerIdentifier server)
        {
            LogRemotePanelAction(new Dictionary<string, object>()
            {
                { ActionCategory, RemoteServerDeleted },
                { RemoteServerHostname, server.HostnameIdentifier.GetHashCodeForLogging() },
                { RemoteServerPort, server.Port }
            });
        }

        /// <summary>
        /// Log that a remote server was set as the default for instrument studio.
        /// </summary>
        /// <param name="server">The remote server set as default.</param>
        public void LogRemoteServerDefaultSet(GrpcDeviceServerIdentifier server)
        {
            LogRemotePanelAction(new Dictionary<string, object>()
            {
                { ActionCategory, RemoteServerDefaultSet },
                { RemoteServerHostname, server.HostnameIdentifier.GetHashCodeForLogging() },
                { RemoteServerPort, server.Port }
            });
        }

        /// <summary>
        /// Logging details of a remote server that has been discovered as a part of a remote server discovery operation
        /// </summary>
        /// <param name="server">The identifier of the discovered server</param>
        /// <param name="panelType">The associated panel type for which we're discovering panels</param>
        /// <param name="devices">The devices hosted by the added server. This value is based on the schema and is intended to be transient</param>
        public void LogRemoteServerDiscovered(GrpcDeviceServerIdentifier server, string panelType, IEnumerable<(string DeviceName, string ModelName)> devices)
        {
            // devices is read once for the device list and again for the count, so a one-shot
            // sequence would report a wrong count.
            LogRemotePanelAction(new Dictionary<string, object>()
            {
                { ActionCategory, RemoteServerDiscovered },
                { RemoteServerHostname, server.HostnameIdentifier.GetHashCodeForLogging() },
                { RemoteServerPort, server.Port },
                { PanelType, panelType },
                { Devices, GetDeviceInformationForLogging(devices) },
                { DeviceCount, devices.Count() }
            });
        }

        /// <summary>
        /// Device names are hashed while model names are sent as they are; an empty input gives an
        /// empty list.
        /// </summary>
        private static List<Dictionary<string, string>> GetDeviceInformationForLogging(IEnumerable<(string DeviceName, string ModelName)> devices)
        {
            var deviceNameAndModelInfoList = new List<Dictionary<string, string>>();
            foreach (var device in devices)
            {
                var deviceName = device.DeviceName;
                var deviceModel = device.ModelName;
                deviceNameAndModelInfoList.Add(new Dictionary<string, string>
                {
                    {DeviceName, deviceName.GetHashCodeForLogging()},
                    {DeviceModel, deviceModel}
                });
            }
            return deviceNameAndModelInfoList;
        }

        /// <summary>
        /// Log device information for log remote device connections including device name, device model and if the connection succeeded.
        /// </summary>
        public void LogRemoteDeviceConnection(GrpcDeviceServerIdentifier server, string deviceName, string deviceModel, bool connectionSucceeded)
        {
            LogRemotePanelAction(new Dictionary<string, object>()
            {
                { ActionCategory, RemoteServerDeviceConnection },
                { RemoteServerHostname, server.HostnameIdentifier.GetHashCodeForLogging() },
                { RemoteServerPort, server.Port },
                { DeviceName, deviceName.GetHashCodeForLogging() },
                { DeviceModel, deviceModel },
                { RemoteDeviceConnectionSucceeded, connectionSucceeded }
            });
        }

        /// <summary>
        /// Log that the edit layout window has initialized and the number of server count (loaded from an existing layout or if local only)
        /// </summary>
        public void LogRemoteServerCount(int serverCount)
        {
            // Zero or negative counts are not reported, so only layouts that include remote
            // servers produce this event.
            if (serverCount <= 0)
            {
                return;
            }

            LogRemotePanelAction(new Dictionary<string, object>()
            {
                { ActionCategory, EditLayoutWindowInitialized },
                { RemoteServerCount, serverCount }
            });
        }

        private static void LogRemotePanelAction(Dictionary<string, object> data)
        {
            CoreEventSource.Log.LogUsage(RemotePanelActionKey, data, RemotePanelActionUid);
        }

        /// <summary>
        /// Logs the plugin name specified in the command line arguments and whether the plugin was found or not.
        /// </summary>
        /// <param name="pluginName">Name of the specified plugin.</param>
        /// <param name="pluginConfigurationKeys">The plugin configurations read from the command line argument.</param>
        /// <param name="foundPlugin">Indicates whether the specified plugin was found.</param>
        public void LogPluginCommandLineArgument(string pluginName, IEnumerable<string> pluginConfigurationKeys, bool foundPlugin)
        {
            LogPluginData(new Dictionary<string, object>()
            {
                { PluginName, pluginName },
                { PluginConfigurationKeys, pluginConfigurationKeys },
                { FoundPlugin, foundPlugin }
            });
        }

        /// <summary>
        /// Logs the plugin type given the number of groups and plugin items in the plugin's instrument picker.
        /// </summary>
        /// <param name="pluginType">The plugin's type (provider name).</param>
        /// <param name="groupCount">The number of groups in the InstrumentPicker.</param>
        /// <param name="pluginCount">The number of items in the InstrumentPicker.</param>
        public void LogInstrumentPickerPluginAndGroupCountByPluginType(string pluginType, int groupCount, int pluginCount)
        {
            // Only the three built-in provider names are sent in clear text; any other plugin type
            // is hashed.
            var pluginTypeToLog = IsPluginTypeKnown(pluginType) ? pluginType : pluginType.GetHashCodeForLogging();
            LogPluginData(new Dictionary<string, object>()
            {
                { PluginType, pluginTypeToLog },
                { PluginGroupCount, groupCount },
                { PluginItemCount, pluginCount }
            });
        }

        private bool IsPluginTypeKnown(string pluginType)
        {
            return pluginType == Strings.DotNetPluginProviderName ||
                   pluginType == Strings.GPluginProviderName ||
                   pluginType == Strings.MeasurementPluginProviderName;
        }

        #endregion

        #region plugin

        private static void LogPluginData(Dictionary<string, object> data)
        {
            CoreEventSource.Log.LogUsage(PluginKey, data, PluginUid);
        }

        #endregion plugin

        #region custom controls

        /// <summary>
        /// Log a user interaction with an attribute.
        /// </summary>
        /// <param name="name">the name of the attribute the user interacted with.</param>
        /// <param name="helpSource">the help file associated with this attribute.</param>
        /// <param name="instrument">the instrument object.</param>
        public void LogUserUpdatedAttribute(string name, IHelpSource helpSource, IInstrument instrument)
        {
            var category = new Dictionary<string, string>
            {
                { ActionCategory, UpdateAttributeAction },
                { AttributeName, name },
            };
            // A missing help source or instrument is recorded as "Unknown" rather than leaving the
            // key out.
            category.Add(AttributeHelpId, helpSource?.Identifier ?? "Unknown");
            // Only a null instrument falls back to "Unknown"; a null Memento or Name still throws.
            category.Add(AttributeInstrumentType, instrument?.Memento.Name.CurrentValue ?? "Unknown");

            LogAction(category);
        }

        #endregion custom controls

        #region instrument panel

        /// <summary>
        /// Log a discovery picker search.
        /// </summary>
        /// <param name="searchText">The text of the search terms.</param>
        /// <param name="filterCategory">The category of the associated filter(s).</param>
        /// <param name="isFilterOperation">Is this from filter criteria changes or driver searches?</param>
        public void LogInstrumentPickerSearchAndFilter(string searchText, string filterCategory, bool isFilterOperation)
        {
            //skip reporting if user cleared the filters and search text, and is back in the 'Show All Discovered Panels' category
            if (filterCategory == Strings.InstrumentPickerShowAllDiscoveredPanels && string.IsNullOrWhiteSpace(searchText))
            {
                return;
            }

            // Null search text and category become empty strings so every entry carries both keys.
            LogAction(new Dictionary<string, object>()
            {
                { ActionCategory, InstrumentPickerSearchFilterAction },
                { IsFilterOperation, isFilterOperation },
                { SearchText, searchText ?? string.Empty },
                { FilterCategory, filterCategory ?? string.Empty},
            });
        }

        /// <summary>
        /// Log a monitor mode change on the instrument editor.
        /// </summary>
        /// <param name="monitorMode">The new enumerated value of the mode. Standby/Shutdown should not be counted, reported as Standalone.</param>
        /// <param name="debugStatus">The new debug status value of the mode. Indicates who is controlling the instrument (another process/instrument).</param>
        /// <param name="instrumentName">The name of the instrument.</param>
        /// <param name="productIdentifiers">The product identifiers for the instrument.</param>
        public void LogMonitorModeChanged(MonitorMode monitorMode, DebugStatus debugStatus, string instrumentName, IEnumerable<ulong> productIdentifiers)
        {
            LogAction(new Dictionary<string, string>()
            {
                { ActionCategory, MonitorModeAction },
                { MonitorModeChanged, GetMode(monitorMode, debugStatus) },
                { InstrumentName, instrumentName },
                { ProductIdentifiers, ConcatenateProductIdentifiers(productIdentifiers) },
            });
        }

        /// <summary>
        /// Log the number of discovered local panels by physical interface and model string.
        /// </summary>
        public void LogLocalDevices(int numberOfGroups, IEnumerable<(string physicalInterface, string modelString)> devices)
        {
            // An empty device sequence logs nothing; otherwise it is enumerated up to three times
            // and must give the same items each time.
            if (!devices.Any())
            {
                return;
            }

            LogAction(new Dictionary<string, object>()
            {
                { ActionCategory, LocalDevicesDiscovered },
                { GroupCount, numberOfGroups },
                { DeviceCount, devices.Count() },
                { Devices, GetDeviceInformationForLogging(devices) }
            });
        }

        /// <summary>
        /// Provide CEIP logging as a concatenated string of the product identifiers.
        /// </summary>
        /// <param name="productIdentifiers">IEnumerable of product identifiers.</param>
        /// <returns>A hexadecimal list of the identifiers in the specified
        /// format: 0xProd1Id,0xProd2Id,0xProd3Id,0xProd4Id.</returns>
        private string ConcatenateProductIdentifiers(IEnumerable<ulong> productIdentifiers)
        {
            // A null sequence is treated as empty and yields an empty string; for example 255 and
            // 4096 become "0xFF,0x1000".
            var productIdentifierStrings = productIdentifiers?.Select(x => string.Format("0x{0:X}", x)) ?? Enumerable.Empty<string>();
            return string.Join(',', productIdentifierStrings);
        }

        /// <summary>
        /// Convert the monitor mode and driver status to a string that uniquely identifies the current state.
        /// </summary>
        private string GetMode(MonitorMode monitorMode, DebugStatus debugStatus)
        {
            // The checks run in order and the first match wins; a state matching none of them is
            // reported as waiting.
            if (monitorMode.IsStandaloneMode(debugStatus))
            {
                return StandaloneMode;
            }
            else if (monitorMode.IsMonitorMode(debugStatus))
            {
                return MonitorMode;
            }
            else if (monitorMode.IsControlMode(debugStatus))
            {
                return ControlMode;
            }
            return WaitingMode;
        }
        #endregion instrument panel

        #region Counters

        private static void LogUsageCount(string eventName)
        {
            CoreEventSource.Log.RecordUsageCount(eventName);
        }

        #endregion

        #region logging infrastructure

        // Group the CEIP logging so that they can be consolidated into one page
        private static void LogAction(Dictionary<string, string> info)
        {
            // Every action with string values goes under one key and identifier so the entries are
            // grouped together.
            CoreEventSource.Log.LogUsage(TaskDocumentActionCategory, info, TaskDocumentActionUID);
        }

        /// <summary>
        /// Same key and identifier as the string overload, for entries whose values include
        /// numbers, bools or lists.
        /// </summary>
        private static void LogAction(Dictionary<string, object> info)
        {
            CoreEventSource.Log.LogUsage(TaskDocumentActionCategory, info, TaskDocumentActionUID);
        }

        #endregion
    }
}
