/*
 * Holds help keyword strings as compile-time constants, so the model and the panel refer to one
 * shared name and look up the same help entry. Most values follow a dotted "Prefix.Member"
 * pattern. The bare words at the top of the Common region are the exception. Because the members
 * are const, their string values are copied into every assembly that references them at compile
 * time. Changing a value therefore needs those assemblies rebuilt to stay consistent.
 */
namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Constant strings for guaranteeing the help keywords are consistent between the model and panel.
    /// </summary>
    public static class HelpIdentifier
    {
        #region Common

        /// <summary>
        /// These first Common keywords are plain words with no dotted prefix, so the value is
        /// identical to the constant name.
        /// </summary>
        public const string InstrumentSettings = "InstrumentSettings";
        public const string PlotVisibility = "PlotVisibility";
        public const string ChannelSettings = "ChannelSettings";
        public const string GraphAxisSettings = "GraphAxisSettings";
        public const string GraphXAxisSettings = "GraphXAxisSettings";
        public const string GraphYAxisSettings = "GraphYAxisSettings";
        public const string SoftwareLimitsEnabled = "SoftwareLimitsEnabled";
        public const string ResetStatistics = "ResetStatistics";
        public const string StatisticsTableOptions = "StatisticsTableOptions";
        /// <summary>
        /// From here on, the Common keywords use the "Statistics." prefix, and the constant name
        /// drops the dot: StatisticsEnabled maps to "Statistics.Enabled".
        /// </summary>
        public const string StatisticsEnabled = "Statistics.Enabled";
        public const string StatisticsValue = "Statistics.Value";
        public const string StatisticsCount = "Statistics.Count";
        public const string StatisticsMean = "Statistics.Mean";
        public const string StatisticsMinimum = "Statistics.Minimum";
        public const string StatisticsMaximum = "Statistics.Maximum";
        public const string StatisticsRange = "Statistics.Range";
        public const string StatisticsStandardDeviation = "Statistics.StandardDeviation";

        #endregion

        #region Instrument Panels

        /// <summary>
        /// Instrument panel keywords carry the "InstrumentPanels." prefix, which the constant names
        /// omit.
        /// </summary>
        public const string DeviceMissing = "InstrumentPanels.DeviceMissing";
        public const string DeviceDemoMode = "InstrumentPanels.DeviceDemoMode";
        public const string ShowPinSelectionDialog = "InstrumentPanels.ShowPinSelectionDialog";

        #endregion

        #region Debug

        /// <summary>
        /// This keyword uses the "BaseInstrumentMemento." prefix rather than "Debug.", so a keyword
        /// cannot be inferred from its region name alone.
        /// </summary>
        public const string InstrumentDebugState = "BaseInstrumentMemento.InstrumentDebugState";
        /// <summary>
        /// These two keywords use the two-level prefix "Debug.DebugSettingsView.", while
        /// MonitorMode below uses only "Debug.".
        /// </summary>
        public const string DebugEnabled = "Debug.DebugSettingsView.DebugEnabled";
        public const string BreakpointEnabled = "Debug.DebugSettingsView.BreakpointEnabled";
        public const string MonitorMode = "Debug.MonitorMode";
        public const string HighPrioritySessionExistWhenDebuggingDisabled = "Debug.HighPrioritySessionExistWhenDebuggingDisabled";

        #endregion

        #region Persistence

        /// <summary>
        /// Persistence keywords share the "GraphDisplaySettings." prefix rather than one matching
        /// the region name.
        /// </summary>
        public const string ClearPersistence = "GraphDisplaySettings.ClearPersistence";
        public const string ClearPersistenceFlag = "GraphDisplaySettings.ClearPersistenceFlag";
        public const string PersistenceMode = "GraphDisplaySettings.PersistenceMode";

        #endregion

        #region Cursor

        /// <summary>
        /// The Cursor region mixes the singular "Cursor." prefix for per-cursor settings with the
        /// plural "Cursors." prefix used by CursorsEnabled through CursorsInverseOfDeltaX.
        /// </summary>
        public const string CursorSource = "Cursor.Source";
        public const string CursorTime = "Cursor.Time";
        public const string CursorYValue = "Cursor.YValue";
        public const string CursorSourceMeasurementAtTime = "Cursor.SourceMeasurementAtTime";
        public const string CursorsEnabled = "Cursors.Enabled";
        public const string CursorsMode = "Cursors.Mode";
        public const string CursorsDeltaX = "Cursors.DeltaX";
        public const string CursorsDeltaY = "Cursors.DeltaY";
        public const string CursorsInverseOfDeltaX = "Cursors.InverseOfDeltaX";
        public const string CursorHorizontalPosition = "Cursor.HorizontalPosition";
        public const string CursorVerticalPosition = "Cursor.VerticalPosition";
        public const string CursorVerticalPositionOfSourceMeasurementAtTime = "Cursor.VerticalPositionOfSourceMeasurementAtTime";
        /// <summary>
        /// Each of the two cursors has its own prefix, "CursorOne." or "CursorTwo.", instead of
        /// sharing "Cursor.".
        /// </summary>
        public const string CursorOneLabel = "CursorOne.Label";
        public const string CursorTwoLabel = "CursorTwo.Label";
        public const string CursorOneSource = "CursorOne.Source";
        public const string CursorTwoSource = "CursorTwo.Source";

        #endregion

        #region MathChannel

        public const string MathChannelActiveFunction = "MathChannel.ActiveFunction";
        public const string MathChannelOperation = "MathChannel.Operation";
        /// <summary>
        /// The last segment of the value differs from the constant name: MathChannelIndex maps to
        /// "MathChannel.MathIndex".
        /// </summary>
        public const string MathChannelIndex = "MathChannel.MathIndex";
        public const string MathChannelDisplayColor = "MathChannel.DisplayColor";

        #endregion

        #region FFTChannel

        public const string FFTChannelWaveform = "FFTChannel.Waveform";
        public const string FFTChannelWindow = "FFTChannel.Window";
        /// <summary>
        /// The value keeps the FFT prefix inside the member segment, giving "FFTChannel.FFTIndex".
        /// </summary>
        public const string FFTChannelFFTIndex = "FFTChannel.FFTIndex";
        public const string FFTChannelDisplayColor = "FFTChannel.DisplayColor";
        public const string FFTChannelActiveFunction = "FFTChannel.ActiveFunction";
        public const string FFTChannelFFTAveragingMode = "FFTChannel.FFTAveragingMode";
        public const string FFTChannelNumberOfAverages = "FFTChannel.NumberOfAverages";
        public const string FFTChannelNumberOfAveragedWaveforms = "FFTChannel.NumberOfAveragedWaveforms";
        public const string FFTChannelResetNumberOfAveragedWaveforms = "FFTChannel.ResetNumberOfAveragedWaveforms";
        public const string FFTChannelZIndex = "FFTChannel.ZIndex";

        #endregion

        #region FFT

        /// <summary>
        /// The "FFT." prefix is separate from "FFTChannel.". A lookup built with one prefix will
        /// not match keys that use the other.
        /// </summary>
        public const string FFTUnits = "FFT.Units";
        public const string FFTRange = "FFT.Range";
        public const string FFTReferenceLevel = "FFT.ReferenceLevel";
        public const string FFTAutoScaleYAxis = "FFT.AutoScaleYAxis";
        public const string FFTStart = "FFT.Start";
        public const string FFTStop = "FFT.Stop";
        public const string FFTSpan = "FFT.Span";
        public const string FFTScaling = "FFT.Scaling";
        public const string FFTCenterFrequency = "FFT.CenterFrequency";
        public const string FFTRecordLength = "FFT.RecordLength";
        public const string FFTRBW = "FFT.RBW";

        #endregion

        #region EventsConfiguration

        /// <summary>
        /// The value omits the word Export: EventsExportDestinationTerminal maps to
        /// "EventsConfiguration.DestinationTerminal".
        /// </summary>
        public const string EventsExportDestinationTerminal = "EventsConfiguration.DestinationTerminal";

        #endregion

        #region Markers

        /// <summary>
        /// Marker keywords are split between the "MarkerCollection." and "Marker." prefixes, and
        /// the constant name does not always show which one applies.
        /// </summary>
        public const string ActiveMarkerIndex = "MarkerCollection.ActiveMarkerIndex";
        public const string MarkersEnabled = "MarkerCollection.MarkersEnabled";
        /// <summary>
        /// This constant starts with Marker, but its value uses the "MarkerCollection." prefix.
        /// </summary>
        public const string MarkerPeakSearchAction = "MarkerCollection.PeakSearchAction";
        public const string MarkerMode = "Marker.Mode";
        public const string MarkerSource = "Marker.Source";
        public const string MarkerFrequency = "Marker.Frequency";
        public const string MarkerLevel = "Marker.Level";
        public const string MarkerTableOptions = "Marker.TableOptions";
        public const string MarkerPlotColorOfSource = "Marker.PlotColorOfSource";
        /// <summary>
        /// MarkerVisible maps to "Marker.IsVisible", so the member segment adds "Is".
        /// </summary>
        public const string MarkerVisible = "Marker.IsVisible";
        public const string MarkerZIndex = "Marker.ZIndex";
        /// <summary>
        /// The peak threshold and excursion constants have no Marker prefix in their names, yet
        /// their values sit under "MarkerCollection.".
        /// </summary>
        public const string PeakThresholdEnabled = "MarkerCollection.PeakThresholdEnabled";
        public const string PeakThreshold = "MarkerCollection.PeakThreshold";
        public const string PeakExcursionEnabled = "MarkerCollection.PeakExcursionEnabled";
        public const string PeakExcursion = "MarkerCollection.PeakExcursion";
        public const string PeakSearchSettings = "MarkerCollection.PeakSearchSettings";
        public const string NoPeakFound = "MarkerCollection.NoPeakFound";
        public const string MarkerHighestPeakSearchAction = "MarkerCollection.HighestPeakSearchAction";
        public const string MarkerNextPeakSearchAction = "MarkerCollection.NextPeakSearchAction";
        public const string MarkerNextPeakLeftSearchAction = "MarkerCollection.NextPeakLeftSearchAction";
        public const string MarkerNextPeakRightSearchAction = "MarkerCollection.NextPeakRightSearchAction";

        #endregion

        #region InstrumentPanelMainContainerAttributes

        /// <summary>
        /// The region is named InstrumentPanelMainContainerAttributes, but the values use the
        /// "DisplayContainerAttributes." prefix.
        /// </summary>
        public const string DisplayContainerIsContentCollapsed = "DisplayContainerAttributes.IsContentCollapsed";
        public const string DisplayContainerPreferredProportion = "DisplayContainerAttributes.PreferredProportion";

        #endregion

        #region PinSiteConfiguration

        /// <summary>
        /// Each value is the constant name with a dot inserted after "PinSiteConfiguration".
        /// </summary>
        public const string PinSiteConfigurationCachedAlias = "PinSiteConfiguration.CachedAlias";
        public const string PinSiteConfigurationPin = "PinSiteConfiguration.Pin";
        public const string PinSiteConfigurationSite = "PinSiteConfiguration.Site";
        public const string PinSiteConfigurationIsPinSelected = "PinSiteConfiguration.IsPinSelected";
        #endregion

        #region ListModeControl

        /// <summary>
        /// List mode keywords follow the same rule: prefix "ListModeControl.", then the member
        /// name.
        /// </summary>
        public const string ListModeControlStepCount = "ListModeControl.StepCount";
        public const string ListModeControlImportFromFile = "ListModeControl.ImportFromFile";
        public const string ListModeControlPasteFromClipboard = "ListModeControl.PasteFromClipboard";
        public const string ListModeControlResetTable = "ListModeControl.ResetTable";
        #endregion

        #region Export Test Stand Configuration
        /// <summary>
        /// The constant name reorders the words: LaunchTestStandAfterConfigurationExport maps to
        /// "ExportTestStandConfiguration.LaunchTestStandAfterExport".
        /// </summary>
        public const string LaunchTestStandAfterConfigurationExport = "ExportTestStandConfiguration.LaunchTestStandAfterExport";
        public const string DefaultTestStandConfigurationName = "ExportTestStandConfiguration.DefaultConfigurationName";
        public const string TestStandConfigurationFileNameRules = "ExportTestStandConfiguration.TestStandConfigurationFileNameRules";

        #endregion

        #region Add VI Search Paths for G Plugins
        /// <summary>
        /// This keyword uses the "Plugins." prefix, although the constant name does not contain it.
        /// </summary>
        public const string AddVISearchPathsForGPlugins = "Plugins.AddVISearchPathsForGPlugins";
        #endregion
    }
}
