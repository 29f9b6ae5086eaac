/*
 * Declares only compile-time constants: file extensions and the application name, plugin
 * identifier strings, key names for file, session, scope, function-generator and custom-panel
 * entries, the fixed text values some of those entries take, driver names and integer instrument
 * identifiers. The class holds no state and has no methods, so no call order applies. Each const
 * is copied into every use site when that code compiles, so a changed value takes effect only
 * where the using code is rebuilt. Changing a key's text also changes which keys stored content
 * must contain to match.
 */
using System.ComponentModel.Composition;
using System.IO;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Being internal and static, the class cannot be instantiated, and its members are visible
    /// only inside this assembly.
    /// </summary>
    internal static class TestStandFileDefinition
    {
        public const string InstrumentStudioApplicationName = "InstrumentStudio";
        /// <summary>
        /// Both extensions keep the leading dot, which is the form Path.GetExtension returns. For
        /// example, Path.GetExtension("run.instudioTask") gives ".instudioTask", which equals this
        /// constant under an ordinal comparison, while "run.INSTUDIOTASK" would match only a
        /// case-insensitive one.
        /// </summary>
        public const string ConfigurationFileExtension = ".instudioTask";
        public const string PinAwareConfigurationFileExtension = ".measconfig";

        /// <summary>
        /// Identifier strings are stored with their braces, so a plain string comparison matches
        /// only text in the same braced form and letter case; parsing both sides as Guid values
        /// would ignore those differences.
        /// </summary>
        public const string ConfigurationPluginIdentifier = "{B6E2A126-04EB-4D58-998D-5C56B28D02F3}";
        public const string PinAwareConfigurationPluginIdentifier = "{0F5FF741-996D-4375-B943-7E751C9F058C}";

        // File definition serialization constants
        public const string ApplicationNameKey = "ApplicationName";
        public const string ApplicationVersionKey = "ApplicationVersion";
        public const string VersionInformationKey = "VersionInformation";
        public const string VersionKey = "Version";
        public const string OldestCompatibleVersionKey = "OldestCompatibleVersion";
        public const string TimestampKey = "Timestamp";
        public const string PluginIdentifierKey = "PluginIdentifier";
        public const string FileNameKey = "FileName";
        public const string FileExtensionKey = "FileExtension";
        public const string FileContentKey = "File";
        public const string PotentialSessionsCountKey = "PotentialSessionsCount";
        public const string PotentialSessionsKey = "PotentialSessions";
        
        // Session serialization constants
        public const string InstrumentIdentifierKey = "InstrumentIdentifier";
        public const string InstrumentTypeKey = "InstrumentType";
        public const string DriverNameKey = "DriverName";
        public const string DriverVersionKey = "DriverVersion";
        public const string ResourceNameKey = "ResourceName";
        public const string RuntimeRegistryLocationKey = "RuntimeRegistryLocation";
        public const string LocationKey = "Location";
        public const string ModelNameKey = "ModelName";
        public const string SessionChannelsKey = "SessionChannels";
        public const string EnabledChannelsKey = "EnabledChannels";
        public const string DriverOptionStringKey = "DriverOptionString";
        /// <summary>
        /// Composite format string with one placeholder: string.Format with this format and the
        /// argument "abc" yields "Simulate=1, DriverSetup=abc". Only the format text is parsed, so
        /// braces inside the argument need no escaping.
        /// </summary>
        public const string SimulatedSessionDriverOptionStringFormat = "Simulate=1, DriverSetup={0}";
        public const string DriverConfigurationKey = "DriverConfiguration";
        public const string AttributeListKey = "AttributeList";
        public const string AttributeFullNameKey = "FullName";
        public const string AttributeFormattedCurrentValueKey = "FormattedCurrentValue";
        public const string AttributeIsChannelBasedKey = "IsChannelBased";
        public const string AttributeChannelKey = "Channel";

        /// <summary>
        /// These are the string "0" rather than the integer 0, so object.Equals between either
        /// constant and a boxed int 0 returns false.
        /// </summary>
        public const string UnknownChassisNumber = "0";
        public const string UnknownChassisSlot = "0";

        public const string InstrumentStudioRoundTripProjectName = "EditConfigurationFromTestStand";

        public const string DriverNameDmm = "NI-DMM";
        public const string DriverNameScope = "NI-SCOPE";
        public const string DriverNameDcPower = "NI-DCPower";
        public const string DriverNameFgen = "NI-FGEN";
        public const string DriverNameRFSigGen = "NI-RFSG";
        public const string DriverNameRmx410x = "NI-RMXPowerSupply";
        public const string DriverNameRmx400x = "NI-RMXElectronicLoad";

        /// <summary>
        /// Each identifier is a distinct int. A new identifier must avoid 1, 2, 3, 4, 6, 99999 and
        /// 314, because two panels sharing one value could not be told apart by it. The values do
        /// not follow declaration order, so none can be derived from its position in the list.
        /// </summary>
        public const int InstrumentIdentifierScope = 1;
        public const int InstrumentIdentifierDcPower = 2;
        public const int InstrumentIdentifierDmm = 3;
        public const int InstrumentIdentifierFgen = 4;
        public const int InstrumentIdentifierRmx410x = 99999;
        public const int InstrumentIdentifierRmx400x = 6;

        public const int InstrumentIdentifierCustomPanel = 314;

        /// <summary>
        /// Joining "Dev1/0" and "Dev1/1" with this separator gives "Dev1/0, Dev1/1"; splitting on
        /// ", " reverses that only when no item itself contains ", ".
        /// </summary>
        public const string ExportItemSeparator = ", ";
        public const string ChannelStringKey = "ChannelString";
        public const string SessionDescriptionKey = "SessionDescription";

        public const string IsCxpSessionKey = "IsCxpSession";
        public const string DriverSessionPluginIdentifierKey = "DriverSessionPluginIdentifier";
        public const string SessionIdentifierKey = "SessionIdentifier";
        public const string AttributesKey = "Attributes";
        public const string DriverAttributeIdKey = "Id";
        public const string DriverAttributeNameKey = "Name";
        public const string DriverAttributeValueKey = "Value";
        public const string ValueContainsPinNameKey = "ValueContainsPinName";
        public const string PinNamesKey = "PinNames";
        public const string PinsKey = "Pins";
        public const string SessionsKey = "Sessions";
        public const string DriverConfigurationsKey = "DriverConfigurations";
        public const string DriverConfigurationJsonKey = "DriverConfigurationsJson";
        
        public const string DriverFormatVersionKey = "DriverFormatVersion";
        public const string DriverOldestCompatibleFormatVersionKey = "DriverOldestCompatibleFormatVersion";

        public const string ScopeMeasurementSettingsKey = "MeasurementSettings";
        public const string ScopeMeasurementsKey = "Measurements";
        public const string ScopeFFTChannelsKey = "FFTChannels";
        public const string ScopeMathChannelsKey = "MathChannels";

        /// <summary>
        /// Several keys here share text: "Name" is also the value of MathChannel_NameKey,
        /// Scope_Measurement_NameKey and DriverAttributeNameKey, and "Source" is also
        /// Scope_Measurement_SourceKey. Equal const strings cannot be told apart at run time, so
        /// these keys differ only by the container that holds them.
        /// </summary>
        public const string FFTChannel_NameKey = "Name";
        public const string FFTChannel_SourceKey = "Source";
        public const string FFTChannel_WindowKey = "Window";
        public const string FFTChannel_AveragingKey = "Averaging";
        public const string FFTChannel_NumberOfAveragesKey = "NumberOfAverages";
        /// <summary>
        /// Same text as MathChannel_VoltsPerDivision, so an FFT channel entry and a math channel
        /// entry use an identical key for this setting.
        /// </summary>
        public const string FFTChannel_VoltsPerDivisionKey = "VoltsPerDivision";

        public const string MathChannel_NameKey = "Name";
        public const string MathChannel_SourceA = "SourceA";
        public const string MathChannel_SourceB = "SourceB";
        public const string MathChannel_OperationKey = "Operation";
        public const string MathChannel_VerticalPositionKey = "VerticalPosition";
        public const string MathChannel_VoltsPerDivision = "VoltsPerDivision";

        public const string Scope_Measurement_NameKey = "Name";
        public const string Scope_Measurement_SourceKey = "Source";
        public const string Scope_Measurement_OtherSourceKey = "OtherSource";

        public const string Scope_Measurement_SourceNamesKey = "Names";
        public const string Scope_Measurement_SourceTypeKey = "Type";
        public const string Scope_MeasurementSettings_CustomGatingPosition1Key = "CustomGatingPosition1";
        public const string Scope_MeasurementSettings_CustomGatingPosition2Key = "CustomGatingPosition2";
        public const string Scope_MeasurementSettings_GatingKey = "Gating";
        public const string Scope_MeasurementSettings_HighLowMethodKey = "HighLowMethod";
        public const string Scope_MeasurementSettings_HighReferenceLevelPercentageKey= "HighReferenceLevelPercentage";
        public const string Scope_MeasurementSettings_MidReferenceLevelPercentageKey = "MidReferenceLevelPercentage";
        public const string Scope_MeasurementSettings_LowReferenceLevelPercentageKey = "LowReferenceLevelPercentage";
        public const string Scope_MeasurementSettings_HighReferenceLevelVoltsKey= "HighReferenceLevelVolts";
        public const string Scope_MeasurementSettings_MidReferenceLevelVoltsKey = "MidReferenceLevelVolts";
        public const string Scope_MeasurementSettings_LowReferenceLevelVoltsKey = "LowReferenceLevelVolts";
        public const string Scope_MeasurementSettings_ReferenceLevelUnitKey = "ReferenceLevelUnit";
        public const string Scope_MeasurementSettings_AcquisitionModeKey = "AcquisitionMode";
        public const string Scope_MeasurementSettings_FFTUnitsKey = "FFTUnits";

        /// <summary>
        /// "Pin", "FFTChannel" and "MathChannel" are distinct texts, so a string switch over them
        /// can pick each source kind without ambiguity. They are not the same as
        /// ScopeFFTChannelsKey ("FFTChannels") or ScopeMathChannelsKey ("MathChannels"), which
        /// differ by the trailing s.
        /// </summary>
        public const string Scope_MeasurementSource_PinType = "Pin";
        public const string Scope_MeasurementSource_FFTChannelType = "FFTChannel";
        public const string Scope_MeasurementSource_MathChannelType = "MathChannel";

        public const string FFTWindow_Rectangular = "Rectangular";
        public const string FFTWindow_Hanning = "Hanning";
        public const string FFTWindow_Hamming = "Hamming";
        public const string FFTWindow_BlackmanHarris = "BlackmanHarris";
        public const string FFTWindow_ExactBlackman = "ExactBlackman";
        public const string FFTWindow_Blackman = "Blackman";
        public const string FFTWindow_FlatTop = "FlatTop";
        public const string FFTWindow_FourTermBHarris = "FourTermBHarris";
        public const string FFTWindow_SevenTermBHarris = "SevenTermBHarris";
        public const string FFTWindow_LowSidelobe = "LowSidelobe";

        public const string FFTAveraging_ModeDisabled = "Disabled";
        public const string FFTAveraging_ModeMax = "Max";
        public const string FFTAveraging_ModeRMS = "RMS";

        public const string MathOperation_Addition = "Addition";
        public const string MathOperation_Subtraction = "Subtraction";
        public const string MathOperation_Multiplication = "Multiplication";
        public const string MathOperation_Division = "Division";
        public const string MathOperation_AdditionOverTwo = "AdditionOverTwo";
        public const string MathOperation_SubtractionOverTwo = "SubtractionOverTwo";

        public const string MeasurementSettings_GatingScreen = "Screen";
        public const string MeasurementSettings_GatingRecord = "Record";
        public const string MeasurementSettings_GatingCustom = "Custom";

        public const string MeasurementSettings_HighLowMethodAutoSelect = "AutoSelect";
        public const string MeasurementSettings_HighLowMethodHistogram = "Histogram";
        public const string MeasurementSettings_HighLowMethodPeak = "Peak";

        public const string MeasurementSettings_ReferenceLevelUnitPercentage = "Percentage";
        public const string MeasurementSettings_ReferenceLevelUnitVolts = "Volts";

        public const string MeasurementSettings_AcquisitionMode_Sample = "Sample";
        public const string MeasurementSettings_AcquisitionMode_PeakDetect = "PeakDetect";
        public const string MeasurementSettings_AcquisitionMode_Average = "Average";

        public const string MeasurementSettings_FFTUnits_VoltsRMS = "VoltsRMS";
        public const string MeasurementSettings_FFTUnits_DbV = "DbV";
        public const string MeasurementSettings_FFTUnits_DbmV = "DbmV";
        public const string MeasurementSettings_FFTUnits_Dbm = "Dbm";
        /// <summary>
        /// The stored text is "DbFS", which is not the member name; code that needs this value must
        /// use the constant rather than derive the text from the name, for example with nameof.
        /// </summary>
        public const string MeasurementSettings_FFTUnits_VoltsDbFS = "DbFS";
        public const string MeasurementSettings_FFTUnits_VoltsPerRootHertz = "VoltsPerRootHertz";
        public const string MeasurementSettings_FFTUnits_DbmPerHertz = "DbmPerHertz";

        public const string Fgen_ArbitraryWaveformsKey = "ArbitraryWaveforms";
        public const string Fgen_ArbitraryWaveform_HandleKey = "Handle";
        /// <summary>
        /// "FileName" here equals FileNameKey at the file level, so a lookup by this key alone
        /// returns whichever entry holds it in the container being read.
        /// </summary>
        public const string Fgen_ArbitraryWaveform_FileNameKey = "FileName";
        public const string Fgen_ArbitraryWaveform_ByteOrderKey = "ByteOrder";
        public const string Fgen_ArbitraryWaveform_FileTypeKey = "FileType";

        public const string IsCustomPanelKey = "IsCustomPanel";
        public const string CustomPluginDescriptionKey = "Description";
        public const string CustomPluginLongDescriptionKey = "LongDescription";
        public const string CustomPluginPanelNameKey = "PanelName";
        public const string CustomPluginPanelRuntimeConfigurationKey = "PanelRuntimeConfiguration";
    }
}
