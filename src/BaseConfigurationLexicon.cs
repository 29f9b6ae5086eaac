using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The base lexicon is an abstract lexicon that exchanges configuration
    /// information from the configuration file to the instrument session execution
    /// model.  It can create a generic configuration for any instrument.  If the
    /// instrument uses fancier technology then this lexicon should be subclassed
    /// and customized per the needs of the instrument.
    /// <para />
    /// This class is abstract because should implement all abstract members.
    /// <list type="unordered">
    ///   <item>
    ///     <term>InstrumentCategory</term>
    ///     <description>
    ///     Should always override this function with the appropriate category of
    ///     the instrument if a custom lexicon is implemented.
    ///     <para /></description>
    ///   </item>
    /// </list>
    /// </summary>
    /// <seealso cref="IConfigurationLexicon"/>
    [SuppressMessage(
        "csharpsquid",
        "S1699",
        Justification = " Class is actually abstract as it implements the abstract members required to create a base lexicon.")]
    public abstract class BaseConfigurationLexicon : BaseLexicon, IConfigurationLexicon
    {
        /// <summary>
        /// Format version written as the canonical version and used for the final compatible entry;
        /// raising it changes what every saved configuration is checked against.
        /// </summary>
        private const int CanonicalConfigurationLexiconVersion = 1;

        // Strings that are used in the configuration JSON file
        private const string InstrumentKey = "Instrument";
        /// <summary>
        /// These key strings are the literal property names in saved configuration files, so
        /// changing any value makes earlier files unreadable for that setting.
        /// </summary>
        private const string CategoryKey = "Category";
        private const string InstrumentConfigurationKey = "Instrument Configuration";
        private const string DriverConfigurationKey = "Driver Configuration";
        private const string ApplicationFeatureConfigurationsKey = "Application Feature Configurations";
        private const string FeatureKey = "Feature";
        private const string ChannelsKey = "Channels";
        /// <summary>
        /// "Name" is also the key matched on import to pair a saved channel entry with a live
        /// channel, so it must stay unique within one channel entry.
        /// </summary>
        private const string ChannelNameKey = "Name";
        private const string ChannelAliasKey = "Alias";
        /// <summary>
        /// ChannelIndexKey and GraphConfigurationIndexKey share the text "Index"; a channel entry
        /// and an axis entry use it in different arrays, so they do not collide.
        /// </summary>
        private const string ChannelIndexKey = "Index";
        private const string ChannelEnabledKey = "Enabled";
        private const string ChannelSourceKey = "Source";
        private const string ChannelPlotColorKey = "PlotColor";
        private const string ChannelPlotThicknessKey = "PlotThickness";
        private const string ChannelPlotVisibleKey = "PlotVisible";
        private const string DriverTaskConfigurationKey = "TaskAsString";
        private const string DriverTaskConfigurationFormatKey = "TaskStringFormat";
        private const string DisplaySettingsKey = "DisplaySettings";
        private const string GraphHistoryLengthKey = "GraphHistoryLength";
        private const string CurrentValueKey = "CurrentValue";

        //Metric Numeric Control configuration keys
        private const string FormatterIdentifierKey = "FormatterIdentifier";
        /// <summary>
        /// The numeric control keys are lower camel case, unlike most other keys, and must stay
        /// exactly as written to match existing files.
        /// </summary>
        private const string FormatModeKey = "formatMode";
        private const string DigitsKey = "digits";
        private const string ShowTrailingZerosKey = "showTrailingZeros";
        /// <summary>
        /// The spelling "nummer" is part of the stored key; correcting it would stop older files
        /// from loading this value.
        /// </summary>
        private const string NummerOfDigitsBeforeDecimalKey = "nummerOfDigitsBeforeDecimal";
        private const string MetricValueFormatKey = "metricValueFormat";
        private const string UnitNumeratorKey = "unitNumerator";
        private const string UnitDenominatorKey = "unitDenominator";
        private const string UnitPinKey = "unitPin";

        //Timing configuration keys
        private const string TimingKey = "Timing";
        private const string AutoManagedTimingKey = "Auto Managed Timing";
        private const string SampleTimingTypeKey = "Samples Timing Type";
        private const string DesiredSampleRateKey = "Desired Sample Rate";
        private const string SampleCountKey = "Sample Count";
        private const string SampleRateKey = "Sample Rate";
        private const string SampleTimingModeKey = "Sample Timing Mode";
        /// <summary>
        /// Timestamp format also uses lower camel case and is matched case-sensitively by JSON
        /// property lookup.
        /// </summary>
        private const string TimestampFormatKey = "timestampFormat";
        private const string AxisUnitsKey = "Units";
        private const string AxisOrientationKey = "Orientation";
        private const string AxisFormatKey = "Format";
        private const string AxisLabelKey = "Label";
        private const string AxisAutoScaleKey = "AutoScale";
        private const string AxisScaleKindKey = "ScaleKind";
        private const string AxisMinimumKey = "Minimum";
        private const string AxisMaximumKey = "Maximum";
        /// <summary>
        /// Same text as the channel index key; it is read back as a string and compared to the axis
        /// ConfigurationIndex rendered with ToString.
        /// </summary>
        private const string GraphConfigurationIndexKey = "Index";
        private const string ChartLengthInSecondsKey = "Chart Length";
        private const string AxisOffsetKey = "Axis Offset";
        private const string AxisIdentifierKey = "Axis Identifier";

        private const string PersistenceModeKey = "PersistenceMode";

        // General Graph Controls
        private const string ActiveFunctionKey = "Active Function";
        private const string OperationKey = "Operation";
        private const string MathIndexKey = "Math Index";

        // FFT Graph Controls
        private const string FFTIndexKey = "FFT Index";
        private const string FFTZIndexKey = "FFT ZIndex";
        private const string WindowKey = "Window";
        private const string FFTRangeKey = "FFT Range";
        private const string FFTUnitsKey = "FFT Units";
        private const string FFTReferenceLevelKey = "FFT Reference Level";
        private const string StartKey = "Start";
        private const string StopKey = "Stop";
        private const string ScalingKey = "Scaling";
        private const string RBWKey = "RBW";
        private const string FFTAveragingModeKey = "FFT Averaging Mode";
        private const string FFTNumberOfAveragesKey = "FFT Number Of Averages";

        // Cursor Graph Controls
        private const string CursorTimeKey = "Cursor Time";
        private const string CursorYValueKey = "Cursor Y Value";
        private const string CursorSourceKey = "Cursor Source";
        private const string CursorCollectionKey = "Cursor Collection";
        private const string CursorsEnabledKey = "Cursors Enabled";
        private const string CursorModeKey = "Cursor Mode";
        private const string CursorOneKey = "Cursor 1";
        private const string CursorTwoKey = "Cursor 2";

        // Marker Graph Controls
        private const string ActiveMarkerIndexKey = "Active Marker Index";
        /// <summary>
        /// Composite format string; a caller formats it with a marker number, so "Marker {0}" with
        /// 2 gives "Marker 2".
        /// </summary>
        private const string MarkerNumberKey = "Marker {0}";
        private const string MarkerTypeKey = "Marker Type";
        private const string MarkerSourceKey = "Marker Source";
        private const string MarkerFrequencyKey = "Marker Frequency";
        private const string MarkerZIndexKey = "Marker ZIndex";
        private const string MarkerCollectionKey = "Marker Collection";
        private const string MarkersEnabledKey = "Markers Enabled";
        private const string PeakThresholdEnabledKey = "Peak Threshold Enabled";
        private const string PeakThresholdKey = "Peak Threshold";
        private const string PeakExcursionEnabledKey = "Peak Excursion Enabled";
        private const string PeakExcursionKey = "Peak Excursion";

        //Display Container Control Keys
        private const string DisplayContainerIsContentCollapsedKey = "Is Content Collapsed";
        private const string DisplayContainerPreferredProportionKey = "Preferred Proportion";

        //Events Configuration Keys
        private const string EventsConfigurationKey = "Events Configuration";

        //Drawer 2.0 Configuration Keys
        private const string CachedAliasKey = "Cached Alias";
        private const string IsPinSelectedKey = "IsPinSelected";

        /// <summary>
        /// Key under which the gRPC device server setting is stored.
        /// </summary>
        private const string GrpcDeviceServerKey = "Grpc Device Server";

        /// <summary>
        /// Cached on first read so the compatibility list is built once per lexicon instance.
        /// </summary>
        private IEnumerable<CompatibleLexiconVersion> _compatibleVersions;

        /// <summary>
        /// Structural version of the configuration file.  This should be the earliest/oldest
        /// lexicon version that this lexicon is compatible with.  Subclasses should not
        /// override this property.
        /// <para />
        /// This serves as the format version in the CanonicalVersion property below.
        /// </summary>
        /// <seealso cref="CompatibleVersions"/>
        /// <seealso cref="BaseLexicon.CanonicalVersion"/>
        public override int CanonicalVersion => CanonicalConfigurationLexiconVersion;

        /// <summary>
        /// Gets list of lexicon versions that are compatible with this base configuration lexicon.
        /// Subclasses should override this property and add all lexicon versions that are compatible
        /// with their own lexicons.
        /// <para />
        /// Modifying the base lexicon is considered a breaking change, so the lexicon version is treated
        /// as a system sepecific value so that updating to a more recent version of the application
        /// doesn't cause this value to be recalculated to some other version and break any currrently
        /// installed instrument drivers.
        /// </summary>
        public override IEnumerable<CompatibleLexiconVersion> CompatibleVersions
        {
            get
            {
                // Built lazily with ??; two threads reading at once may each build a list, but
                // both are equal in content.
                return _compatibleVersions ?? (_compatibleVersions = new List<CompatibleLexiconVersion>
                {
                    new CompatibleLexiconVersion
                    {
                        // Each entry pairs format version 1 with an application version; a lookup
                        // compares a file against these pairs.
                        FormatVersion = 1,
                        ApplicationVersion = 1.0
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 17.0
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 17.1
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 17.3
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 17.5
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 17.6
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 18.0
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 18.1
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 18.2
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 18.3
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 18.5
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 18.6
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 19.0
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 19.1
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 20.0
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 20.3
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 21.0
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 21.1
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 22.0
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 23.0
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = 1,
                        ApplicationVersion = 24.0
                    },
                    new CompatibleLexiconVersion
                    {
                        FormatVersion = CanonicalVersion,
                        ApplicationVersion = 255.0
                    }
                });
            }
        }

        /// <summary>
        /// Gets the key string that represents the instrument in a lexicon file.
        /// </summary>
        public string Instrument
        {
            get { return InstrumentKey; }
        }

        /// <summary>
        /// Gets the key string that represents the instrument category in a lexicon file.
        /// </summary>
        public string Category
        {
            get { return CategoryKey; }
        }

        /// <summary>
        /// Implements the contract from the IConfigurationLexicon interface.
        /// 
        /// Gets the category string that describes the type of instrument.
        /// </summary>
        public abstract string InstrumentCategory { get; }

        /// <summary>
        /// Gets the key string that represents the instrument configuration in a lexicon file.
        /// </summary>
        public string InstrumentConfiguration
        {
            get { return InstrumentConfigurationKey; }
        }

        /// <summary>
        /// Gets the key string that represents the driver configuration in a lexicon file.
        /// </summary>
        public string DriverConfiguration
        {
            get { return DriverConfigurationKey; }
        }

        /// <summary>
        /// Gets the key string that represents the driver task configuration in a lexicon file.
        /// </summary>
        public string DriverTaskConfiguration
        {
            get { return DriverTaskConfigurationKey; }
        }

        /// <summary>
        /// Gets the key string that represents the driver task configuration format in a lexicon file.
        /// </summary>
        public string DriverTaskConfigurationFormat
        {
            get { return DriverTaskConfigurationFormatKey; }
        }

        /// <summary>
        /// Gets the key string that represents the application feature configurations in a lexicon file.
        /// </summary>
        public string ApplicationFeatureConfigurations
        {
            get { return ApplicationFeatureConfigurationsKey; }
        }

        /// <summary>
        /// Gets the key string that represents the configuration file feature in a lexicon file.
        /// </summary>
        public string Feature
        {
            get { return FeatureKey; }
        }

        /// <summary>
        /// Gets the key string that represents the channels in a lexicon file.
        /// </summary>
        public string Channels
        {
            get { return ChannelsKey; }
        }

        /// <summary>
        /// Gets the key string that represents the channel name in a lexicon file.
        /// </summary>
        public string ChannelName
        {
            get { return ChannelNameKey; }
        }

        /// <summary>
        /// Gets the key string that represents the channel alias in a lexicon file.
        /// </summary>
        public string ChannelAlias
        {
            get { return ChannelAliasKey; }
        }

        /// <summary>
        /// Gets the key string that represents the channel index in a lexicon file.
        /// </summary>
        public string ChannelIndex
        {
            get { return ChannelIndexKey; }
        }

        /// <summary>
        /// Gets the key string that represents the channel enabled in a lexicon file.
        /// </summary>
        public string ChannelEnabled
        {
            get { return ChannelEnabledKey; }
        }

        /// <summary>
        /// Gets the key string that represents the channel source in a lexicon file.
        /// </summary>
        public string ChannelSource
        {
            get { return ChannelSourceKey; }
        }

        /// <summary>
        /// Gets the key string that represents the channel plot color in a lexicon file.
        /// </summary>
        public string ChannelPlotColor
        {
            get { return ChannelPlotColorKey; }
        }

        /// <summary>
        /// Gets the key string that represents the channel plot thickness in a lexicon file.
        /// </summary>
        public string ChannelPlotThickness
        {
            get { return ChannelPlotThicknessKey; }
        }

        /// <summary>
        /// Gets the key string that represents the channel plot visible in a lexicon file.
        /// </summary>
        public string ChannelPlotVisible
        {
            get { return ChannelPlotVisibleKey; }
        }

        /// <summary>
        /// Gets the key string that represents display settings in a lexicon file.
        /// </summary>
        public string DisplaySettings
        {
            get { return DisplaySettingsKey; }
        }

        /// <summary>
        /// Gets the key string that represents graph history length in a lexicon file.
        /// </summary>
        public string GraphHistoryLength
        {
            get { return GraphHistoryLengthKey; }
        }

        /// <summary>
        /// Gets the key string that represents current value in a lexicon file.
        /// </summary>
        public string CurrentValue
        {
            get { return CurrentValueKey; }
        }

        /// <summary>
        /// Gets the key string that represents formatter identifier in a lexicon file.
        /// </summary>
        public string FormatterIdentifier
        {
            get { return FormatterIdentifierKey; }
        }

        /// <summary>
        /// Gets the key string that represents format mode in a lexicon file.
        /// </summary>
        public string FormatMode
        {
            get { return FormatModeKey; }
        }

        /// <summary>
        /// Gets the key string that represents digits in a lexicon file.
        /// </summary>
        public string Digits
        {
            get { return DigitsKey; }
        }

        /// <summary>
        /// Gets the key string that represents show trailing zeros in a lexicon file.
        /// </summary>
        public string ShowTrailingZeros
        {
            get { return ShowTrailingZerosKey; }
        }

        /// <summary>
        /// Gets the key string that represents number of digits before decimal in a lexicon file.
        /// </summary>
        public string NummerOfDigitsBeforeDecimal
        {
            get { return NummerOfDigitsBeforeDecimalKey; }
        }

        /// <summary>
        /// Gets the key string that represents metric value format in a lexicon file.
        /// </summary>
        public string MetricValueFormat
        {
            get { return MetricValueFormatKey; }
        }

        /// <summary>
        /// Gets the key string that represents unit numerator in a lexicon file.
        /// </summary>
        public string UnitNumerator
        {
            get { return UnitNumeratorKey; }
        }

        /// <summary>
        /// Gets the key string that represents unit denominator in a lexicon file.
        /// </summary>
        public string UnitDenominator
        {
            get { return UnitDenominatorKey; }
        }

        /// <summary>
        /// Gets the key string that represents unit pin in a lexicon file.
        /// </summary>
        public string UnitPin
        {
            get { return UnitPinKey; }
        }

        /// <summary>
        /// Gets the key string that represents timing in a lexicon file.
        /// </summary>
        public string Timing
        {
            get { return TimingKey; }
        }

        /// <summary>
        /// Gets the key string that represents auto managed timing in a lexicon file.
        /// </summary>
        public string AutoManagedTiming
        {
            get { return AutoManagedTimingKey; }
        }

        /// <summary>
        /// Gets the key string that represents sample timing type in a lexicon file.
        /// </summary>
        public string SampleTimingType
        {
            get { return SampleTimingTypeKey; }
        }

        /// <summary>
        /// Gets the key string that represents desired sample rate in a lexicon file.
        /// </summary>
        public string DesiredSampleRate
        {
            get { return DesiredSampleRateKey; }
        }

        /// <summary>
        /// Gets the key string that represents sample count in a lexicon file.
        /// </summary>
        public string SampleCount
        {
            get { return SampleCountKey; }
        }

        /// <summary>
        /// Gets the key string that represents sample rate in a lexicon file.
        /// </summary>
        public string SampleRate
        {
            get { return SampleRateKey; }
        }

        /// <summary>
        /// Gets the key string that represents sample timing mode in a lexicon file.
        /// </summary>
        public string SampleTimingMode
        {
            get { return SampleTimingModeKey; }
        }

        /// <summary>
        /// Gets the key string that represents timestamp format in a lexicon file.
        /// </summary>
        public string TimestampFormat
        {
            get { return TimestampFormatKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis units in a lexicon file.
        /// </summary>
        public string AxisUnits
        {
            get { return AxisUnitsKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis orientation in a lexicon file.
        /// </summary>
        public string AxisOrientation
        {
            get { return AxisOrientationKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis format in a lexicon file.
        /// </summary>
        public string AxisFormat
        {
            get { return AxisFormatKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis label in a lexicon file.
        /// </summary>
        public string AxisLabel
        {
            get { return AxisLabelKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis auto scale in a lexicon file.
        /// </summary>
        public string AxisAutoScale
        {
            get { return AxisAutoScaleKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis scale kind in a lexicon file.
        /// </summary>
        public string AxisScaleKind
        {
            get { return AxisScaleKindKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis minimum in a lexicon file.
        /// </summary>
        public string AxisMinimum
        {
            get { return AxisMinimumKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis maximum in a lexicon file.
        /// </summary>
        public string AxisMaximum
        {
            get { return AxisMaximumKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis configuration index in a lexicon file.
        /// </summary>
        public string AxisConfigurationIndex
        {
            get { return GraphConfigurationIndexKey; }
        }

        /// <summary>
        /// Gets the key string that represents chart length in a lexicon file.
        /// </summary>
        public string ChartLengthInSeconds
        {
            get { return ChartLengthInSecondsKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis offset in a lexicon file.
        /// </summary>
        public string AxisOffset
        {
            get { return AxisOffsetKey; }
        }

        /// <summary>
        /// Gets the key string that represents axis identifier in a lexicon file.
        /// </summary>
        public string AxisIdentifier
        {
            get { return AxisIdentifierKey; }
        }

        /// <summary>
        /// Gets the key string that represents persistence mode in a lexicon file.
        /// </summary>
        public string PersistenceMode
        {
            get { return PersistenceModeKey; }
        }

        /// <summary>
        /// Gets the key string that represents active function in a lexicon file.
        /// </summary>
        public string ActiveFunction
        {
            get { return ActiveFunctionKey; }
        }

        /// <summary>
        /// Gets the key string that represents operation in a lexicon file.
        /// </summary>
        public string Operation
        {
            get { return OperationKey; }
        }

        /// <summary>
        /// Gets the key string that represents math index in a lexicon file.
        /// </summary>
        public string MathIndex
        {
            get { return MathIndexKey; }
        }

        /// <summary>
        /// Gets the key string that represents FFT index in a lexicon file.
        /// </summary>
        public string FFTIndex
        {
            get { return FFTIndexKey; }
        }

        /// <summary>
        /// Gets the key string that represents FFT Z Index in a lexicon file.
        /// </summary>
        public string FFTZIndex
        {
            get { return FFTZIndexKey; }
        }

        /// <summary>
        /// Gets the key string that represents window in a lexicon file.
        /// </summary>
        public string Window
        {
            get { return WindowKey; }
        }

        /// <summary>
        /// Gets the key string that represents FFT range in a lexicon file.
        /// </summary>
        public string FFTRange
        {
            get { return FFTRangeKey; }
        }

        /// <summary>
        /// Gets the key string that represents FFT units in a lexicon file.
        /// </summary>
        public string FFTUnits
        {
            get { return FFTUnitsKey; }
        }

        /// <summary>
        /// Gets the key string that represents FFT reference level in a lexicon file.
        /// </summary>
        public string FFTReferenceLevel
        {
            get { return FFTReferenceLevelKey; }
        }

        /// <summary>
        /// Gets the key string that represents start in a lexicon file.
        /// </summary>
        public string Start
        {
            get { return StartKey; }
        }

        /// <summary>
        /// Gets the key string that represents stop in a lexicon file.
        /// </summary>
        public string Stop
        {
            get { return StopKey; }
        }

        /// <summary>
        /// Gets the key string that represents scaling in a lexicon file.
        /// </summary>
        public string Scaling
        {
            get { return ScalingKey; }
        }

        /// <summary>
        /// Gets the key string that represents RBW in a lexicon file.
        /// </summary>
        public string RBW
        {
            get { return RBWKey; }
        }

        /// <summary>
        /// Gets the key string that represents FFT averaging mode in a lexicon file.
        /// </summary>
        public string FFTAveragingMode
        {
            get { return FFTAveragingModeKey; }
        }

        /// <summary>
        /// Gets the key string that represents FFT number of average in a lexicon file.
        /// </summary>
        public string FFTNumberOfAverages
        {
            get { return FFTNumberOfAveragesKey; }
        }

        /// <summary>
        /// Gets the key string that represents cursor time in a lexicon file.
        /// </summary>
        public string CursorTime
        {
            get { return CursorTimeKey; }
        }

        /// <summary>
        /// Gets the key string that represents cursor Y value in a lexicon file.
        /// </summary>
        public string CursorYValue
        {
            get { return CursorYValueKey; }
        }

        /// <summary>
        /// Gets the key string that represents cursor source in a lexicon file.
        /// </summary>
        public string CursorSource
        {
            get { return CursorSourceKey; }
        }

        /// <summary>
        /// Gets the key string that represents cursor collection in a lexicon file.
        /// </summary>
        public string CursorCollection
        {
            get { return CursorCollectionKey; }
        }

        /// <summary>
        /// Gets the key string that represents cursors enabled in a lexicon file.
        /// </summary>
        public string CursorsEnabled
        {
            get { return CursorsEnabledKey; }
        }

        /// <summary>
        /// Gets the key string that represents cursor mode in a lexicon file.
        /// </summary>
        public string CursorMode
        {
            get { return CursorModeKey; }
        }

        /// <summary>
        /// Gets the key string that represents cursor one in a lexicon file.
        /// </summary>
        public string CursorOne
        {
            get { return CursorOneKey; }
        }

        /// <summary>
        /// Gets the key string that represents cursor two in a lexicon file.
        /// </summary>
        public string CursorTwo
        {
            get { return CursorTwoKey; }
        }

        /// <summary>
        /// Gets the key string that represents active marker index in a lexicon file.
        /// </summary>
        public string ActiveMarkerIndex
        {
            get { return ActiveMarkerIndexKey; }
        }

        /// <summary>
        /// Gets the key string that represents marker number in a lexicon file.
        /// </summary>
        public string MarkerNumber
        {
            get { return MarkerNumberKey; }
        }

        /// <summary>
        /// Gets the key string that represents marker type in a lexicon file.
        /// </summary>
        public string MarkerType
        {
            get { return MarkerTypeKey; }
        }

        /// <summary>
        /// Gets the key string that represents marker source in a lexicon file.
        /// </summary>
        public string MarkerSource
        {
            get { return MarkerSourceKey; }
        }

        /// <summary>
        /// Gets the key string that represents marker frequency in a lexicon file.
        /// </summary>
        public string MarkerFrequency
        {
            get { return MarkerFrequencyKey; }
        }

        /// <summary>
        /// Gets the key string that represents marker Z index in a lexicon file.
        /// </summary>
        public string MarkerZIndex
        {
            get { return MarkerZIndexKey; }
        }

        /// <summary>
        /// Gets the key string that represents marker collection in a lexicon file.
        /// </summary>
        public string MarkerCollection
        {
            get { return MarkerCollectionKey; }
        }

        /// <summary>
        /// Gets the key string that represents markers enabled in a lexicon file.
        /// </summary>
        public string MarkersEnabled
        {
            get { return MarkersEnabledKey; }
        }

        /// <summary>
        /// Gets the key string that represents peak threshold enabled in a lexicon file.
        /// </summary>
        public string PeakThresholdEnabled
        {
            get { return PeakThresholdEnabledKey; }
        }

        /// <summary>
        /// Gets the key string that represents peak threshold in a lexicon file.
        /// </summary>
        public string PeakThreshold
        {
            get { return PeakThresholdKey; }
        }

        /// <summary>
        /// Gets the key string that represents peak excursion enabled in a lexicon file.
        /// </summary>
        public string PeakExcursionEnabled
        {
            get { return PeakExcursionEnabledKey; }
        }

        /// <summary>
        /// Gets the key string that represents peak excursion in a lexicon file.
        /// </summary>
        public string PeakExcursion
        {
            get { return PeakExcursionKey; }
        }

        /// <summary>
        /// Gets the key string that represents display container IsContentCollapsed in a lexicon file.
        /// </summary>
        public string DisplayContainerIsContentCollapsed
        {
            get { return DisplayContainerIsContentCollapsedKey; }
        }

        /// <summary>
        /// Gets the key string that represents display container PreferredProportion in a lexicon file.
        /// </summary>
        public string DisplayContainerPreferredProportion
        {
            get { return DisplayContainerPreferredProportionKey; }
        }

        /// <summary>
        /// Gets the key string that represents drawer alias setup in a lexicon file.
        /// </summary>
        public string CachedAlias
        {
            get { return CachedAliasKey; }
        }

        /// <summary>
        /// Gets the key string that represents drawer IsPinSelected pin-name-map setup in a lexicon file.
        /// </summary>
        public string IsPinSelected
        {
            get { return IsPinSelectedKey; }
        }

        /// <summary>
        /// Gets the key string that represents drawer event setup in a lexicon file.
        /// </summary>
        public string EventsConfiguration
        {
            get { return EventsConfigurationKey; }
        }

        /// <summary>
        /// Gets the key string that represents the grpc device server in a lexicon file.
        /// </summary>
        public string GrpcDeviceServer
        {
            get { return GrpcDeviceServerKey; }
        }

        /// <summary>
        /// Exchanges a child container to a portion of the owner JSON container.
        /// </summary>
        /// <param name="container">containing the configuration for the channel</param>
        /// <param name="key">for the channel configuration key in the JSON file</param>
        /// <param name="configurationExchange">ability to exchange child configuration</param>
        /// <param name="export">channel configuration information to xml</param>
        public void ExchangeConfiguration(JContainer container, string key, IConfigurationExchange configurationExchange, bool export)
        {
            // Callers must pass a JObject; any other JContainer, such as a JArray, throws
            // InvalidCastException here.
            JObject owner = (JObject)container;
            if (export)
            {
                // On export a fresh child object is always created and replaces any existing value
                // under the key.
                JObject childContainer = new JObject();
                configurationExchange.ExchangeConfiguration(this, childContainer, export);
                owner[key] = childContainer;
                return;
            }
            else
            {
                // A missing key on import is not an error; the child keeps its current values.
                if (!owner.IsPropertyPresent(key))
                {
                    //This is allowed on import so there is no break if a child container is not found that exists in a child configuration element only
                    return;
                }

                // If the key holds something other than an object, this cast throws instead of
                // being skipped.
                JObject childJsonContainer = (JObject)owner[key];
                configurationExchange.ExchangeConfiguration(this, childJsonContainer, export);
            }
        }

        /// <summary>
        /// Exchange a single attribute to a specified configuration json container.
        /// 
        /// This function can exchange either a String, Int, or Boolean.
        /// Anything that stands alone in a configuration container.
        /// </summary>
        /// <param name="container">Json container holding the configuration</param>
        /// <param name="key">key for the attribute configuration</param>
        /// <param name="attribute">exchange for the specific attribute being configured</param>
        /// <param name="export">Whether configuration is being exported or imported</param>
        public void ExchangeConfiguration(JContainer container, string key, IAttributeExchange attribute, bool export)
        {
            // Cast throws if the container is not a JObject, even though export only passes the
            // container on.
            JObject owner = (JObject)container;
            if (export)
            {
                attribute.ExchangeValue(this, container, key, export);
                return;
            }
            else
            {
                // Absent attributes are skipped on import, so files written before the attribute
                // existed still load.
                if (!owner.IsPropertyPresent(key))
                {
                    return;
                }

                // Failures while reading a single attribute are swallowed when the helper says
                // they may be caught, so one bad value does not stop loading the rest of the
                // configuration.
                try
                {
                    attribute.ExchangeValue(this, container, key, export);
                }
                catch (Exception ex) when (Core.ExceptionHelper.ShouldExceptionBeCaught(ex))
                {

                }
            }
        }

        /// <summary>
        /// Exchange a simple configuration value in and out of the specified json attribute.
        /// </summary>
        /// <typeparam name="TData">value type for this configuration item.  Must be comparable.</typeparam>
        /// <param name="container">Json container holding the configuration</param>
        /// <param name="key">Json key string.</param>
        /// <param name="value">value stored in the configuration.</param>
        /// <param name="export">indicates if this is an export or import operation.</param>
        public void ExchangeConfiguration<TData>(JContainer container, string key, ref TData value, bool export)
        {
            // Thin generic wrapper; export and import semantics come from ExchangeKeyValuePair in
            // the base lexicon.
            ExchangeKeyValuePair(container, key, ref value, export);
        }

        /// <summary>
        /// Exchange a channel list to the configuration json file.  This refers to all channels
        /// being configured for this driver.  This is specific to a a single driver and its
        /// channels, not all channels present in the DAQmx system.
        /// 
        /// This function can open a channel dialog but does not configure the channel.
        /// </summary>
        /// <typeparam name="TChannelType">type that contains all the channel logic.  The type must be concrete and not BaseChannelType.</typeparam>
        /// <param name="container">Json container holding the configuration</param>
        /// <param name="key">for the channel listing</param>
        /// <param name="list">place all channel instances in the session.</param>
        /// <param name="export">should a list be imported or exported</param>
        /// <param name="channelQueueManager">manager for channel sources that should be defered</param>
        public void ExchangeConfiguration<TChannelType>(JContainer container, string key, IList<TChannelType> list, bool export, IChannelQueueManager channelQueueManager) where TChannelType : IChannel, IConfigurationExchange
        {
            JObject owner = (JObject)container;
            if (export)
            {
                // Export rebuilds the whole channel array in list order and overwrites the
                // previous array.
                JArray channelTable = new JArray();
                foreach (TChannelType channel in list)
                {
                    JObject entryContainer = new JObject();
                    // The name is written before the channel's own exchange, so a channel that
                    // writes the same key overrides it.
                    entryContainer[ChannelName] = channel.Name.CurrentValue;

                    //pass in the container to write the channel configuration to
                    channel.ExchangeConfiguration(this, entryContainer, export);

                    channelTable.Add(entryContainer);
                }
                owner[key] = channelTable;
                return;
            }
            else
            {
                // A missing channel table on import leaves the channel list as it is.
                if (!owner.IsPropertyPresent(key))
                {
                    //This is allowed on import so there is no break if a channel table is not found that exists in a child configuration element only
                    return;
                }

                // Each array element must be a JObject; any other token type throws an
                // InvalidCastException in the loop.
                foreach (JObject channelContainer in owner[key])
                {
                    String channelName;
                    // Entries without a name cannot be matched and are ignored without notice.
                    if (channelContainer.IsPropertyPresent(ChannelName))
                    {
                        channelName = channelContainer[ChannelName].ToString();

                        // Match is by exact, case-sensitive name; with duplicate names only the
                        // first channel in the list receives the settings.
                        TChannelType match = list.FirstOrDefault(item => item.Name.CurrentValue.Equals(channelName));
                        if (match is null)
                        {
                            // Unmatched entries are handed to the queue manager rather than
                            // dropped, so channels created later can still take these settings;
                            // the manager must not be null here.
                            channelQueueManager.AddAttributeSource(this, channelContainer);
                        }
                        else
                        {
                            match.ExchangeConfiguration(this, channelContainer, export);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a User configurable property. This is used by the instrument standard to do
        /// advanced logic based on the function.
        /// </summary>
        /// <returns>Function for the configurable property</returns>
        /// <param name="container">Container.</param>
        public virtual string GetFunction(JContainer container)
        {
            // Base lexicon has no function concept; subclasses override this, and the empty string
            // means no function.
            return string.Empty;
        }

        /// <summary>
        /// Gets the source name.
        /// </summary>
        /// <returns>The source name.</returns>
        /// <param name="container">Container.</param>
        public string GetSource(JContainer container)
        {
            return GetStringAttributeFromJson(container, ChannelSource);
        }

        /// <summary>
        /// Gets the channel name.
        /// </summary>
        /// <returns>The channel name.</returns>
        /// <param name="container">Container.</param>
        public string GetName(JContainer container)
        {
            return GetStringAttributeFromJson(container, ChannelName);
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <returns><see cref="String"/> value for the selected alias.</returns>
        /// <param name="container">Container.</param>
        public string GetAlias(JContainer container)
        {
            return GetStringAttributeFromJson(container, ChannelAlias);
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <returns><see cref="String"/> value for the selected index.</returns>
        /// <param name="container">Container.</param>
        public string GetIndex(JContainer container)
        {
            return GetStringAttributeFromJson(container, ChannelIndex);
        }

        public string GetStringAttributeFromJson(JContainer container, string key)
        {
            // Returns null for non-object containers and for a missing key; callers must handle
            // null, not just empty.
            if (!(container is JObject owner))
            {
                return null;
            }

            var value = owner[key];

            // ToString on a JValue gives its text, so a number 3 becomes "3"; on an object or
            // array it gives JSON text.
            return value?.ToString();
        }
        /// <summary>
        /// Gets the channels json holding all channel information in the configuration.
        /// </summary>
        /// <returns>a json array of all channels.</returns>
        /// <param name="configuration">Container.</param>
        public JArray GetChannelsJson(JContainer configuration)
        {
            // Path is root, then "Instrument", then "Instrument Configuration", then "Channels";
            // null from any step ends with null.
            JToken instrumentConfiguration = GetInstrumentConfigurationJson(configuration);
            if (instrumentConfiguration is null)
            {
                return null;
            }

            // The as cast yields null when "Channels" exists but is not an array.
            return instrumentConfiguration[Channels] as JArray;
        }

        /// <summary>
        /// Gets the driver task configuration. Most devices do not need a DriverTask so this
        /// typically returns two empty strings. The DMM driver is an example of a driver
        /// that does take a DriverTask, and does so via the standard configuration.
        /// </summary>
        /// <param name="configuration">The connfiguration for the driver task</param>
        /// <param name="driverTask">The driver task string</param>
        /// <param name="driverTaskFormat">The format (file extension) of the driver task string</param>
        public void GetDriverTaskConfiguration(JContainer configuration, out string driverTask, out string driverTaskFormat)
        {
            // Outputs start empty so callers always get non-null strings, even when nothing is
            // configured.
            driverTask = string.Empty;
            driverTaskFormat = string.Empty;
            JToken driverConfiguration = GetDriverConfigurationJson(configuration);
            if (driverConfiguration is null)
            {
                return;
            }

            JToken taskAsString = driverConfiguration[DriverTaskConfiguration];
            JToken taskStringFormat = driverConfiguration[DriverTaskConfigurationFormat];
            // Both task text and format are required; if only one is present both outputs stay
            // empty.
            if (taskAsString is null || taskStringFormat is null)
            {
                return;
            }

            driverTask = taskAsString.ToString();
            driverTaskFormat = taskStringFormat.ToString();
        }

        /// <summary>
        /// Gets the timing json holding all timing information in the configuration.
        /// </summary>
        /// <returns>a json object holding all timing information.</returns>
        /// <param name="configuration">Container.</param>
        public JToken GetTimingJson(JContainer configuration)
        {
            JToken instrumentConfiguration = GetInstrumentConfigurationJson(configuration);
            if (instrumentConfiguration is null)
            {
                return null;
            }

            return instrumentConfiguration[Timing];
        }

        /// <summary>
        /// Gets the sample timing type from the configuration.
        /// </summary>
        /// <returns>sample timing type.</returns>
        /// <param name="configuration">Container.</param>
        public InstrumentFramework.Timing.TimingType GetTimingType(JContainer configuration)
        {
            JToken timingJson = GetTimingJson(configuration);
            if (timingJson is null)
            {
                // A missing timing section is an error here, unlike the getters that return null.
                throw new InstrumentFrameworkException(string.Format(Strings.UnknownTimingTypeError, "Timing not found in lexicon"));
            }

            // Expects "Samples Timing Type" to hold an object with "CurrentValue"; a missing entry
            // throws NullReferenceException, not the framework exception.
            var timingString = timingJson[SampleTimingType][CurrentValue].ToString();
            // Enum.TryParse is case-sensitive and also accepts numeric strings, so "1" parses to
            // the enum value 1 even if not named.
            if (!Enum.TryParse(timingString, out InstrumentFramework.Timing.TimingType timingType))
            {
                throw new InstrumentFrameworkException(string.Format(Strings.UnknownTimingTypeError, timingString));
            }

            return timingType;
        }

        /// <summary>
        /// Gets the sample count from the configuration.
        /// </summary>
        /// <returns>sample count.</returns>
        /// <param name="configuration">Container.</param>
        public int GetSampleCount(JContainer configuration)
        {
            var timingJson = GetTimingJson(configuration);
            // No null checks: a missing timing section or "Sample Count" throws, and a non-integer
            // value fails conversion.
            return timingJson[SampleCount].Value<int>();
        }

        /// <summary>
        /// Gets the graph history setting from the configuration.
        /// </summary>
        /// <returns>graph history length.</returns>
        /// <param name="configuration">Container.</param>
        public JToken GetGraphHistoryLength(JContainer configuration)
        {
            JToken instrumentConfiguration = GetInstrumentConfigurationJson(configuration);
            if (instrumentConfiguration is null)
            {
                return null;
            }

            // Display settings are optional; a missing section returns null rather than throwing.
            var displaySettingsJson = instrumentConfiguration[DisplaySettings];
            if (displaySettingsJson is null)
            {
                return null;
            }

            return displaySettingsJson[GraphHistoryLength];
        }

        /// <summary>
        /// Exchange an axis configuration list to the configuration json file.  This refers to all axes
        /// being configured for this driver.  This is specific to a a single driver and its
        /// axes, not all channels present in the DAQmx system.
        /// 
        /// This function can open an axis dialog but does not configure the axis.
        /// </summary>
        /// <param name="container">Json container holding the configuration</param>
        /// <param name="key">for the channel listing</param>
        /// <param name="axisConfigurationList">place all axis instances in the session.</param>
        /// <param name="axisConfigurationManager">manager for axis configurations that should be deferred</param>
        /// <param name="export">should a list be imported or exported</param>
        public void ExchangeConfiguration(JContainer container, string key, IEnumerable<Axis.AxisConfiguration> axisConfigurationList, IAttributeSourceManager axisConfigurationManager, bool export)
        {
            JObject owner = (JObject)container;
            if (export)
            {
                // Export rewrites the full axis array in list order, replacing the previous one.
                JArray configurationTable = new JArray();
                foreach (Axis.AxisConfiguration axisConfiguration in axisConfigurationList)
                {
                    JObject entryContainer = new JObject();
                    // The index is stored as a string so import can compare it textually with
                    // ToString of each axis index.
                    entryContainer[AxisConfigurationIndex] = axisConfiguration.ConfigurationIndex.CurrentValue.ToString();

                    //pass in the container to write the channel configuration to
                    axisConfiguration.ExchangeConfiguration(this, entryContainer, export);

                    configurationTable.Add(entryContainer);
                }
                owner[key] = configurationTable;
                return;
            }
            else
            {
                // A missing axis table on import leaves axes unchanged.
                if (!owner.IsPropertyPresent(key))
                {
                    //This is allowed on import so there is no break if a channel table is not found that exists in a child configuration element only
                    return;
                }

                // Array elements must be JObjects or the loop throws InvalidCastException.
                foreach (JObject axisContainer in owner[key])
                {
                    String index;
                    if (axisContainer.IsPropertyPresent(AxisConfigurationIndex))
                    {
                        index = axisContainer[AxisConfigurationIndex].ToString();

                        // Textual match; an index saved as "01" would not match an axis whose
                        // index prints as "1". Duplicate indices give the first axis only.
                        var match = axisConfigurationList.FirstOrDefault(item => item.ConfigurationIndex.CurrentValue.ToString().Equals(index));
                        if (match is null)
                        {
                            // Unlike the channel overload, the manager is optional here and
                            // unmatched entries are dropped when it is null.
                            if(axisConfigurationManager != null)
                            {
                                axisConfigurationManager.AddAttributeSource(this, axisContainer);
                            }
                        }
                        else
                        {
                            match.ExchangeConfiguration(this, axisContainer, export);
                        }
                    }
                }
            }
        }

        private JToken GetDriverConfigurationJson(JContainer configuration)
        {
            // Driver configuration sits directly under "Instrument", beside "Instrument
            // Configuration".
            JToken instrumentConfiguration = GetInstrumentJson(configuration);
            if (instrumentConfiguration is null)
            {
                return null;
            }

            return instrumentConfiguration[DriverConfiguration];
        }

        private JToken GetInstrumentConfigurationJson(JContainer configuration)
        {
            JToken instrumentConfiguration = GetInstrumentJson(configuration);
            if (instrumentConfiguration is null)
            {
                return null;
            }

            return instrumentConfiguration[InstrumentConfiguration];
        }

        private JToken GetInstrumentJson(JContainer configuration)
        {
            // A non-object root yields null, so every getter built on this returns null or empty
            // for it.
            JObject root = configuration as JObject;
            if (root is null)
            {
                return null;
            }

            return root[Instrument];
        }
    }
}
