/*
 * Provides a warning and usage logger that records nothing. One shared object is exposed through
 * Instance. Every method body is empty, so calls have no effect and arguments are neither checked
 * nor read. The ICeipLogger members before LogExportToTestStandUsed are implemented explicitly and
 * are reachable only through that interface; the members from there on are public.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework
{
    public class NullLogger : IWarningLogger, ICeipLogger
    {
        /// <summary>
        /// Gets the one and only instance of <see cref="NullLogger"/>
        /// </summary>
        public static NullLogger Instance { get; } = new NullLogger();

        /// <summary>
        /// Get-only with no initializer, so reading it through ICeipLogger always returns null.
        /// </summary>
        string ICeipLogger.InstrumentType { get; }

        /// <summary>
        /// The code and message are discarded, so callers get no record of the warning.
        /// </summary>
        public void Warn(int code, string message)
        {
        }

        void ICeipLogger.LogAPIConfigurationEvent(string info)
        {
        }

        void ICeipLogger.LogRecordingLength(string length)
        {
        }

        /// <summary>
        /// Accepts any type argument the interface allows and ignores the value.
        /// </summary>
        void ICeipLogger.LogMeasurementType<TEnumType>(TEnumType value)
        {
        }

        void ICeipLogger.LogChannelCreated(int newChannelCount)
        {
        }

        void ICeipLogger.LogChannelDeleted(int newChannelCount)
        {
        }

        void ICeipLogger.LogTaskSaved()
        {
        }

        void ICeipLogger.LogSFPUndoEvent(string taskType)
        {
        }

        void ICeipLogger.LogSFPRedoEvent(string taskType)
        {
        }
        void ICeipLogger.LogTriggerUsed(string triggerType)
        {
        }

        void ICeipLogger.LogTableVsSCTUsed(string value)
        {
        }

        void ICeipLogger.LogMergeScriptDropped(string mergeScriptName)
        {
        }

        /// <summary>
        /// From here on the members are public and can be called directly on NullLogger without
        /// casting to the interface.
        /// </summary>
        public void LogExportToTestStandUsed()
        {
        }

        public void LogExportConfigurationFile()
        {
        }

        public void LogError(int code)
        {
        }

        public void LogWarning(int code)
        {
        }

        public void LogWarning(Guid code)
        {
        }

        /// <summary>
        /// Enumerable arguments are never enumerated, so a lazy sequence passed here never runs its
        /// query.
        /// </summary>
        public void LogRemoteServerAdded(GrpcDeviceServerIdentifier server, string callerLocation, IEnumerable<IDeviceDescriptor> supportedDevices)
        {
        }

        public void LogRemoteServerRemoved(GrpcDeviceServerIdentifier server)
        {
        }

        public void LogRemoteServerDefaultSet(GrpcDeviceServerIdentifier server)
        {
        }

        public void LogRemoteServerDiscovered(GrpcDeviceServerIdentifier server, string panelType, IEnumerable<(string modelString, string formFactorString)> devices)
        {
        }

        public void LogRemoteDeviceConnection(GrpcDeviceServerIdentifier server, string deviceName, string deviceModel, bool connectionSucceeded)
        {
        }

        public void LogRemoteServerCount(int serverCount)
        {
        }

        public void LogPluginCommandLineArgument(string pluginName, IEnumerable<string> pluginConfigurationKeys, bool foundPlugin)
        {
        }

        public void LogInstrumentPickerPluginAndGroupCountByPluginType(string pluginType, int groupCount, int pluginCount)
        {
        }

        /// <summary>
        /// The instrument and help source are ignored, so null arguments cause no error.
        /// </summary>
        public void LogUserUpdatedAttribute(string name, IHelpSource helpSource, IInstrument instrument)
        {
        }

        public void LogInstrumentPickerSearchAndFilter(string searchText, string filterCategory, bool isFilterOperation)
        {
        }

        /// <summary>
        /// The mode, debug status, name and identifiers are ignored, and the identifier sequence is
        /// not enumerated.
        /// </summary>
        public void LogMonitorModeChanged(MonitorMode monitorMode, DebugStatus debugStatus, string instrumentName, IEnumerable<ulong> productIdentifiers)
        {
        }
        public void LogLocalDevices(int numberOfGroups, IEnumerable<(string modelString, string formFactorString)> devices)
        {
        }
    }
}
