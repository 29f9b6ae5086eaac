namespace NationalInstruments.InstrumentFramework.Resources {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NationalInstruments.InstrumentFramework.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string A {
            get {
                return ResourceManager.GetString("A", resourceCulture);
            }
        }
        
        public static string Absolute {
            get {
                return ResourceManager.GetString("Absolute", resourceCulture);
            }
        }
        
        public static string AccessoryModelName {
            get {
                return ResourceManager.GetString("AccessoryModelName", resourceCulture);
            }
        }
        
        public static string AccessoryNotFoundFormat {
            get {
                return ResourceManager.GetString("AccessoryNotFoundFormat", resourceCulture);
            }
        }
        
        public static string ActivelyDebugging {
            get {
                return ResourceManager.GetString("ActivelyDebugging", resourceCulture);
            }
        }
        
        public static string ActualSampleRate {
            get {
                return ResourceManager.GetString("ActualSampleRate", resourceCulture);
            }
        }
        
        public static string Addition {
            get {
                return ResourceManager.GetString("Addition", resourceCulture);
            }
        }
        
        public static string AdditionOverTwo {
            get {
                return ResourceManager.GetString("AdditionOverTwo", resourceCulture);
            }
        }
        
        public static string AddMarker {
            get {
                return ResourceManager.GetString("AddMarker", resourceCulture);
            }
        }
        
        public static string AmpsLabel {
            get {
                return ResourceManager.GetString("AmpsLabel", resourceCulture);
            }
        }
        
        public static string AmpsPeakToPeak {
            get {
                return ResourceManager.GetString("AmpsPeakToPeak", resourceCulture);
            }
        }
        
        public static string AmpsPeakToPeakLabel {
            get {
                return ResourceManager.GetString("AmpsPeakToPeakLabel", resourceCulture);
            }
        }
        
        public static string AmpsPerMicroSecond {
            get {
                return ResourceManager.GetString("AmpsPerMicroSecond", resourceCulture);
            }
        }
        
        public static string AmpsPerMicroSecondLabel {
            get {
                return ResourceManager.GetString("AmpsPerMicroSecondLabel", resourceCulture);
            }
        }
        
        public static string AnalogWaveform {
            get {
                return ResourceManager.GetString("AnalogWaveform", resourceCulture);
            }
        }
        
        public static string AngleDegrees {
            get {
                return ResourceManager.GetString("AngleDegrees", resourceCulture);
            }
        }
        
        public static string Arms {
            get {
                return ResourceManager.GetString("Arms", resourceCulture);
            }
        }
        
        public static string ArmsLabel {
            get {
                return ResourceManager.GetString("ArmsLabel", resourceCulture);
            }
        }
        
        public static string Atmospheres {
            get {
                return ResourceManager.GetString("Atmospheres", resourceCulture);
            }
        }
        
        public static string AtmospheresLabel {
            get {
                return ResourceManager.GetString("AtmospheresLabel", resourceCulture);
            }
        }
        
        public static string Atto {
            get {
                return ResourceManager.GetString("Atto", resourceCulture);
            }
        }
        
        public static string AttributeReadonly {
            get {
                return ResourceManager.GetString("AttributeReadonly", resourceCulture);
            }
        }
        
        public static string AttributeUnavailable {
            get {
                return ResourceManager.GetString("AttributeUnavailable", resourceCulture);
            }
        }
        
        public static string Auto {
            get {
                return ResourceManager.GetString("Auto", resourceCulture);
            }
        }
        
        public static string AutoManagedTiming {
            get {
                return ResourceManager.GetString("AutoManagedTiming", resourceCulture);
            }
        }
        
        public static string AutoScale {
            get {
                return ResourceManager.GetString("AutoScale", resourceCulture);
            }
        }
        
        public static string AutoToggleButtonLabel {
            get {
                return ResourceManager.GetString("AutoToggleButtonLabel", resourceCulture);
            }
        }
        
        public static string AutoTriggered {
            get {
                return ResourceManager.GetString("AutoTriggered", resourceCulture);
            }
        }
        
        public static string AveragedFFTWaveforms {
            get {
                return ResourceManager.GetString("AveragedFFTWaveforms", resourceCulture);
            }
        }
        
        public static string AveragedWaveforms {
            get {
                return ResourceManager.GetString("AveragedWaveforms", resourceCulture);
            }
        }
        
        public static string AveragingEnabled {
            get {
                return ResourceManager.GetString("AveragingEnabled", resourceCulture);
            }
        }
        
        public static string AxisConfigurationIndex {
            get {
                return ResourceManager.GetString("AxisConfigurationIndex", resourceCulture);
            }
        }
        
        public static string AxisFormat {
            get {
                return ResourceManager.GetString("AxisFormat", resourceCulture);
            }
        }
        
        public static string AxisLabel {
            get {
                return ResourceManager.GetString("AxisLabel", resourceCulture);
            }
        }
        
        public static string AxisScaleKind {
            get {
                return ResourceManager.GetString("AxisScaleKind", resourceCulture);
            }
        }
        
        public static string B {
            get {
                return ResourceManager.GetString("B", resourceCulture);
            }
        }
        
        public static string Bar {
            get {
                return ResourceManager.GetString("Bar", resourceCulture);
            }
        }
        
        public static string BarLabel {
            get {
                return ResourceManager.GetString("BarLabel", resourceCulture);
            }
        }
        
        public static string Base {
            get {
                return ResourceManager.GetString("Base", resourceCulture);
            }
        }
        
        public static string Bits {
            get {
                return ResourceManager.GetString("Bits", resourceCulture);
            }
        }
        
        public static string Blackman {
            get {
                return ResourceManager.GetString("Blackman", resourceCulture);
            }
        }
        
        public static string BlackmanHarris {
            get {
                return ResourceManager.GetString("BlackmanHarris", resourceCulture);
            }
        }
        
        public static string BreakpointEnabled {
            get {
                return ResourceManager.GetString("BreakpointEnabled", resourceCulture);
            }
        }
        
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        public static string BuiltIn {
            get {
                return ResourceManager.GetString("BuiltIn", resourceCulture);
            }
        }
        
        public static string Bytes {
            get {
                return ResourceManager.GetString("Bytes", resourceCulture);
            }
        }
        
        public static string BytesLabel {
            get {
                return ResourceManager.GetString("BytesLabel", resourceCulture);
            }
        }
        
        public static string C1 {
            get {
                return ResourceManager.GetString("C1", resourceCulture);
            }
        }
        
        public static string C2 {
            get {
                return ResourceManager.GetString("C2", resourceCulture);
            }
        }
        
        public static string CalibrationDate {
            get {
                return ResourceManager.GetString("CalibrationDate", resourceCulture);
            }
        }
        
        public static string CalibrationTemperature {
            get {
                return ResourceManager.GetString("CalibrationTemperature", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CannotMonitorCalibrationSessions {
            get {
                return ResourceManager.GetString("CannotMonitorCalibrationSessions", resourceCulture);
            }
        }
        
        public static string CannotRetrieveSessionInformationErrorMessage {
            get {
                return ResourceManager.GetString("CannotRetrieveSessionInformationErrorMessage", resourceCulture);
            }
        }
        
        public static string CannotSaveProtectedPreferences {
            get {
                return ResourceManager.GetString("CannotSaveProtectedPreferences", resourceCulture);
            }
        }
        
        public static string Channel {
            get {
                return ResourceManager.GetString("Channel", resourceCulture);
            }
        }
        
        public static string ChannelLimitReachedWarningMessage {
            get {
                return ResourceManager.GetString("ChannelLimitReachedWarningMessage", resourceCulture);
            }
        }
        
        public static string ChannelNotFoundFormat {
            get {
                return ResourceManager.GetString("ChannelNotFoundFormat", resourceCulture);
            }
        }
        
        public static string ChannelSelectorAllChannelsText {
            get {
                return ResourceManager.GetString("ChannelSelectorAllChannelsText", resourceCulture);
            }
        }
        
        public static string ChannelSelectorAllCommandLabel {
            get {
                return ResourceManager.GetString("ChannelSelectorAllCommandLabel", resourceCulture);
            }
        }
        
        public static string ChannelSelectorChannelsFilterInformation {
            get {
                return ResourceManager.GetString("ChannelSelectorChannelsFilterInformation", resourceCulture);
            }
        }
        
        public static string ChannelSelectorChannelsInformation {
            get {
                return ResourceManager.GetString("ChannelSelectorChannelsInformation", resourceCulture);
            }
        }
        
        public static string ChannelSelectorDevicesModulesInformation {
            get {
                return ResourceManager.GetString("ChannelSelectorDevicesModulesInformation", resourceCulture);
            }
        }
        
        public static string ChannelSelectorDialogTitle {
            get {
                return ResourceManager.GetString("ChannelSelectorDialogTitle", resourceCulture);
            }
        }
        
        public static string ChannelSelectorNoneCommandLabel {
            get {
                return ResourceManager.GetString("ChannelSelectorNoneCommandLabel", resourceCulture);
            }
        }
        
        public static string ChannelShort {
            get {
                return ResourceManager.GetString("ChannelShort", resourceCulture);
            }
        }
        
        public static string ChartLength {
            get {
                return ResourceManager.GetString("ChartLength", resourceCulture);
            }
        }
        
        public static string ChartLimitReachedWarningMessage {
            get {
                return ResourceManager.GetString("ChartLimitReachedWarningMessage", resourceCulture);
            }
        }
        
        public static string Chips {
            get {
                return ResourceManager.GetString("Chips", resourceCulture);
            }
        }
        
        public static string ChipsLabel {
            get {
                return ResourceManager.GetString("ChipsLabel", resourceCulture);
            }
        }
        
        public static string ChooseFile {
            get {
                return ResourceManager.GetString("ChooseFile", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        
        public static string ConfigureDebugSession {
            get {
                return ResourceManager.GetString("ConfigureDebugSession", resourceCulture);
            }
        }
        
        public static string ConfigureDebugSessionMenuItem {
            get {
                return ResourceManager.GetString("ConfigureDebugSessionMenuItem", resourceCulture);
            }
        }
        
        public static string Constant {
            get {
                return ResourceManager.GetString("Constant", resourceCulture);
            }
        }
        
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        public static string ContinuousSampleRateNotificationTitle {
            get {
                return ResourceManager.GetString("ContinuousSampleRateNotificationTitle", resourceCulture);
            }
        }
        
        public static string ControllerMode {
            get {
                return ResourceManager.GetString("ControllerMode", resourceCulture);
            }
        }
        
        public static string Coulombs {
            get {
                return ResourceManager.GetString("Coulombs", resourceCulture);
            }
        }
        
        public static string CoulombsLabel {
            get {
                return ResourceManager.GetString("CoulombsLabel", resourceCulture);
            }
        }
        
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        public static string Counter {
            get {
                return ResourceManager.GetString("Counter", resourceCulture);
            }
        }
        
        public static string CountShort {
            get {
                return ResourceManager.GetString("CountShort", resourceCulture);
            }
        }
        
        public static string CursorModeCurrent {
            get {
                return ResourceManager.GetString("CursorModeCurrent", resourceCulture);
            }
        }
        
        public static string CursorModeManual {
            get {
                return ResourceManager.GetString("CursorModeManual", resourceCulture);
            }
        }
        
        public static string CursorModeTime {
            get {
                return ResourceManager.GetString("CursorModeTime", resourceCulture);
            }
        }
        
        public static string CursorModeTrack {
            get {
                return ResourceManager.GetString("CursorModeTrack", resourceCulture);
            }
        }
        
        public static string CursorModeVoltage {
            get {
                return ResourceManager.GetString("CursorModeVoltage", resourceCulture);
            }
        }
        
        public static string CursorOne {
            get {
                return ResourceManager.GetString("CursorOne", resourceCulture);
            }
        }
        
        public static string CursorsOff {
            get {
                return ResourceManager.GetString("CursorsOff", resourceCulture);
            }
        }
        
        public static string CursorsOn {
            get {
                return ResourceManager.GetString("CursorsOn", resourceCulture);
            }
        }
        
        public static string CursorSourceAutomatic {
            get {
                return ResourceManager.GetString("CursorSourceAutomatic", resourceCulture);
            }
        }
        
        public static string CursorTwo {
            get {
                return ResourceManager.GetString("CursorTwo", resourceCulture);
            }
        }
        
        public static string Dash {
            get {
                return ResourceManager.GetString("Dash", resourceCulture);
            }
        }
        
        public static string Data {
            get {
                return ResourceManager.GetString("Data", resourceCulture);
            }
        }
        
        public static string DataCaptureGroupNameSeparator {
            get {
                return ResourceManager.GetString("DataCaptureGroupNameSeparator", resourceCulture);
            }
        }
        
        public static string DataCaptureIOError {
            get {
                return ResourceManager.GetString("DataCaptureIOError", resourceCulture);
            }
        }
        
        public static string Db {
            get {
                return ResourceManager.GetString("Db", resourceCulture);
            }
        }
        
        public static string Dbc {
            get {
                return ResourceManager.GetString("Dbc", resourceCulture);
            }
        }
        
        public static string DbcLabel {
            get {
                return ResourceManager.GetString("DbcLabel", resourceCulture);
            }
        }
        
        public static string DbFS {
            get {
                return ResourceManager.GetString("DbFS", resourceCulture);
            }
        }
        
        public static string DbFSLabel {
            get {
                return ResourceManager.GetString("DbFSLabel", resourceCulture);
            }
        }
        
        public static string DbLabel {
            get {
                return ResourceManager.GetString("DbLabel", resourceCulture);
            }
        }
        
        public static string Dbm {
            get {
                return ResourceManager.GetString("Dbm", resourceCulture);
            }
        }
        
        public static string DbmA {
            get {
                return ResourceManager.GetString("DbmA", resourceCulture);
            }
        }
        
        public static string DbmALabel {
            get {
                return ResourceManager.GetString("DbmALabel", resourceCulture);
            }
        }
        
        public static string DbmLabel {
            get {
                return ResourceManager.GetString("DbmLabel", resourceCulture);
            }
        }
        
        public static string DbmPerHz {
            get {
                return ResourceManager.GetString("DbmPerHz", resourceCulture);
            }
        }
        
        public static string DbmPerHzLabel {
            get {
                return ResourceManager.GetString("DbmPerHzLabel", resourceCulture);
            }
        }
        
        public static string DbmPerMHz {
            get {
                return ResourceManager.GetString("DbmPerMHz", resourceCulture);
            }
        }
        
        public static string DbmPerMHzLabel {
            get {
                return ResourceManager.GetString("DbmPerMHzLabel", resourceCulture);
            }
        }
        
        public static string DbmV {
            get {
                return ResourceManager.GetString("DbmV", resourceCulture);
            }
        }
        
        public static string DbmVLabel {
            get {
                return ResourceManager.GetString("DbmVLabel", resourceCulture);
            }
        }
        
        public static string DbuV {
            get {
                return ResourceManager.GetString("DbuV", resourceCulture);
            }
        }
        
        public static string DbuVLabel {
            get {
                return ResourceManager.GetString("DbuVLabel", resourceCulture);
            }
        }
        
        public static string DbV {
            get {
                return ResourceManager.GetString("DbV", resourceCulture);
            }
        }
        
        public static string DbVLabel {
            get {
                return ResourceManager.GetString("DbVLabel", resourceCulture);
            }
        }
        
        public static string DbW {
            get {
                return ResourceManager.GetString("DbW", resourceCulture);
            }
        }
        
        public static string DbWLabel {
            get {
                return ResourceManager.GetString("DbWLabel", resourceCulture);
            }
        }
        
        public static string DebugControl {
            get {
                return ResourceManager.GetString("DebugControl", resourceCulture);
            }
        }
        
        public static string DebugControlModeNotSupportedExceptionMessage {
            get {
                return ResourceManager.GetString("DebugControlModeNotSupportedExceptionMessage", resourceCulture);
            }
        }
        
        public static string DebugEnabled {
            get {
                return ResourceManager.GetString("DebugEnabled", resourceCulture);
            }
        }
        
        public static string DebuggingNotSupported {
            get {
                return ResourceManager.GetString("DebuggingNotSupported", resourceCulture);
            }
        }
        
        public static string DebugMonitor {
            get {
                return ResourceManager.GetString("DebugMonitor", resourceCulture);
            }
        }
        
        public static string DebugStatus {
            get {
                return ResourceManager.GetString("DebugStatus", resourceCulture);
            }
        }
        
        public static string DefaultColorsTitle {
            get {
                return ResourceManager.GetString("DefaultColorsTitle", resourceCulture);
            }
        }
        
        public static string Degrees {
            get {
                return ResourceManager.GetString("Degrees", resourceCulture);
            }
        }
        
        public static string DegreesCelsius {
            get {
                return ResourceManager.GetString("DegreesCelsius", resourceCulture);
            }
        }
        
        public static string DegreesCelsiusLabel {
            get {
                return ResourceManager.GetString("DegreesCelsiusLabel", resourceCulture);
            }
        }
        
        public static string DegreesFahrenheit {
            get {
                return ResourceManager.GetString("DegreesFahrenheit", resourceCulture);
            }
        }
        
        public static string DegreesFahrenheitLabel {
            get {
                return ResourceManager.GetString("DegreesFahrenheitLabel", resourceCulture);
            }
        }
        
        public static string DegreesLabel {
            get {
                return ResourceManager.GetString("DegreesLabel", resourceCulture);
            }
        }
        
        public static string DegreesPerSecond {
            get {
                return ResourceManager.GetString("DegreesPerSecond", resourceCulture);
            }
        }
        
        public static string DegreesPerSecondLabel {
            get {
                return ResourceManager.GetString("DegreesPerSecondLabel", resourceCulture);
            }
        }
        
        public static string DegreesRankine {
            get {
                return ResourceManager.GetString("DegreesRankine", resourceCulture);
            }
        }
        
        public static string DegreesRankineLabel {
            get {
                return ResourceManager.GetString("DegreesRankineLabel", resourceCulture);
            }
        }
        
        public static string DeleteContainer {
            get {
                return ResourceManager.GetString("DeleteContainer", resourceCulture);
            }
        }
        
        public static string DeltaX {
            get {
                return ResourceManager.GetString("DeltaX", resourceCulture);
            }
        }
        
        public static string DeltaXInverse {
            get {
                return ResourceManager.GetString("DeltaXInverse", resourceCulture);
            }
        }
        
        public static string DeltaY {
            get {
                return ResourceManager.GetString("DeltaY", resourceCulture);
            }
        }
        
        public static string DeploymentError {
            get {
                return ResourceManager.GetString("DeploymentError", resourceCulture);
            }
        }
        
        public static string DesiredSampleRate {
            get {
                return ResourceManager.GetString("DesiredSampleRate", resourceCulture);
            }
        }
        
        public static string DeviceAvailableButUnsupportedError {
            get {
                return ResourceManager.GetString("DeviceAvailableButUnsupportedError", resourceCulture);
            }
        }
        
        public static string DeviceDemoMode {
            get {
                return ResourceManager.GetString("DeviceDemoMode", resourceCulture);
            }
        }
        
        public static string DeviceMissing {
            get {
                return ResourceManager.GetString("DeviceMissing", resourceCulture);
            }
        }
        
        public static string DeviceModelName {
            get {
                return ResourceManager.GetString("DeviceModelName", resourceCulture);
            }
        }
        
        public static string DeviceName {
            get {
                return ResourceManager.GetString("DeviceName", resourceCulture);
            }
        }
        
        public static string DeviceNotFoundFormat {
            get {
                return ResourceManager.GetString("DeviceNotFoundFormat", resourceCulture);
            }
        }
        
        public static string DeviceRenamedDuringDebugModeFormat {
            get {
                return ResourceManager.GetString("DeviceRenamedDuringDebugModeFormat", resourceCulture);
            }
        }
        
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        public static string DisplaySettings {
            get {
                return ResourceManager.GetString("DisplaySettings", resourceCulture);
            }
        }
        
        public static string DisplaySettingsCoercedNotificationDescriptionFormat {
            get {
                return ResourceManager.GetString("DisplaySettingsCoercedNotificationDescriptionFormat", resourceCulture);
            }
        }
        
        public static string DisplaySettingsCoercedNotificationTitle {
            get {
                return ResourceManager.GetString("DisplaySettingsCoercedNotificationTitle", resourceCulture);
            }
        }
        
        public static string DisplaySettingsImpossibleNotificationDescription {
            get {
                return ResourceManager.GetString("DisplaySettingsImpossibleNotificationDescription", resourceCulture);
            }
        }
        
        public static string DisplaySettingsImpossibleNotificationTitle {
            get {
                return ResourceManager.GetString("DisplaySettingsImpossibleNotificationTitle", resourceCulture);
            }
        }
        
        public static string Division {
            get {
                return ResourceManager.GetString("Division", resourceCulture);
            }
        }
        
        public static string Divisions {
            get {
                return ResourceManager.GetString("Divisions", resourceCulture);
            }
        }
        
        public static string DivisionsLabel {
            get {
                return ResourceManager.GetString("DivisionsLabel", resourceCulture);
            }
        }
        
        public static string DoNotExport {
            get {
                return ResourceManager.GetString("DoNotExport", resourceCulture);
            }
        }
        
        public static string Dot {
            get {
                return ResourceManager.GetString("Dot", resourceCulture);
            }
        }
        
        public static string DotNetPluginProviderName {
            get {
                return ResourceManager.GetString("DotNetPluginProviderName", resourceCulture);
            }
        }
        
        public static string DoubleNullValueStringForCursorsAndMeasurements {
            get {
                return ResourceManager.GetString("DoubleNullValueStringForCursorsAndMeasurements", resourceCulture);
            }
        }
        
        public static string DownloadNiDotComDrivers {
            get {
                return ResourceManager.GetString("DownloadNiDotComDrivers", resourceCulture);
            }
        }
        
        public static string DriverErrorTitle {
            get {
                return ResourceManager.GetString("DriverErrorTitle", resourceCulture);
            }
        }
        
        public static string ElectronicRange {
            get {
                return ResourceManager.GetString("ElectronicRange", resourceCulture);
            }
        }
        
        public static string ElectronicRangeShort {
            get {
                return ResourceManager.GetString("ElectronicRangeShort", resourceCulture);
            }
        }
        
        public static string EmptyFileErrorDescription {
            get {
                return ResourceManager.GetString("EmptyFileErrorDescription", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string Encoder {
            get {
                return ResourceManager.GetString("Encoder", resourceCulture);
            }
        }
        
        public static string EstimatedMemoryUse {
            get {
                return ResourceManager.GetString("EstimatedMemoryUse", resourceCulture);
            }
        }
        
        public static string EventsConfiguration {
            get {
                return ResourceManager.GetString("EventsConfiguration", resourceCulture);
            }
        }
        
        public static string ExactBlackman {
            get {
                return ResourceManager.GetString("ExactBlackman", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string ExportConfigurationFileDialogTitle {
            get {
                return ResourceManager.GetString("ExportConfigurationFileDialogTitle", resourceCulture);
            }
        }
        
        public static string ExportFailed {
            get {
                return ResourceManager.GetString("ExportFailed", resourceCulture);
            }
        }
        
        public static string ExportTestStandConfigurationFile {
            get {
                return ResourceManager.GetString("ExportTestStandConfigurationFile", resourceCulture);
            }
        }
        
        public static string ExportToTestStandErrorDialogTitle {
            get {
                return ResourceManager.GetString("ExportToTestStandErrorDialogTitle", resourceCulture);
            }
        }
        
        public static string ExportToTestStandIOError {
            get {
                return ResourceManager.GetString("ExportToTestStandIOError", resourceCulture);
            }
        }
        
        public static string ExportToTestStandNotAllowedWithAllSites {
            get {
                return ResourceManager.GetString("ExportToTestStandNotAllowedWithAllSites", resourceCulture);
            }
        }
        
        public static string External {
            get {
                return ResourceManager.GetString("External", resourceCulture);
            }
        }
        
        public static string ExternalCalibration {
            get {
                return ResourceManager.GetString("ExternalCalibration", resourceCulture);
            }
        }
        
        public static string F {
            get {
                return ResourceManager.GetString("F", resourceCulture);
            }
        }
        
        public static string Failure {
            get {
                return ResourceManager.GetString("Failure", resourceCulture);
            }
        }
        
        public static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }
        
        public static string Farad {
            get {
                return ResourceManager.GetString("Farad", resourceCulture);
            }
        }
        
        public static string FaradLabel {
            get {
                return ResourceManager.GetString("FaradLabel", resourceCulture);
            }
        }
        
        public static string Femto {
            get {
                return ResourceManager.GetString("Femto", resourceCulture);
            }
        }
        
        public static string FFT {
            get {
                return ResourceManager.GetString("FFT", resourceCulture);
            }
        }
        
        public static string FFTChannel {
            get {
                return ResourceManager.GetString("FFTChannel", resourceCulture);
            }
        }
        
        public static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        public static string FlatTop {
            get {
                return ResourceManager.GetString("FlatTop", resourceCulture);
            }
        }
        
        public static string FourTermBHarris {
            get {
                return ResourceManager.GetString("FourTermBHarris", resourceCulture);
            }
        }
        
        public static string FramesLabel {
            get {
                return ResourceManager.GetString("FramesLabel", resourceCulture);
            }
        }
        
        public static string FunctionNotValid {
            get {
                return ResourceManager.GetString("FunctionNotValid", resourceCulture);
            }
        }
        
        public static string GenericErrorTitle {
            get {
                return ResourceManager.GetString("GenericErrorTitle", resourceCulture);
            }
        }
        
        public static string Giga {
            get {
                return ResourceManager.GetString("Giga", resourceCulture);
            }
        }
        
        public static string GPluginProviderName {
            get {
                return ResourceManager.GetString("GPluginProviderName", resourceCulture);
            }
        }
        
        public static string GraphDisplayOptions {
            get {
                return ResourceManager.GetString("GraphDisplayOptions", resourceCulture);
            }
        }
        
        public static string GraphHistoryLength {
            get {
                return ResourceManager.GetString("GraphHistoryLength", resourceCulture);
            }
        }
        
        public static string Gravity {
            get {
                return ResourceManager.GetString("Gravity", resourceCulture);
            }
        }
        
        public static string GravityLabel {
            get {
                return ResourceManager.GetString("GravityLabel", resourceCulture);
            }
        }
        
        public static string GrpcExceptionFromStatusCodeMessage {
            get {
                return ResourceManager.GetString("GrpcExceptionFromStatusCodeMessage", resourceCulture);
            }
        }
        
        public static string Hamming {
            get {
                return ResourceManager.GetString("Hamming", resourceCulture);
            }
        }
        
        public static string Hanning {
            get {
                return ResourceManager.GetString("Hanning", resourceCulture);
            }
        }
        
        public static string HardwareCalibration {
            get {
                return ResourceManager.GetString("HardwareCalibration", resourceCulture);
            }
        }
        
        public static string HardwareOutputEventTerminalSuffix {
            get {
                return ResourceManager.GetString("HardwareOutputEventTerminalSuffix", resourceCulture);
            }
        }
        
        public static string HeaderForXAxisConfiguration {
            get {
                return ResourceManager.GetString("HeaderForXAxisConfiguration", resourceCulture);
            }
        }
        
        public static string HeaderForYAxisConfiguration {
            get {
                return ResourceManager.GetString("HeaderForYAxisConfiguration", resourceCulture);
            }
        }
        
        public static string Headers {
            get {
                return ResourceManager.GetString("Headers", resourceCulture);
            }
        }
        
        public static string HeaderStatusDisconnected {
            get {
                return ResourceManager.GetString("HeaderStatusDisconnected", resourceCulture);
            }
        }
        
        public static string HeaderStatusExternalSession {
            get {
                return ResourceManager.GetString("HeaderStatusExternalSession", resourceCulture);
            }
        }
        
        public static string HeaderStatusMissingHardware {
            get {
                return ResourceManager.GetString("HeaderStatusMissingHardware", resourceCulture);
            }
        }
        
        public static string HeaderStatusWaitingForSessions {
            get {
                return ResourceManager.GetString("HeaderStatusWaitingForSessions", resourceCulture);
            }
        }
        
        public static string HeaderSubTitleForTestStandEditFormat {
            get {
                return ResourceManager.GetString("HeaderSubTitleForTestStandEditFormat", resourceCulture);
            }
        }
        
        public static string HeaderSubTitlePrefixForTestStandEdit {
            get {
                return ResourceManager.GetString("HeaderSubTitlePrefixForTestStandEdit", resourceCulture);
            }
        }
        
        public static string Henry {
            get {
                return ResourceManager.GetString("Henry", resourceCulture);
            }
        }
        
        public static string HenryLabel {
            get {
                return ResourceManager.GetString("HenryLabel", resourceCulture);
            }
        }
        
        public static string HertzPerMicroSecond {
            get {
                return ResourceManager.GetString("HertzPerMicroSecond", resourceCulture);
            }
        }
        
        public static string HertzPerMicroSecondLabel {
            get {
                return ResourceManager.GetString("HertzPerMicroSecondLabel", resourceCulture);
            }
        }
        
        public static string HiddenPinCountsTextFormat {
            get {
                return ResourceManager.GetString("HiddenPinCountsTextFormat", resourceCulture);
            }
        }
        
        public static string Hide {
            get {
                return ResourceManager.GetString("Hide", resourceCulture);
            }
        }
        
        public static string HorizontalAndAcquisition {
            get {
                return ResourceManager.GetString("HorizontalAndAcquisition", resourceCulture);
            }
        }
        
        public static string HorizontalOrientation {
            get {
                return ResourceManager.GetString("HorizontalOrientation", resourceCulture);
            }
        }
        
        public static string Hz {
            get {
                return ResourceManager.GetString("Hz", resourceCulture);
            }
        }
        
        public static string HzLabel {
            get {
                return ResourceManager.GetString("HzLabel", resourceCulture);
            }
        }
        
        public static string HzPerDiv {
            get {
                return ResourceManager.GetString("HzPerDiv", resourceCulture);
            }
        }
        
        public static string HzPerDivLabel {
            get {
                return ResourceManager.GetString("HzPerDivLabel", resourceCulture);
            }
        }
        
        public static string Inches {
            get {
                return ResourceManager.GetString("Inches", resourceCulture);
            }
        }
        
        public static string InchesLabel {
            get {
                return ResourceManager.GetString("InchesLabel", resourceCulture);
            }
        }
        
        public static string InchesPerSecond {
            get {
                return ResourceManager.GetString("InchesPerSecond", resourceCulture);
            }
        }
        
        public static string InchesPerSecondLabel {
            get {
                return ResourceManager.GetString("InchesPerSecondLabel", resourceCulture);
            }
        }
        
        public static string InchesPerSecondSquared {
            get {
                return ResourceManager.GetString("InchesPerSecondSquared", resourceCulture);
            }
        }
        
        public static string InchesPerSecondSquaredLabel {
            get {
                return ResourceManager.GetString("InchesPerSecondSquaredLabel", resourceCulture);
            }
        }
        
        public static string Input {
            get {
                return ResourceManager.GetString("Input", resourceCulture);
            }
        }
        
        public static string InputStringBadFormat {
            get {
                return ResourceManager.GetString("InputStringBadFormat", resourceCulture);
            }
        }
        
        public static string InstrumentPanelSystemModelFeatureSetName {
            get {
                return ResourceManager.GetString("InstrumentPanelSystemModelFeatureSetName", resourceCulture);
            }
        }
        
        public static string InstrumentPickerShowAllDiscoveredPanels {
            get {
                return ResourceManager.GetString("InstrumentPickerShowAllDiscoveredPanels", resourceCulture);
            }
        }
        
        public static string InvalidDataFormatErrorDescription {
            get {
                return ResourceManager.GetString("InvalidDataFormatErrorDescription", resourceCulture);
            }
        }
        
        public static string InvalidPinMapMessage {
            get {
                return ResourceManager.GetString("InvalidPinMapMessage", resourceCulture);
            }
        }
        
        public static string ItemSeparator {
            get {
                return ResourceManager.GetString("ItemSeparator", resourceCulture);
            }
        }
        
        public static string Kelvin {
            get {
                return ResourceManager.GetString("Kelvin", resourceCulture);
            }
        }
        
        public static string KelvinLabel {
            get {
                return ResourceManager.GetString("KelvinLabel", resourceCulture);
            }
        }
        
        public static string Kilo {
            get {
                return ResourceManager.GetString("Kilo", resourceCulture);
            }
        }
        
        public static string KilogramForce {
            get {
                return ResourceManager.GetString("KilogramForce", resourceCulture);
            }
        }
        
        public static string KilogramForceLabel {
            get {
                return ResourceManager.GetString("KilogramForceLabel", resourceCulture);
            }
        }
        
        public static string LaunchInNewTab {
            get {
                return ResourceManager.GetString("LaunchInNewTab", resourceCulture);
            }
        }
        
        public static string LaunchPackageManager {
            get {
                return ResourceManager.GetString("LaunchPackageManager", resourceCulture);
            }
        }
        
        public static string Linear {
            get {
                return ResourceManager.GetString("Linear", resourceCulture);
            }
        }
        
        public static string LoadDataErrorDescription {
            get {
                return ResourceManager.GetString("LoadDataErrorDescription", resourceCulture);
            }
        }
        
        public static string LoadFileErrorDescription {
            get {
                return ResourceManager.GetString("LoadFileErrorDescription", resourceCulture);
            }
        }
        
        public static string Logarithmic {
            get {
                return ResourceManager.GetString("Logarithmic", resourceCulture);
            }
        }
        
        public static string LowSidelobe {
            get {
                return ResourceManager.GetString("LowSidelobe", resourceCulture);
            }
        }
        
        public static string Marker {
            get {
                return ResourceManager.GetString("Marker", resourceCulture);
            }
        }
        
        public static string MarkerFrequency {
            get {
                return ResourceManager.GetString("MarkerFrequency", resourceCulture);
            }
        }
        
        public static string MarkerIdentifier {
            get {
                return ResourceManager.GetString("MarkerIdentifier", resourceCulture);
            }
        }
        
        public static string MarkerLevel {
            get {
                return ResourceManager.GetString("MarkerLevel", resourceCulture);
            }
        }
        
        public static string MarkerMode {
            get {
                return ResourceManager.GetString("MarkerMode", resourceCulture);
            }
        }
        
        public static string MarkerModeDelta {
            get {
                return ResourceManager.GetString("MarkerModeDelta", resourceCulture);
            }
        }
        
        public static string MarkerModeNormal {
            get {
                return ResourceManager.GetString("MarkerModeNormal", resourceCulture);
            }
        }
        
        public static string MarkerModeOff {
            get {
                return ResourceManager.GetString("MarkerModeOff", resourceCulture);
            }
        }
        
        public static string Markers {
            get {
                return ResourceManager.GetString("Markers", resourceCulture);
            }
        }
        
        public static string MarkersOff {
            get {
                return ResourceManager.GetString("MarkersOff", resourceCulture);
            }
        }
        
        public static string MarkersOn {
            get {
                return ResourceManager.GetString("MarkersOn", resourceCulture);
            }
        }
        
        public static string MarkerSource {
            get {
                return ResourceManager.GetString("MarkerSource", resourceCulture);
            }
        }
        
        public static string Math {
            get {
                return ResourceManager.GetString("Math", resourceCulture);
            }
        }
        
        public static string Maximum {
            get {
                return ResourceManager.GetString("Maximum", resourceCulture);
            }
        }
        
        public static string MaximumShort {
            get {
                return ResourceManager.GetString("MaximumShort", resourceCulture);
            }
        }
        
        public static string Mean {
            get {
                return ResourceManager.GetString("Mean", resourceCulture);
            }
        }
        
        public static string MeanShort {
            get {
                return ResourceManager.GetString("MeanShort", resourceCulture);
            }
        }
        
        public static string Measurement {
            get {
                return ResourceManager.GetString("Measurement", resourceCulture);
            }
        }
        
        public static string MeasurementDefaultCollection {
            get {
                return ResourceManager.GetString("MeasurementDefaultCollection", resourceCulture);
            }
        }
        
        public static string MeasurementPluginProviderName {
            get {
                return ResourceManager.GetString("MeasurementPluginProviderName", resourceCulture);
            }
        }
        
        public static string MeasurementShort {
            get {
                return ResourceManager.GetString("MeasurementShort", resourceCulture);
            }
        }
        
        public static string Mega {
            get {
                return ResourceManager.GetString("Mega", resourceCulture);
            }
        }
        
        public static string MergeScriptDataLabel {
            get {
                return ResourceManager.GetString("MergeScriptDataLabel", resourceCulture);
            }
        }
        
        public static string MergeScriptTaskLabel {
            get {
                return ResourceManager.GetString("MergeScriptTaskLabel", resourceCulture);
            }
        }
        
        public static string MetaData {
            get {
                return ResourceManager.GetString("MetaData", resourceCulture);
            }
        }
        
        public static string Meters {
            get {
                return ResourceManager.GetString("Meters", resourceCulture);
            }
        }
        
        public static string MetersLabel {
            get {
                return ResourceManager.GetString("MetersLabel", resourceCulture);
            }
        }
        
        public static string MetersPerSecond {
            get {
                return ResourceManager.GetString("MetersPerSecond", resourceCulture);
            }
        }
        
        public static string MetersPerSecondLabel {
            get {
                return ResourceManager.GetString("MetersPerSecondLabel", resourceCulture);
            }
        }
        
        public static string MetersPerSecondSquared {
            get {
                return ResourceManager.GetString("MetersPerSecondSquared", resourceCulture);
            }
        }
        
        public static string MetersPerSecondSquaredLabel {
            get {
                return ResourceManager.GetString("MetersPerSecondSquaredLabel", resourceCulture);
            }
        }
        
        public static string Micro {
            get {
                return ResourceManager.GetString("Micro", resourceCulture);
            }
        }
        
        public static string Microns {
            get {
                return ResourceManager.GetString("Microns", resourceCulture);
            }
        }
        
        public static string MicronsLabel {
            get {
                return ResourceManager.GetString("MicronsLabel", resourceCulture);
            }
        }
        
        public static string MicroStrain {
            get {
                return ResourceManager.GetString("MicroStrain", resourceCulture);
            }
        }
        
        public static string Milli {
            get {
                return ResourceManager.GetString("Milli", resourceCulture);
            }
        }
        
        public static string MilliLabel {
            get {
                return ResourceManager.GetString("MilliLabel", resourceCulture);
            }
        }
        
        public static string MilliMetersLabel {
            get {
                return ResourceManager.GetString("MilliMetersLabel", resourceCulture);
            }
        }
        
        public static string MilliMetersPerSecondLabel {
            get {
                return ResourceManager.GetString("MilliMetersPerSecondLabel", resourceCulture);
            }
        }
        
        public static string MillivoltPerMicron {
            get {
                return ResourceManager.GetString("MillivoltPerMicron", resourceCulture);
            }
        }
        
        public static string MillivoltPerMil {
            get {
                return ResourceManager.GetString("MillivoltPerMil", resourceCulture);
            }
        }
        
        public static string MillivoltPerMillimeter {
            get {
                return ResourceManager.GetString("MillivoltPerMillimeter", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerGravity {
            get {
                return ResourceManager.GetString("MilliVoltsPerGravity", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerInchesPerSecond {
            get {
                return ResourceManager.GetString("MilliVoltsPerInchesPerSecond", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerMilliMetersPerSecond {
            get {
                return ResourceManager.GetString("MilliVoltsPerMilliMetersPerSecond", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerNewton {
            get {
                return ResourceManager.GetString("MilliVoltsPerNewton", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerPascal {
            get {
                return ResourceManager.GetString("MilliVoltsPerPascal", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerPoundForce {
            get {
                return ResourceManager.GetString("MilliVoltsPerPoundForce", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerVolt {
            get {
                return ResourceManager.GetString("MilliVoltsPerVolt", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerVoltLabel {
            get {
                return ResourceManager.GetString("MilliVoltsPerVoltLabel", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerVoltPerDegree {
            get {
                return ResourceManager.GetString("MilliVoltsPerVoltPerDegree", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerVoltPerMil {
            get {
                return ResourceManager.GetString("MilliVoltsPerVoltPerMil", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerVoltPerMillimeter {
            get {
                return ResourceManager.GetString("MilliVoltsPerVoltPerMillimeter", resourceCulture);
            }
        }
        
        public static string MilliVoltsPerVoltPerRadian {
            get {
                return ResourceManager.GetString("MilliVoltsPerVoltPerRadian", resourceCulture);
            }
        }
        
        public static string Mils {
            get {
                return ResourceManager.GetString("Mils", resourceCulture);
            }
        }
        
        public static string MilsLabel {
            get {
                return ResourceManager.GetString("MilsLabel", resourceCulture);
            }
        }
        
        public static string Minimum {
            get {
                return ResourceManager.GetString("Minimum", resourceCulture);
            }
        }
        
        public static string MinimumShort {
            get {
                return ResourceManager.GetString("MinimumShort", resourceCulture);
            }
        }
        
        public static string MonitorMode {
            get {
                return ResourceManager.GetString("MonitorMode", resourceCulture);
            }
        }
        
        public static string MonitorModeNotSupportedExceptionMessage {
            get {
                return ResourceManager.GetString("MonitorModeNotSupportedExceptionMessage", resourceCulture);
            }
        }
        
        public static string MoreInfo {
            get {
                return ResourceManager.GetString("MoreInfo", resourceCulture);
            }
        }
        
        public static string MultipleItemsSelectedFormat {
            get {
                return ResourceManager.GetString("MultipleItemsSelectedFormat", resourceCulture);
            }
        }
        
        public static string Multiplication {
            get {
                return ResourceManager.GetString("Multiplication", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string Nano {
            get {
                return ResourceManager.GetString("Nano", resourceCulture);
            }
        }
        
        public static string NewDriverVersionErrorMessage {
            get {
                return ResourceManager.GetString("NewDriverVersionErrorMessage", resourceCulture);
            }
        }
        
        public static string NewtonMeter {
            get {
                return ResourceManager.GetString("NewtonMeter", resourceCulture);
            }
        }
        
        public static string NewtonMeterLabel {
            get {
                return ResourceManager.GetString("NewtonMeterLabel", resourceCulture);
            }
        }
        
        public static string Newtons {
            get {
                return ResourceManager.GetString("Newtons", resourceCulture);
            }
        }
        
        public static string NewtonsLabel {
            get {
                return ResourceManager.GetString("NewtonsLabel", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string NextRecommendedCalibration {
            get {
                return ResourceManager.GetString("NextRecommendedCalibration", resourceCulture);
            }
        }
        
        public static string Ng {
            get {
                return ResourceManager.GetString("Ng", resourceCulture);
            }
        }
        
        public static string NgLabel {
            get {
                return ResourceManager.GetString("NgLabel", resourceCulture);
            }
        }
        
        public static string NoActiveChannels {
            get {
                return ResourceManager.GetString("NoActiveChannels", resourceCulture);
            }
        }
        
        public static string NoMatchingConnectionsInPinMap {
            get {
                return ResourceManager.GetString("NoMatchingConnectionsInPinMap", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NonExistentFileErrorDescription {
            get {
                return ResourceManager.GetString("NonExistentFileErrorDescription", resourceCulture);
            }
        }
        
        public static string NoPlot {
            get {
                return ResourceManager.GetString("NoPlot", resourceCulture);
            }
        }
        
        public static string NoRuleForTransition {
            get {
                return ResourceManager.GetString("NoRuleForTransition", resourceCulture);
            }
        }
        
        public static string NoRuleFromErrored {
            get {
                return ResourceManager.GetString("NoRuleFromErrored", resourceCulture);
            }
        }
        
        public static string NoRuleToUnknown {
            get {
                return ResourceManager.GetString("NoRuleToUnknown", resourceCulture);
            }
        }
        
        public static string NoSupportedDevices {
            get {
                return ResourceManager.GetString("NoSupportedDevices", resourceCulture);
            }
        }
        
        public static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        
        public static string NotDebugging {
            get {
                return ResourceManager.GetString("NotDebugging", resourceCulture);
            }
        }
        
        public static string NotPresent {
            get {
                return ResourceManager.GetString("NotPresent", resourceCulture);
            }
        }
        
        public static string NoWorkForState {
            get {
                return ResourceManager.GetString("NoWorkForState", resourceCulture);
            }
        }
        
        public static string NullNotSupported {
            get {
                return ResourceManager.GetString("NullNotSupported", resourceCulture);
            }
        }
        
        public static string NullValueStringForCursorsAndMeasurements {
            get {
                return ResourceManager.GetString("NullValueStringForCursorsAndMeasurements", resourceCulture);
            }
        }
        
        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        public static string Ohms {
            get {
                return ResourceManager.GetString("Ohms", resourceCulture);
            }
        }
        
        public static string OhmsFull {
            get {
                return ResourceManager.GetString("OhmsFull", resourceCulture);
            }
        }
        
        public static string OhmsLabel {
            get {
                return ResourceManager.GetString("OhmsLabel", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string On {
            get {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }
        
        public static string Orientation {
            get {
                return ResourceManager.GetString("Orientation", resourceCulture);
            }
        }
        
        public static string OunceInch {
            get {
                return ResourceManager.GetString("OunceInch", resourceCulture);
            }
        }
        
        public static string OunceInchLabel {
            get {
                return ResourceManager.GetString("OunceInchLabel", resourceCulture);
            }
        }
        
        public static string Output {
            get {
                return ResourceManager.GetString("Output", resourceCulture);
            }
        }
        
        public static string Pascals {
            get {
                return ResourceManager.GetString("Pascals", resourceCulture);
            }
        }
        
        public static string PascalsLabel {
            get {
                return ResourceManager.GetString("PascalsLabel", resourceCulture);
            }
        }
        
        public static string PeakExcursion {
            get {
                return ResourceManager.GetString("PeakExcursion", resourceCulture);
            }
        }
        
        public static string PeakExcursionEnabled {
            get {
                return ResourceManager.GetString("PeakExcursionEnabled", resourceCulture);
            }
        }
        
        public static string Peakhold {
            get {
                return ResourceManager.GetString("Peakhold", resourceCulture);
            }
        }
        
        public static string PeakSearchFailed {
            get {
                return ResourceManager.GetString("PeakSearchFailed", resourceCulture);
            }
        }
        
        public static string PeakThreshold {
            get {
                return ResourceManager.GetString("PeakThreshold", resourceCulture);
            }
        }
        
        public static string PeakThresholdEnabled {
            get {
                return ResourceManager.GetString("PeakThresholdEnabled", resourceCulture);
            }
        }
        
        public static string PercentCP {
            get {
                return ResourceManager.GetString("PercentCP", resourceCulture);
            }
        }
        
        public static string PercentCPLabel {
            get {
                return ResourceManager.GetString("PercentCPLabel", resourceCulture);
            }
        }
        
        public static string PercentLabel {
            get {
                return ResourceManager.GetString("PercentLabel", resourceCulture);
            }
        }
        
        public static string PercentSign {
            get {
                return ResourceManager.GetString("PercentSign", resourceCulture);
            }
        }
        
        public static string Persistence {
            get {
                return ResourceManager.GetString("Persistence", resourceCulture);
            }
        }
        
        public static string Persistence10Seconds {
            get {
                return ResourceManager.GetString("Persistence10Seconds", resourceCulture);
            }
        }
        
        public static string Persistence1Second {
            get {
                return ResourceManager.GetString("Persistence1Second", resourceCulture);
            }
        }
        
        public static string Persistence250Milliseconds {
            get {
                return ResourceManager.GetString("Persistence250Milliseconds", resourceCulture);
            }
        }
        
        public static string Persistence2Seconds {
            get {
                return ResourceManager.GetString("Persistence2Seconds", resourceCulture);
            }
        }
        
        public static string Persistence500Milliseconds {
            get {
                return ResourceManager.GetString("Persistence500Milliseconds", resourceCulture);
            }
        }
        
        public static string Persistence5Seconds {
            get {
                return ResourceManager.GetString("Persistence5Seconds", resourceCulture);
            }
        }
        
        public static string PersistenceClear {
            get {
                return ResourceManager.GetString("PersistenceClear", resourceCulture);
            }
        }
        
        public static string PersistenceDisabled {
            get {
                return ResourceManager.GetString("PersistenceDisabled", resourceCulture);
            }
        }
        
        public static string PersistenceInfinite {
            get {
                return ResourceManager.GetString("PersistenceInfinite", resourceCulture);
            }
        }
        
        public static string PersistenceMode {
            get {
                return ResourceManager.GetString("PersistenceMode", resourceCulture);
            }
        }
        
        public static string PhysicalChannel {
            get {
                return ResourceManager.GetString("PhysicalChannel", resourceCulture);
            }
        }
        
        public static string Pico {
            get {
                return ResourceManager.GetString("Pico", resourceCulture);
            }
        }
        
        public static string PicoCoulombs {
            get {
                return ResourceManager.GetString("PicoCoulombs", resourceCulture);
            }
        }
        
        public static string PicoCoulombsLabel {
            get {
                return ResourceManager.GetString("PicoCoulombsLabel", resourceCulture);
            }
        }
        
        public static string Pinout {
            get {
                return ResourceManager.GetString("Pinout", resourceCulture);
            }
        }
        
        public static string Pinouts {
            get {
                return ResourceManager.GetString("Pinouts", resourceCulture);
            }
        }
        
        public static string Pins {
            get {
                return ResourceManager.GetString("Pins", resourceCulture);
            }
        }
        
        public static string PinSelectionDialogTitleFormatString {
            get {
                return ResourceManager.GetString("PinSelectionDialogTitleFormatString", resourceCulture);
            }
        }
        
        public static string Pixels {
            get {
                return ResourceManager.GetString("Pixels", resourceCulture);
            }
        }
        
        public static string PlaceCursor {
            get {
                return ResourceManager.GetString("PlaceCursor", resourceCulture);
            }
        }
        
        public static string PlaceCursorOne {
            get {
                return ResourceManager.GetString("PlaceCursorOne", resourceCulture);
            }
        }
        
        public static string PlaceCursorTwo {
            get {
                return ResourceManager.GetString("PlaceCursorTwo", resourceCulture);
            }
        }
        
        public static string PLC {
            get {
                return ResourceManager.GetString("PLC", resourceCulture);
            }
        }
        
        public static string Plot {
            get {
                return ResourceManager.GetString("Plot", resourceCulture);
            }
        }
        
        public static string PlotThickness {
            get {
                return ResourceManager.GetString("PlotThickness", resourceCulture);
            }
        }
        
        public static string PlotVisibility {
            get {
                return ResourceManager.GetString("PlotVisibility", resourceCulture);
            }
        }
        
        public static string PlotVisibilityNotificationDescriptionOnAdd {
            get {
                return ResourceManager.GetString("PlotVisibilityNotificationDescriptionOnAdd", resourceCulture);
            }
        }
        
        public static string PlotVisibilityNotificationDescriptionOnLoad {
            get {
                return ResourceManager.GetString("PlotVisibilityNotificationDescriptionOnLoad", resourceCulture);
            }
        }
        
        public static string PlotVisibilityNotificationTitle {
            get {
                return ResourceManager.GetString("PlotVisibilityNotificationTitle", resourceCulture);
            }
        }
        
        public static string PlotVisible {
            get {
                return ResourceManager.GetString("PlotVisible", resourceCulture);
            }
        }
        
        public static string PoundFoot {
            get {
                return ResourceManager.GetString("PoundFoot", resourceCulture);
            }
        }
        
        public static string PoundFootLabel {
            get {
                return ResourceManager.GetString("PoundFootLabel", resourceCulture);
            }
        }
        
        public static string PoundInch {
            get {
                return ResourceManager.GetString("PoundInch", resourceCulture);
            }
        }
        
        public static string PoundInchLabel {
            get {
                return ResourceManager.GetString("PoundInchLabel", resourceCulture);
            }
        }
        
        public static string PoundsForce {
            get {
                return ResourceManager.GetString("PoundsForce", resourceCulture);
            }
        }
        
        public static string PoundsForceLabel {
            get {
                return ResourceManager.GetString("PoundsForceLabel", resourceCulture);
            }
        }
        
        public static string PoundsPerSquareInch {
            get {
                return ResourceManager.GetString("PoundsPerSquareInch", resourceCulture);
            }
        }
        
        public static string PoundsPerSquareInchLabel {
            get {
                return ResourceManager.GetString("PoundsPerSquareInchLabel", resourceCulture);
            }
        }
        
        public static string PowerLineCyclesLabel {
            get {
                return ResourceManager.GetString("PowerLineCyclesLabel", resourceCulture);
            }
        }
        
        public static string PowerTwo {
            get {
                return ResourceManager.GetString("PowerTwo", resourceCulture);
            }
        }
        
        public static string Ppm {
            get {
                return ResourceManager.GetString("Ppm", resourceCulture);
            }
        }
        
        public static string ProcessDialogOnlineManualText {
            get {
                return ResourceManager.GetString("ProcessDialogOnlineManualText", resourceCulture);
            }
        }
        
        public static string ProductName {
            get {
                return ResourceManager.GetString("ProductName", resourceCulture);
            }
        }
        
        public static string Radians {
            get {
                return ResourceManager.GetString("Radians", resourceCulture);
            }
        }
        
        public static string RadiansLabel {
            get {
                return ResourceManager.GetString("RadiansLabel", resourceCulture);
            }
        }
        
        public static string RadiansPerSecond {
            get {
                return ResourceManager.GetString("RadiansPerSecond", resourceCulture);
            }
        }
        
        public static string RadiansPerSecondLabel {
            get {
                return ResourceManager.GetString("RadiansPerSecondLabel", resourceCulture);
            }
        }
        
        public static string Range {
            get {
                return ResourceManager.GetString("Range", resourceCulture);
            }
        }
        
        public static string RBW {
            get {
                return ResourceManager.GetString("RBW", resourceCulture);
            }
        }
        
        public static string Rectangular {
            get {
                return ResourceManager.GetString("Rectangular", resourceCulture);
            }
        }
        
        public static string Relative {
            get {
                return ResourceManager.GetString("Relative", resourceCulture);
            }
        }
        
        public static string RelativeWaveformData {
            get {
                return ResourceManager.GetString("RelativeWaveformData", resourceCulture);
            }
        }
        
        public static string RelinkDevice {
            get {
                return ResourceManager.GetString("RelinkDevice", resourceCulture);
            }
        }
        
        public static string RelinkUnavailable {
            get {
                return ResourceManager.GetString("RelinkUnavailable", resourceCulture);
            }
        }
        
        public static string RemotePanelNameWithSuffix {
            get {
                return ResourceManager.GetString("RemotePanelNameWithSuffix", resourceCulture);
            }
        }
        
        public static string RemoveAllMarkers {
            get {
                return ResourceManager.GetString("RemoveAllMarkers", resourceCulture);
            }
        }
        
        public static string RemoveDevice {
            get {
                return ResourceManager.GetString("RemoveDevice", resourceCulture);
            }
        }
        
        public static string RemoveMarker {
            get {
                return ResourceManager.GetString("RemoveMarker", resourceCulture);
            }
        }
        
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        public static string RMS {
            get {
                return ResourceManager.GetString("RMS", resourceCulture);
            }
        }
        
        public static string RPM {
            get {
                return ResourceManager.GetString("RPM", resourceCulture);
            }
        }
        
        public static string RPMLabel {
            get {
                return ResourceManager.GetString("RPMLabel", resourceCulture);
            }
        }
        
        public static string Run {
            get {
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }
        
        public static string RunStop {
            get {
                return ResourceManager.GetString("RunStop", resourceCulture);
            }
        }
        
        public static string S {
            get {
                return ResourceManager.GetString("S", resourceCulture);
            }
        }
        
        public static string SampleClockTiming {
            get {
                return ResourceManager.GetString("SampleClockTiming", resourceCulture);
            }
        }
        
        public static string SampleCount {
            get {
                return ResourceManager.GetString("SampleCount", resourceCulture);
            }
        }
        
        public static string SampleInterval {
            get {
                return ResourceManager.GetString("SampleInterval", resourceCulture);
            }
        }
        
        public static string SampleRateTooHighForContinuous {
            get {
                return ResourceManager.GetString("SampleRateTooHighForContinuous", resourceCulture);
            }
        }
        
        public static string Samples {
            get {
                return ResourceManager.GetString("Samples", resourceCulture);
            }
        }
        
        public static string SamplesLabel {
            get {
                return ResourceManager.GetString("SamplesLabel", resourceCulture);
            }
        }
        
        public static string SamplesPerChannel {
            get {
                return ResourceManager.GetString("SamplesPerChannel", resourceCulture);
            }
        }
        
        public static string SamplesPerSecond {
            get {
                return ResourceManager.GetString("SamplesPerSecond", resourceCulture);
            }
        }
        
        public static string SamplesPerSecondLabel {
            get {
                return ResourceManager.GetString("SamplesPerSecondLabel", resourceCulture);
            }
        }
        
        public static string SamplesToRead {
            get {
                return ResourceManager.GetString("SamplesToRead", resourceCulture);
            }
        }
        
        public static string SampleTimingType {
            get {
                return ResourceManager.GetString("SampleTimingType", resourceCulture);
            }
        }
        
        public static string SecondsLabel {
            get {
                return ResourceManager.GetString("SecondsLabel", resourceCulture);
            }
        }
        
        public static string SelfCalibrate {
            get {
                return ResourceManager.GetString("SelfCalibrate", resourceCulture);
            }
        }
        
        public static string SelfCalibrateInMax {
            get {
                return ResourceManager.GetString("SelfCalibrateInMax", resourceCulture);
            }
        }
        
        public static string SelfCalibratePerforming {
            get {
                return ResourceManager.GetString("SelfCalibratePerforming", resourceCulture);
            }
        }
        
        public static string SelfCalibration {
            get {
                return ResourceManager.GetString("SelfCalibration", resourceCulture);
            }
        }
        
        public static string SelfCalibrationFailure {
            get {
                return ResourceManager.GetString("SelfCalibrationFailure", resourceCulture);
            }
        }
        
        public static string SelfCalibrationInitialWarning {
            get {
                return ResourceManager.GetString("SelfCalibrationInitialWarning", resourceCulture);
            }
        }
        
        public static string SelfCalibrationInProgress {
            get {
                return ResourceManager.GetString("SelfCalibrationInProgress", resourceCulture);
            }
        }
        
        public static string SelfCalibrationSuccess {
            get {
                return ResourceManager.GetString("SelfCalibrationSuccess", resourceCulture);
            }
        }
        
        public static string SelfCalibrationWarning {
            get {
                return ResourceManager.GetString("SelfCalibrationWarning", resourceCulture);
            }
        }
        
        public static string SelfCalibrationWindowTitle {
            get {
                return ResourceManager.GetString("SelfCalibrationWindowTitle", resourceCulture);
            }
        }
        
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        public static string ServerPrefixFormat {
            get {
                return ResourceManager.GetString("ServerPrefixFormat", resourceCulture);
            }
        }
        
        public static string SevenTermBHarris {
            get {
                return ResourceManager.GetString("SevenTermBHarris", resourceCulture);
            }
        }
        
        public static string SFPAALError_LogSweepsMustBeNonZero {
            get {
                return ResourceManager.GetString("SFPAALError_LogSweepsMustBeNonZero", resourceCulture);
            }
        }
        
        public static string SFPConfiguration {
            get {
                return ResourceManager.GetString("SFPConfiguration", resourceCulture);
            }
        }
        
        public static string SFPConfigurations {
            get {
                return ResourceManager.GetString("SFPConfigurations", resourceCulture);
            }
        }
        
        public static string Show {
            get {
                return ResourceManager.GetString("Show", resourceCulture);
            }
        }
        
        public static string SiemensLabel {
            get {
                return ResourceManager.GetString("SiemensLabel", resourceCulture);
            }
        }
        
        public static string SiemensSymbol {
            get {
                return ResourceManager.GetString("SiemensSymbol", resourceCulture);
            }
        }
        
        public static string Simulated {
            get {
                return ResourceManager.GetString("Simulated", resourceCulture);
            }
        }
        
        public static string SiteFormatStringForHeadingRow {
            get {
                return ResourceManager.GetString("SiteFormatStringForHeadingRow", resourceCulture);
            }
        }
        
        public static string SiteFormatStringForPinSelectionDialog {
            get {
                return ResourceManager.GetString("SiteFormatStringForPinSelectionDialog", resourceCulture);
            }
        }
        
        public static string SitePinFormatString {
            get {
                return ResourceManager.GetString("SitePinFormatString", resourceCulture);
            }
        }
        
        public static string Sites {
            get {
                return ResourceManager.GetString("Sites", resourceCulture);
            }
        }
        
        public static string SlotNumber {
            get {
                return ResourceManager.GetString("SlotNumber", resourceCulture);
            }
        }
        
        public static string SlotNumberFormat {
            get {
                return ResourceManager.GetString("SlotNumberFormat", resourceCulture);
            }
        }
        
        public static string Slots {
            get {
                return ResourceManager.GetString("Slots", resourceCulture);
            }
        }
        
        public static string SoftwareTiming {
            get {
                return ResourceManager.GetString("SoftwareTiming", resourceCulture);
            }
        }
        
        public static string Specifications {
            get {
                return ResourceManager.GetString("Specifications", resourceCulture);
            }
        }
        
        public static string Square {
            get {
                return ResourceManager.GetString("Square", resourceCulture);
            }
        }
        
        public static string StandardDeviation {
            get {
                return ResourceManager.GetString("StandardDeviation", resourceCulture);
            }
        }
        
        public static string StandardDeviationShort {
            get {
                return ResourceManager.GetString("StandardDeviationShort", resourceCulture);
            }
        }
        
        public static string StartFrequency {
            get {
                return ResourceManager.GetString("StartFrequency", resourceCulture);
            }
        }
        
        public static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }
        
        public static string StatisticalRange {
            get {
                return ResourceManager.GetString("StatisticalRange", resourceCulture);
            }
        }
        
        public static string StatisticalRangeShort {
            get {
                return ResourceManager.GetString("StatisticalRangeShort", resourceCulture);
            }
        }
        
        public static string Statistics {
            get {
                return ResourceManager.GetString("Statistics", resourceCulture);
            }
        }
        
        public static string Step {
            get {
                return ResourceManager.GetString("Step", resourceCulture);
            }
        }
        
        public static string StepCount {
            get {
                return ResourceManager.GetString("StepCount", resourceCulture);
            }
        }
        
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        public static string Stopped {
            get {
                return ResourceManager.GetString("Stopped", resourceCulture);
            }
        }
        
        public static string Strain {
            get {
                return ResourceManager.GetString("Strain", resourceCulture);
            }
        }
        
        public static string StrainLabel {
            get {
                return ResourceManager.GetString("StrainLabel", resourceCulture);
            }
        }
        
        public static string Subframes {
            get {
                return ResourceManager.GetString("Subframes", resourceCulture);
            }
        }
        
        public static string SubframesLabel {
            get {
                return ResourceManager.GetString("SubframesLabel", resourceCulture);
            }
        }
        
        public static string Subtraction {
            get {
                return ResourceManager.GetString("Subtraction", resourceCulture);
            }
        }
        
        public static string SubtractionOverTwo {
            get {
                return ResourceManager.GetString("SubtractionOverTwo", resourceCulture);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        public static string SwitchedChannelsLabel {
            get {
                return ResourceManager.GetString("SwitchedChannelsLabel", resourceCulture);
            }
        }
        
        public static string Symbol {
            get {
                return ResourceManager.GetString("Symbol", resourceCulture);
            }
        }
        
        public static string SymbolLabel {
            get {
                return ResourceManager.GetString("SymbolLabel", resourceCulture);
            }
        }
        
        public static string Symbols {
            get {
                return ResourceManager.GetString("Symbols", resourceCulture);
            }
        }
        
        public static string SymbolsLabel {
            get {
                return ResourceManager.GetString("SymbolsLabel", resourceCulture);
            }
        }
        
        public static string SystemObligations {
            get {
                return ResourceManager.GetString("SystemObligations", resourceCulture);
            }
        }
        
        public static string SystemPinFormatString {
            get {
                return ResourceManager.GetString("SystemPinFormatString", resourceCulture);
            }
        }
        
        public static string SystemPinSite {
            get {
                return ResourceManager.GetString("SystemPinSite", resourceCulture);
            }
        }
        
        public static string SystemPinsSiteFilterValue {
            get {
                return ResourceManager.GetString("SystemPinsSiteFilterValue", resourceCulture);
            }
        }
        
        public static string TabularData {
            get {
                return ResourceManager.GetString("TabularData", resourceCulture);
            }
        }
        
        public static string Tera {
            get {
                return ResourceManager.GetString("Tera", resourceCulture);
            }
        }
        
        public static string Terminal {
            get {
                return ResourceManager.GetString("Terminal", resourceCulture);
            }
        }
        
        public static string TestStandActiveVersionErrorFormat {
            get {
                return ResourceManager.GetString("TestStandActiveVersionErrorFormat", resourceCulture);
            }
        }
        
        public static string TestStandConfigurationName {
            get {
                return ResourceManager.GetString("TestStandConfigurationName", resourceCulture);
            }
        }
        
        public static string TestStandExportDirectory {
            get {
                return ResourceManager.GetString("TestStandExportDirectory", resourceCulture);
            }
        }
        
        public static string TestStandExportErrorForDebugControlMode {
            get {
                return ResourceManager.GetString("TestStandExportErrorForDebugControlMode", resourceCulture);
            }
        }
        
        public static string TestStandExportErrorForMonitorMode {
            get {
                return ResourceManager.GetString("TestStandExportErrorForMonitorMode", resourceCulture);
            }
        }
        
        public static string TestStandExportErrorForUnsupportedInstrument {
            get {
                return ResourceManager.GetString("TestStandExportErrorForUnsupportedInstrument", resourceCulture);
            }
        }
        
        public static string TestStandExportExclusionsFormat {
            get {
                return ResourceManager.GetString("TestStandExportExclusionsFormat", resourceCulture);
            }
        }
        
        public static string TestStandExportNoSessions {
            get {
                return ResourceManager.GetString("TestStandExportNoSessions", resourceCulture);
            }
        }
        
        public static string TestStandLaunchTestStandAfterExport {
            get {
                return ResourceManager.GetString("TestStandLaunchTestStandAfterExport", resourceCulture);
            }
        }
        
        public static string Ticks {
            get {
                return ResourceManager.GetString("Ticks", resourceCulture);
            }
        }
        
        public static string TicksLabel {
            get {
                return ResourceManager.GetString("TicksLabel", resourceCulture);
            }
        }
        
        public static string TierTwoChannelConfiguration {
            get {
                return ResourceManager.GetString("TierTwoChannelConfiguration", resourceCulture);
            }
        }
        
        public static string TierTwoPinConfiguration {
            get {
                return ResourceManager.GetString("TierTwoPinConfiguration", resourceCulture);
            }
        }
        
        public static string TimeLabel {
            get {
                return ResourceManager.GetString("TimeLabel", resourceCulture);
            }
        }
        
        public static string Timestamp {
            get {
                return ResourceManager.GetString("Timestamp", resourceCulture);
            }
        }
        
        public static string Timing {
            get {
                return ResourceManager.GetString("Timing", resourceCulture);
            }
        }
        
        public static string TimingMode {
            get {
                return ResourceManager.GetString("TimingMode", resourceCulture);
            }
        }
        
        public static string TimingModeContinuous {
            get {
                return ResourceManager.GetString("TimingModeContinuous", resourceCulture);
            }
        }
        
        public static string TimingModeFinite {
            get {
                return ResourceManager.GetString("TimingModeFinite", resourceCulture);
            }
        }
        
        public static string Triggered {
            get {
                return ResourceManager.GetString("Triggered", resourceCulture);
            }
        }
        
        public static string TriggerEdgeFalling {
            get {
                return ResourceManager.GetString("TriggerEdgeFalling", resourceCulture);
            }
        }
        
        public static string TriggerEdgeRising {
            get {
                return ResourceManager.GetString("TriggerEdgeRising", resourceCulture);
            }
        }
        
        public static string True {
            get {
                return ResourceManager.GetString("True", resourceCulture);
            }
        }
        
        public static string UnableToLaunchPackageManager {
            get {
                return ResourceManager.GetString("UnableToLaunchPackageManager", resourceCulture);
            }
        }
        
        public static string Unassigned {
            get {
                return ResourceManager.GetString("Unassigned", resourceCulture);
            }
        }
        
        public static string UnexpectedError {
            get {
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }
        
        public static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        
        public static string UnitMismatch {
            get {
                return ResourceManager.GetString("UnitMismatch", resourceCulture);
            }
        }
        
        public static string Units {
            get {
                return ResourceManager.GetString("Units", resourceCulture);
            }
        }
        
        public static string UnknownErrorMessage {
            get {
                return ResourceManager.GetString("UnknownErrorMessage", resourceCulture);
            }
        }
        
        public static string UnknownTimingTypeError {
            get {
                return ResourceManager.GetString("UnknownTimingTypeError", resourceCulture);
            }
        }
        
        public static string UnmappedChannels {
            get {
                return ResourceManager.GetString("UnmappedChannels", resourceCulture);
            }
        }
        
        public static string UserManual {
            get {
                return ResourceManager.GetString("UserManual", resourceCulture);
            }
        }
        
        public static string V {
            get {
                return ResourceManager.GetString("V", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        public static string ValueNotSupported {
            get {
                return ResourceManager.GetString("ValueNotSupported", resourceCulture);
            }
        }
        
        public static string ValueOutsideRange {
            get {
                return ResourceManager.GetString("ValueOutsideRange", resourceCulture);
            }
        }
        
        public static string ValueShort {
            get {
                return ResourceManager.GetString("ValueShort", resourceCulture);
            }
        }
        
        public static string VerticalOrientation {
            get {
                return ResourceManager.GetString("VerticalOrientation", resourceCulture);
            }
        }
        
        public static string VoltagePeakToPeak {
            get {
                return ResourceManager.GetString("VoltagePeakToPeak", resourceCulture);
            }
        }
        
        public static string VoltsDb {
            get {
                return ResourceManager.GetString("VoltsDb", resourceCulture);
            }
        }
        
        public static string VoltsDbLabel {
            get {
                return ResourceManager.GetString("VoltsDbLabel", resourceCulture);
            }
        }
        
        public static string VoltsLabel {
            get {
                return ResourceManager.GetString("VoltsLabel", resourceCulture);
            }
        }
        
        public static string VoltsOverVolts {
            get {
                return ResourceManager.GetString("VoltsOverVolts", resourceCulture);
            }
        }
        
        public static string VoltsOverVoltsLabel {
            get {
                return ResourceManager.GetString("VoltsOverVoltsLabel", resourceCulture);
            }
        }
        
        public static string VoltsPeakToPeakLabel {
            get {
                return ResourceManager.GetString("VoltsPeakToPeakLabel", resourceCulture);
            }
        }
        
        public static string VoltsPerRootHertz {
            get {
                return ResourceManager.GetString("VoltsPerRootHertz", resourceCulture);
            }
        }
        
        public static string VoltsPerRootHertzLabel {
            get {
                return ResourceManager.GetString("VoltsPerRootHertzLabel", resourceCulture);
            }
        }
        
        public static string VoltsSquared {
            get {
                return ResourceManager.GetString("VoltsSquared", resourceCulture);
            }
        }
        
        public static string VoltsSquaredLabel {
            get {
                return ResourceManager.GetString("VoltsSquaredLabel", resourceCulture);
            }
        }
        
        public static string Vrms {
            get {
                return ResourceManager.GetString("Vrms", resourceCulture);
            }
        }
        
        public static string VrmsLabel {
            get {
                return ResourceManager.GetString("VrmsLabel", resourceCulture);
            }
        }
        
        public static string W {
            get {
                return ResourceManager.GetString("W", resourceCulture);
            }
        }
        
        public static string WaitingForGenerationToComplete {
            get {
                return ResourceManager.GetString("WaitingForGenerationToComplete", resourceCulture);
            }
        }
        
        public static string WaitingForTrigger {
            get {
                return ResourceManager.GetString("WaitingForTrigger", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WarningFormat {
            get {
                return ResourceManager.GetString("WarningFormat", resourceCulture);
            }
        }
        
        public static string WarningMessageInPlotVisibility {
            get {
                return ResourceManager.GetString("WarningMessageInPlotVisibility", resourceCulture);
            }
        }
        
        public static string WattsLabel {
            get {
                return ResourceManager.GetString("WattsLabel", resourceCulture);
            }
        }
        
        public static string X {
            get {
                return ResourceManager.GetString("X", resourceCulture);
            }
        }
        
        public static string XYData {
            get {
                return ResourceManager.GetString("XYData", resourceCulture);
            }
        }
        
        public static string YAxis {
            get {
                return ResourceManager.GetString("YAxis", resourceCulture);
            }
        }
        
        public static string Zepto {
            get {
                return ResourceManager.GetString("Zepto", resourceCulture);
            }
        }
    }
}
