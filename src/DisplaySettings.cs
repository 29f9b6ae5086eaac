using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.InstrumentFramework.Timing;
using NationalInstruments.SourceModel;
using Management = System.Management;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Session wide settings that control certain display parameters.
    /// </summary>
    public sealed class DisplaySettings : IDisplaySettings, IConfigurationExchange
    {
        #region Private Member Variables

        /// <summary>
        /// Adjacent ranges share their end points. Because First is used, a rate exactly on a
        /// boundary gets the lower range's value, for example 100 Hz gives 100 s. A rate outside
        /// every range, such as a negative rate, matches nothing and First throws.
        /// </summary>
        private static readonly IDictionary<IRange, double> _sampleRateToMaximumHistoryLength =
            new Dictionary<IRange, double>
            {
                {  RangeFactory.CreateAutoRange(0.0, 100.0, UnitsFactory.CreateMetricUnits(Units.Hertz), null), 100.0 },
                {  RangeFactory.CreateAutoRange(100.0, 10000.0, UnitsFactory.CreateMetricUnits(Units.Hertz), null), 50.0 },
                {  RangeFactory.CreateAutoRange(10000.0, 1000000.0, UnitsFactory.CreateMetricUnits(Units.Hertz), null), 20.0 },
                {  RangeFactory.CreateAutoRange(1000000.0, double.PositiveInfinity, UnitsFactory.CreateMetricUnits(Units.Hertz), null), 10.0 }
            };

        private static readonly IDictionary<HideGraphOptions, string> _hideGraphOptionsDictionary = new Dictionary<HideGraphOptions, string>
        {
            { HideGraphOptions.Hide, Strings.NoPlot },
            { HideGraphOptions.Show, Strings.Plot },
            { HideGraphOptions.Auto, Strings.Auto }
        };

        private static readonly IDictionary<TimingMode, AttributeAccess> _graphHistoryLengthAccessForTimingMode = new Dictionary<TimingMode, AttributeAccess>
        {
            { TimingMode.Continuous, AttributeAccess.ReadWrite },
            { TimingMode.Finite, AttributeAccess.ReadOnly }
        };

        /// <summary>
        /// Amount subtracted from total memory. With 16e9 bytes total, 14e9 bytes remain.
        /// </summary>
        private const double ApplicationAllottedMemoryBuffer = 2e+009; // 2 GB
        /// <summary>
        /// Divisor applied to throughput when the history limit is computed.
        /// </summary>
        private const double MemoryPercentageIncrease = 20;
        /// <summary>
        /// Floor used when memory is unknown or lower. The result is then 4e9 - 2e9 = 2e9 bytes.
        /// </summary>
        private const double MinimumRequiredMemory = 4e+009; // 4 GB

        // We only want to have to query memory once
        private static double _maximumMemory = double.NaN;

        #endregion Private Member Variables

        /// <summary>
        /// Initializes a new instance of the class. This is for use by sessions only.
        /// </summary>
        /// <param name="notificationCollection">The notification collection to add notifications to.</param>
        public DisplaySettings(IInstrumentNotificationCollection notificationCollection)
        {
            GraphHistoryLength = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UpdateThenResume, new HelpSource(nameof(GraphHistoryLength)),
                UnitsFactory.CreateMetricUnits(Units.Seconds), 0.1, double.PositiveInfinity, 5.0);
            NotificationCollection = notificationCollection;
            HideGraph = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.UpdateImmediately, new HelpSource(nameof(HideGraph)), false);
            ShouldHideGraph = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource(nameof(ShouldHideGraph)),
                _hideGraphOptionsDictionary, HideGraphOptions.Auto);
        }

        /// <summary>
        /// Gets the graph history length.
        /// </summary>
        public IDoubleAttribute GraphHistoryLength { get; private set; }
        /// <summary>
        /// Whether to hide the graph.
        /// </summary>
        public IBooleanAttribute HideGraph { get; private set; }
        /// <summary>
        /// Whether to show or hide the graph.
        /// </summary>
        public IEnumAttribute<HideGraphOptions> ShouldHideGraph { get; private set; }
        /// <summary>
        /// Notification collection.
        /// </summary>
        public IInstrumentNotificationCollection NotificationCollection { get; private set; }
        /// <summary>
        /// Get the maximum physical memory available to the hardware.
        /// </summary>
        public double MaximumMemory
        {
            get
            {
                // We look this up only once since this information rarely changes
                if (!double.IsNaN(_maximumMemory))
                {
                    // The cache is static, so all instances share it, and it is not synchronized.
                    return _maximumMemory;
                }

                // Returns NaN when the query throws.
                var maxMemory = GetTotalMemory();

                // If we can't find the memory for whatever reason then just set the maximum memory to a sufficient limit
                if (double.IsNaN(maxMemory) || maxMemory < MinimumRequiredMemory)
                {
                    maxMemory = MinimumRequiredMemory;
                }

                // All other applications will take up some memory, so reduce the maximum memory allotted to this session
                maxMemory -= ApplicationAllottedMemoryBuffer;

                // The value is cached even when it came from the floor.
                _maximumMemory = maxMemory;
                return _maximumMemory;
            }
        }

        /// <inheritdoc />
        public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            // Only the history length is reported as changing layout.
            return new List<IAttribute> {GraphHistoryLength};
        }

        /// <inheritdoc />
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Only the history length is exchanged. HideGraph and ShouldHideGraph are synchronized
            // but not saved here.
            lexicon.ExchangeConfiguration(container, lexicon.GraphHistoryLength, GraphHistoryLength, export);
        }

        /// <inheritdoc />
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            return new List<IAttribute>
            {
                GraphHistoryLength,
                HideGraph,
                ShouldHideGraph
            };
        }

        /// <summary>
        /// Updates the properties of default history length depending on timing mode.
        /// </summary>
        /// <param name="timingConfiguration">Timing configuration.</param>
        /// <param name="throughputInMegabytes">Throughput in MB/s.</param>
        public void UpdateHistoryAttributes(TimingConfiguration timingConfiguration, double throughputInMegabytes)
        {
            var sampleRate = timingConfiguration.SampleRate.CurrentValue;

            // A timing mode missing from the map throws KeyNotFoundException.
            var access = _graphHistoryLengthAccessForTimingMode[timingConfiguration.SampleTimingMode.CurrentValue];

            var formatter = UnitsFactory.CreateMetricUnits(Units.Seconds);

            // Read/Write graph history length will be read from the session.
            if (access == AttributeAccess.ReadWrite)
            {
                GraphHistoryLength.UpdateReadWriteAccess();

                // Upper bound from the sample rate, for example 5 kHz gives 50 s. It may be
                // lowered by memory below.
                var maxDuration =
                    _sampleRateToMaximumHistoryLength.First(
                        kvp => sampleRate >= kvp.Key.Minimum && sampleRate <= kvp.Key.Maximum).Value;
                var minDuration = 0.1;

                // MB/s is converted to bytes/s. A throughput of zero makes the limit infinite, so
                // only the rate table limits it.
                CoerceHistoryLengthByMemoryUsage(throughputInMegabytes*1e6,
                    GraphHistoryLength.CurrentValue, ref minDuration, ref maxDuration);

                GraphHistoryLength.UpdateRange(minDuration, maxDuration, formatter);
            }
            else if (access == AttributeAccess.ReadOnly)
            {
                GraphHistoryLength.MarkReadOnly();

                // In finite mode the range is unbounded, because the value is derived, not
                // entered.
                GraphHistoryLength.UpdateRange(double.NegativeInfinity, double.PositiveInfinity, formatter);

                // Duration equals samples divided by rate, for example 1000 samples at 100 Hz
                // gives 10 s.
                GraphHistoryLength.CurrentValue = timingConfiguration.SampleCount.CurrentValue/
                                                  timingConfiguration.SampleRate.CurrentValue;
            }
        }

        private void CoerceHistoryLengthByMemoryUsage(double throughput, double currentDuration,
            ref double minimumDuration, ref double maximumDuration)
        {
            // For example, 14e9 / (50e6 * 20) = 14 s.
            var historyLengthLimit = MaximumMemory/(throughput*MemoryPercentageIncrease);
            // Floored only above 1 s, so small limits keep their fraction, for example 0.35 stays
            // 0.35 and 14.7 becomes 14.
            historyLengthLimit = historyLengthLimit > 1 ? Math.Floor(historyLengthLimit) : historyLengthLimit;

            // If even the 0.1 s minimum does not fit, the caller's range is left unchanged and
            // only a warning is raised.
            if (minimumDuration > historyLengthLimit)
            {
                // Current sample rate and/or number of channels with current memory usage constraints is
                // unable to accommodate the minimum value of history length.
                var message =
                    NotificationFactory.AnnounceFromWarning(
                        formatString:
                        Strings.DisplaySettingsImpossibleNotificationTitle,
                        description:
                        Strings.DisplaySettingsImpossibleNotificationDescription,
                        notificationCollection: NotificationCollection,
                        identifier: NotificationIdentifier.DataLimitExceededWarning);

                NotificationCollection.Add(message);

                return;
            }

            if (currentDuration > historyLengthLimit)
            {
                // Give the user a notification about our coercion of history length.
                var message =
                    NotificationFactory.AnnounceFromWarning(
                        formatString:
                        Strings.DisplaySettingsCoercedNotificationTitle,
                        description:
                        string.Format(Strings.DisplaySettingsCoercedNotificationDescriptionFormat,
                            Strings.GraphHistoryLength),
                        notificationCollection: NotificationCollection,
                        identifier: NotificationIdentifier.DataLimitExceededWarning);

                NotificationCollection.Add(message);

                // The current value exceeds the limit, so the limit replaces the maximum, even if
                // it is above the rate-table value.
                maximumDuration = historyLengthLimit;
            }
            else
            {
                // Without coercion, the tighter of the two limits is used.
                maximumDuration = Math.Min(maximumDuration, historyLengthLimit);
            }
        }

        private double GetTotalMemory()
        {
            var memory = double.NaN;

            try
            {
                const string win32Namespace = @"root\CIMV2";
                const string query = @"SELECT TotalPhysicalMemory FROM Win32_ComputerSystem";
                using (var searcher = new Management.ManagementObjectSearcher(win32Namespace, query))
                {
                    foreach (Management.ManagementBaseObject computerSystem in searcher.Get())
                    {
                        var availableMemory = computerSystem[@"TotalPhysicalMemory"];
                        // The first object with a parsable value wins. TryParse sets memory to 0
                        // on failure, so if no object parses, memory ends as 0, not NaN, and the
                        // caller raises it to the floor.
                        if (availableMemory != null && double.TryParse(availableMemory.ToString(), out memory))
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
                // Any WMI failure reports unknown memory as NaN.
                return double.NaN;
            }
            return memory;
        }
    }
}
