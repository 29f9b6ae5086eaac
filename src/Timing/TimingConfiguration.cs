using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.InstrumentFramework.Timing.Internal;

namespace NationalInstruments.InstrumentFramework.Timing
{
    /// <summary>
    /// Encapsulates timing attributes.
    /// </summary>
    public sealed class TimingConfiguration : IConfigurationExchange
    {
        private const int DefaultSampleCount = 100_000;
        private const string SampleTimingDefaultHelp = "TimingConfiguration.SampleTimingDefault";
        private const string SampleTimingFixedFiniteHelp = "TimingConfiguration.SampleTimingFixedFinite";

        /// <summary>
        /// Sample rate in Hz, 3 MHz, at or above which continuous input is forced to finite and the
        /// timing mode is locked.
        /// </summary>
        internal const double ContinuousCutoff = 3e6;

        private readonly IDeviceCapabilities _deviceCapabilities;
        private readonly IReadOnlyCollection<TimingMode> _supportedTimingModes;
        private readonly IInstrumentNotificationCollection _notificationCollection;

        private readonly IDictionary<TimingType, string> _timingTypeDictionary = new ReadOnlyDictionary<TimingType, string>(
            new Dictionary<TimingType, string>
            {
                { TimingType.SampleClock, Strings.SampleClockTiming },
                { TimingType.Software, Strings.SoftwareTiming }
            });

        private readonly IDictionary<TimingMode, string> _timingModeDictionary = new ReadOnlyDictionary<TimingMode, string>(
            new Dictionary<TimingMode, string>
            {
                { TimingMode.Continuous, Strings.TimingModeContinuous },
                { TimingMode.Finite, Strings.TimingModeFinite }
            });

        /// <summary>
        /// Encapsulates timing attributes.
        /// </summary>
        /// <param name="notificationCollection">A reference to the <see cref="IInstrumentNotificationCollection"/> interface.</param>
        /// <param name="deviceCapabilities">Queries and tracks device capabilities.</param>
        /// <param name="direction">Specifies whether timing is for input or output.</param>
        /// <param name="supportedTimingModes">Specifies what timing modes the timing configuration supports.</param>
        public TimingConfiguration(IInstrumentNotificationCollection notificationCollection, IDeviceCapabilities deviceCapabilities, Direction direction, IReadOnlyList<TimingMode> supportedTimingModes)
        {
            _notificationCollection = notificationCollection;
            _supportedTimingModes = supportedTimingModes;
            _deviceCapabilities = deviceCapabilities;
            TimingDirection = direction;

            AutoManagedTiming = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("TimingConfiguration.AutoManagedTiming"),
                true);

            SampleCount = AttributeFactory.CreateIntegerAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("TimingConfiguration.SampleCount"),
                UnitsFactory.CreateMetricUnits(Units.None),
                minimum: 0,
                maximum: long.MaxValue,
                value: DefaultSampleCount);
            ActiveSampleCount = DefaultSampleCount;

            DesiredSampleRate = AttributeFactory.CreateDoubleCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("TimingConfiguration.DesiredSampleRate"),
                UnitsFactory.CreateMetricUnits(Units.Hertz),
                minimum: 0.0,
                maximum: double.PositiveInfinity,
                value: double.PositiveInfinity);

            SampleRate = AttributeFactory.CreateDoubleCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("TimingConfiguration.SampleRate"),
                UnitsFactory.CreateMetricUnits(Units.Hertz),
                minimum: 0.0,
                maximum: double.PositiveInfinity,
                value: double.PositiveInfinity);

            SampleTimingType = AttributeFactory.CreateEnumCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("TimingConfiguration.SampleTimingType"),
                _timingTypeDictionary,
                deviceCapabilities.DefaultSampleTimingType);

            var supportedTimingModesDictionary = new Dictionary<TimingMode, string>();

            // Each supported mode must be a key in _timingModeDictionary, or the indexer throws.
            // The list must not be empty, because First() below picks the initial mode from it.
            foreach (var timingMode in _supportedTimingModes)
            {
                supportedTimingModesDictionary.Add(timingMode, _timingModeDictionary[timingMode]);
            }

            SampleTimingMode = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.UpdateThenResume,
                new HelpSource(SampleTimingDefaultHelp),
                supportedTimingModesDictionary,
                _supportedTimingModes.First());
        }

        /// <summary>
        /// Gets the DAQTimingConfiguration's Auto Managed Timing Settings.
        /// </summary>
        public IBooleanAttribute AutoManagedTiming { get; private set; }

        /// <summary>
        /// Gets the DAQTimingConfiguration's Sample Count.
        /// </summary>
        public IIntegerAttribute SampleCount { get; private set; }

        /// <summary>
        /// Gets the DAQTimingConfiguration's DesiredSampleRate.
        /// Set this property to configure the timing engine to run faster or slower than the default rate.
        /// </summary>
        public IDoubleAttribute DesiredSampleRate { get; private set; }

        /// <summary>
        /// Gets the actual Sample Rate being used by the driver.
        /// This can be less than the value configured in the DesiredSampleRate property.
        /// </summary>
        public IDoubleAttribute SampleRate { get; private set; }

        /// <summary>
        /// Gets the DAQTimingConfiguration's SampleTimingType.
        /// </summary>
        public IEnumAttribute<TimingType> SampleTimingType { get; private set; }

        /// <summary>
        /// Gets the timing operations.
        /// </summary>
        public ITimingOperations TimingOperations { get; private set; }

        /// <summary>
        /// Contains the current timing mode and a collection of all supported timing modes
        /// </summary>
        public IEnumAttribute<TimingMode> SampleTimingMode { get; private set; }

        /// <summary>
        /// Gets ActiveSampleCount.
        /// This is the current value of the SampleCount attribute, after configuration.
        /// This may be different from the SampleCount attribute if capabilities restrict the sample count, e.g. on FlexRIO devices.
        /// </summary>
        public int ActiveSampleCount { get; private set; }

        internal Direction TimingDirection { get; }

        private TimingType DefaultSamplingTimingType { get; set; }

        private ITimingTypeStrategy TimingTypeStrategy
        {
            // A new strategy is created on every read and follows the current timing type. Any
            // other type returns null, and a call through it would throw.
            get
            {
                if (SampleTimingType.CurrentValue.Equals(TimingType.Software))
                {
                    return new SoftwareTimingStrategy(this);
                }
                if (SampleTimingType.CurrentValue.Equals(TimingType.SampleClock))
                {
                    return new SampleClockTimingStrategy(this);
                }
                return null;
            }
        }

        /// <summary>
        /// This method provides a list of <see cref="IAttribute"/> that cause the layout of the configuration ui to change.
        /// </summary>
        public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            return new List<IAttribute>
            {
                SampleTimingType,
                SampleTimingMode
            };
        }

        /// <summary>
        /// This method will provide a list of <see cref="IAttribute"/> that require synchronization.
        /// This allows harvesting configuration values from all <see cref="IAttribute"/> even if not accessible from the "core attribute" level. 
        /// </summary>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            return new List<IAttribute>
            {
                AutoManagedTiming,
                SampleTimingType,
                SampleCount,
                DesiredSampleRate,
                SampleRate,
                SampleTimingMode
            };
        }

        /// <summary>
        /// Gives TimingConfiguration a chance to update itself when the associated instrument's channels change (adders, removers, etc.).
        /// </summary>
        public void UpdateChannelDependentAttributes(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels, IEnumerable<IAutoManageTimingConstraints> timingConstraints)
        {
            // With no enabled channels, nothing is changed, not even attribute access.
            if (!enabledChannels.Any())
            {
                return;
            }

            // Narrows the timing type choices to those the enabled channels support before any
            // auto-managed value is set.
            UpdateSampleTimingTypeAttribute(enabledChannels);

            // Upon auto-management, coerce configuration to device-specific constraints.
            if (AutoManagedTiming.CurrentValue)
            {
                var timingTypeRequirements = from constraint in timingConstraints
                                             let requirement = constraint.RequiredTimingType
                                             where requirement != null
                                             select requirement;
                var timingModeRequirements = from constraint in timingConstraints
                                             let requirement = constraint.RequiredTimingMode
                                             where requirement != null
                                             select requirement;
                var sampleCountRequirements = from constraint in timingConstraints
                                              let requirement = constraint.RequiredSampleCount
                                              where requirement != null
                                              select requirement;

                // Implicit defaults are set if any instrument has been connected without specifying a required timing parameter. E.g. ADI loopback when FGen is connected:
                // timing modes: ADI needs Finite and FGen needs Continuous. ADI loopback defaults to Finite. Since ADI is terminal it wins.
                // timing types: Both ADI and FGen are indifferent. ADI loopback and FGen default to SampleClock. SampleClock is available for all timing types, so default to this setting.
                // sample count: Both ADI and FGen are indifferent. ADI loopback defaults to 100000. FGen ignores its sample count in Continuous mode, so default to 100000.
                var firstTimingTypeRequirement = timingTypeRequirements.FirstOrDefault();
                // Only the first constraint that states a requirement counts. Others that disagree
                // are ignored, so the order of timingConstraints decides the winner.
                var firstTimingModeRequirement = timingModeRequirements.FirstOrDefault();
                var firstSampleCountRequirement = sampleCountRequirements.FirstOrDefault();
                var autoManageTimingType = firstTimingTypeRequirement ?? _deviceCapabilities.DefaultSampleTimingType;
                // When no constraint gives a mode, this falls back to the enum's default value,
                // which is not the device default used for the timing type.
                var autoManageTimingMode = firstTimingModeRequirement ?? default(TimingMode);
                var autoManageSampleCount = firstSampleCountRequirement ?? SampleCount.CurrentValue;
                SampleTimingType.CurrentValue = autoManageTimingType;
                SampleTimingMode.CurrentValue = autoManageTimingMode;
                SampleCount.CurrentValue = autoManageSampleCount;
            }

            // Runs whether or not timing is auto-managed, so the read-only state follows
            // AutoManagedTiming.
            UpdateAttributeAccess();
        }

        /// <summary>
        /// Prepare timing resources.
        /// </summary>
        public void Configure(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels, double pollInterval, IEnumerable<IAutoManageTimingConstraints> timingConstraints)
        {
            if (!enabledChannels.Any())
            {
                return;
            }

            UpdateChannelDependentAttributes(driverOperations, enabledChannels, timingConstraints);

            // The strategy's Configure must run before the timing operations are created, so
            // DesiredSampleRate and SampleCount hold the device-constrained values that are passed
            // below.
            TimingTypeStrategy.Configure(driverOperations, timingConstraints);

            TimingOperations = driverOperations.CreateTimingOperations(SampleTimingType.CurrentValue, pollInterval);

            TimingOperations.Configure(SampleTimingMode.CurrentValue, TimingTypeStrategy.SampleRate, SampleCount.CurrentValue);
        }

        //This will be called after Run/Commit.
        /// <summary>
        /// After the sampling process has begun, you can use Query to get the actual rates being used by the engines.
        /// Updates the following properties: <see cref="SampleCount"/>, <see cref="SampleRate"/>.
        /// </summary>
        public void Query()
        {
            // Must follow Configure, because TimingOperations is only set there.
            TimingOperations.Query(out TimingType actualTimingType, out double actualSampleRate, out long actualSampleCount);
            SampleTimingType.CurrentValue = actualTimingType;
            TimingTypeStrategy.UpdateConfiguration(actualSampleRate, actualSampleCount);

            // Narrowing cast: a count above int.MaxValue will not fit in ActiveSampleCount.
            ActiveSampleCount = (int)actualSampleCount;

            // When the rate the driver reports is too high for continuous input, the mode is
            // switched to finite and the driver is configured again with that mode.
            if (OperationsNeedsReconfigureAfterQuery())
            {
                TimingOperations.Configure(SampleTimingMode.CurrentValue, TimingTypeStrategy.SampleRate, SampleCount.CurrentValue);
            }
        }

        /// <summary>
        /// Serializes or deserializes all timing configuration.
        /// </summary>
        /// <param name="lexicon">A static set of attribute identifiers (keys) that map to Attribute Exchange objects.</param>
        /// <param name="container">[De]Serialization target.</param>
        /// <param name="export"><see langword="true"/> for serialization or <see langword="false"/> for deserialization.</param>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The lexicon must be a BaseConfigurationLexicon, or the cast throws. The order of the
            // six exchanges is the same for export and import.
            var tempLexicon = (BaseConfigurationLexicon)lexicon;
            lexicon.ExchangeConfiguration(container, tempLexicon.AutoManagedTiming, AutoManagedTiming, export);
            lexicon.ExchangeConfiguration(container, tempLexicon.SampleTimingType, SampleTimingType, export);
            lexicon.ExchangeConfiguration(container, tempLexicon.DesiredSampleRate, DesiredSampleRate, export);
            lexicon.ExchangeConfiguration(container, tempLexicon.SampleCount, SampleCount, export);
            lexicon.ExchangeConfiguration(container, tempLexicon.SampleRate, SampleRate, export);
            lexicon.ExchangeConfiguration(container, tempLexicon.SampleTimingMode, SampleTimingMode, export);
        }

        /// <summary>
        /// Gets the poll interval based on device capabilities of the channel that takes on the longest poll interval time.
        /// </summary>
        /// <param name="enabledChannels">Enabled input channels.</param>
        /// <returns>Poll interval in milliseconds.</returns>
        public double GetPollInterval(IEnumerable<IChannel> enabledChannels)
        {
            if (!enabledChannels.Any())
            {
                // Default poll interval in milliseconds when no channel is enabled.
                return 100;
            }
            return enabledChannels.Max(channel => _deviceCapabilities.GetPollInterval(channel.Source.CurrentValue));
        }

        /// <summary>
        /// Gets the actual rate, in Hz, of the sine/chirp/square/triangle function generation for a signal and the number of periods per output buffer.
        /// This is computed using the SampleRate attribute.
        /// When the frequency is realizable with the assigned SampleRate and SampleCount, the actual/desired frequency ratio is the integer of periodsPerBuffer.
        /// When the frequency is not realizable with the currently assigned SampleRate and SampleCount, this method chooses an alternative SampleRate and SampleCount to realize the nearest frequency.
        /// </summary>
        /// <param name="desiredFrequency">Desired frequency in Hz.</param>
        /// <param name="actualFrequency">Actual frequency in Hz.</param>
        /// <param name="periodsPerBuffer">periodsPerBuffer = SampleCount * ActualFrequency / SampleRate, truncated at 3:1 SampleCount:periodsPerBuffer.</param>
        public void GetActualFrequency(double desiredFrequency, out double actualFrequency, out int periodsPerBuffer)
        {
            // Above one third of the sample rate, periods are capped at SampleCount/3, which keeps
            // at least three samples per period. Example: at 1000 Hz and 1000 samples, 400 Hz
            // gives 333 periods, an actual frequency of 333 Hz.
            if (desiredFrequency > ( SampleRate.CurrentValue / 3.0 ))
            {
                periodsPerBuffer = (int)( SampleCount.CurrentValue / 3 );
            }
            else
            {
                // Rounds to a whole number of periods so the buffer repeats without a seam.
                // Example: 10.4 Hz at 1000 Hz and 1000 samples gives 10 periods, an actual
                // frequency of 10 Hz.
                periodsPerBuffer = (int)Math.Round(( desiredFrequency * SampleCount.CurrentValue ) / SampleRate.CurrentValue, MidpointRounding.AwayFromZero);
            }

            // At least one period per buffer, so a very low desired frequency still gives a
            // non-zero output.
            if (periodsPerBuffer < 1)
            {
                periodsPerBuffer = 1;
            }

            // A zero SampleCount makes this divide by zero. With a double this gives infinity or
            // NaN rather than throwing.
            actualFrequency = periodsPerBuffer * SampleRate.CurrentValue / SampleCount.CurrentValue;
        }

        internal bool OperationsNeedsReconfigureAfterQuery()
        {
            // Applies only to manually timed input that is not yet finite and runs at or above the
            // cutoff. In that case the mode is forced to finite and a warning is shown.
            if (!AutoManagedTiming.CurrentValue && SampleTimingMode.CurrentValue != TimingMode.Finite && SampleRate.CurrentValue >= ContinuousCutoff && TimingDirection == Direction.Read)
            {
                SampleTimingMode.CurrentValue = TimingMode.Finite;
                var notification = NotificationFactory.AnnounceFromWarning(Strings.ContinuousSampleRateNotificationTitle, Strings.SampleRateTooHighForContinuous, _notificationCollection, NotificationIdentifier.ContinuousSampleRateWarning);
                _notificationCollection.Add(notification);
                UpdateAttributeAccess();
                return true;
            }
            else
            {
                UpdateAttributeAccess();
                return false;
            }
        }

        /// <summary>
        /// Auto-managed timing locks every attribute. In manual mode the input timing mode is also
        /// locked, and its help changed, when the rate is at or above the continuous cutoff.
        /// </summary>
        private void UpdateAttributeAccess()
        {
            if (AutoManagedTiming.CurrentValue)
            {
                SampleTimingType.MarkReadOnly();
                DesiredSampleRate.MarkReadOnly();
                SampleCount.MarkReadOnly();
                SampleRate.MarkReadOnly();
                SampleTimingMode.MarkReadOnly();
            }
            else
            {
                SampleTimingType.UpdateReadWriteAccess();
                DesiredSampleRate.UpdateReadWriteAccess();
                SampleCount.UpdateReadWriteAccess();
                SampleRate.UpdateReadWriteAccess();
                if (SampleRate.CurrentValue >= ContinuousCutoff && TimingDirection == Direction.Read)
                {
                    SampleTimingMode.MarkReadOnly();
                    SampleTimingMode.HelpSource.UpdateIdentifier(SampleTimingFixedFiniteHelp);
                }
                else
                {
                    SampleTimingMode.UpdateReadWriteAccess();
                    SampleTimingMode.HelpSource.UpdateIdentifier(SampleTimingDefaultHelp);
                }
            }
        }

        private void UpdateSampleTimingTypeAttribute(IEnumerable<IChannel> enabledChannels)
        {
            var deviceCapabilitiesStrategy = _deviceCapabilities;
            var supportedTimingTypes = deviceCapabilitiesStrategy.SupportedTimingTypes(enabledChannels);
            var customSampleTimingTypeDictionary = new Dictionary<TimingType, IEnumValueInformation>();
            foreach (var timingType in _timingTypeDictionary)
            {
                if (supportedTimingTypes.Contains(timingType.Key))
                {
                    customSampleTimingTypeDictionary.Add(timingType.Key, new EnumValueInformation() { ValueAsString = timingType.Value, Enabled = true, Icon = null });
                }
            }
            SampleTimingType.UpdateSupportedEnumValueInformationPairs(customSampleTimingTypeDictionary);
        }
    }
}
