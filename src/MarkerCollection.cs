/*
 * Keeps twelve markers over the FFT channels, together with the settings they share: peak
 * threshold and excursion with their enable flags, the active marker index, a one-shot peak search
 * request and a no-peak flag. The constructor creates the attributes and markers. Every marker
 * gets the same channel list and reports back to this collection through the observer interface.
 * UpdateConfiguration and UpdateImmediateAttributes both lead into UpdateMarkerAttributes, which
 * enables the active marker if needed, refreshes each marker, runs any pending peak search and
 * then records the active index for the next call. QueryConfiguration queues per-marker refresh
 * actions on a batched setter and, when the FFT units change, converts or resets threshold and
 * excursion; the channel callbacks keep the shared list current.
 */
using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Maintains a collection of <see cref="Marker"/>s and implements settings related to all markers.
    /// </summary>
    public sealed class MarkerCollection : IMarkerCollection, IConfigurationExchange, IMarkerObserver
    {
        /// <summary>
        /// The constructor creates this many markers, passing indices 0 through 11, and
        /// ActiveMarkerIndex takes its range from those markers.
        /// </summary>
        private const int MarkerCount = 12;

        /// <summary>
        /// The dB pair applies while the FFT units are not voltage units and the V pair while they
        /// are; the voltage excursion default is in volts RMS and is converted into the current
        /// unit in QueryConfiguration.
        /// </summary>
        private const double DefaultPeakThresholdDbV = -80;
        private const double DefaultPeakExcursionDb = 8;
        private const double DefaultPeakThresholdV = 0;
        private const double DefaultPeakExcursionV = 10e-3;

        /// <summary>
        /// Significant digits used by the threshold and excursion display formatters.
        /// </summary>
        private const int PeakThresholdSignificantDigits = 5;
        private const int PeakExcursionSignificantDigits = 5;

        private readonly IFrequencyDomainGraphSettings frequencyDomainGraphSettings;
        /// <summary>
        /// This one list instance is handed to every marker, so channels added or removed here are
        /// seen by the markers without passing the list again.
        /// </summary>
        private readonly List<FFTChannel> fftChannels = new List<FFTChannel>();
        private readonly IStringAttribute selectedFFTChannelName;

        /// <summary>
        /// Index of the first marker created; ConfigureDefaults restores the active index to it.
        /// </summary>
        private readonly uint defaultActiveMarkerIndex;

        /// <summary>
        /// Active index recorded at the end of the last UpdateMarkerAttributes; a newly enabled
        /// active marker copies its source from the marker at this index.
        /// </summary>
        private long previousActiveMarkerIndex;

        /// <summary>
        /// FFT units seen by the last QueryConfiguration, compared with the current units to detect
        /// a unit change.
        /// </summary>
        private Units previousUnits;

        /// <summary>
        /// Value-to-name table handed to the enum attribute for PeakSearchAction.
        /// </summary>
        private static readonly IDictionary<PeakSearch, string> PeakSearchStringNameForEnumValue = new Dictionary<PeakSearch, string>()
        {
            { PeakSearch.None, "None" },
            { PeakSearch.HighestPeak,  "HighestPeak" },
            { PeakSearch.NextHighestPeak, "NextHighestPeak" },
            { PeakSearch.NextPeakLeft,  "NextPeakLeft" },
            { PeakSearch.NextPeakRight,  "NextPeakRight" }
        };

        /// <summary>
        /// Constructs a MarkerCollection instance.
        /// </summary>
        /// <param name="frequencyDomainGraphSettings">A frequency domain graph settings object.</param>
        /// <param name="selectedFFTChannelName">The selected FFT channel's name attribute.</param>
        public MarkerCollection(IFrequencyDomainGraphSettings frequencyDomainGraphSettings, IStringAttribute selectedFFTChannelName)
        {
            // These attributes need nothing else and are created first; ActiveMarkerIndex and
            // PeakThreshold are created after the markers because they need the marker indices and
            // the current FFT units.
            MarkersEnabled = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MarkerCollection.MarkersEnabled"),
                false,
                Strings.MarkersOn,
                Strings.MarkersOff);

            PeakThresholdEnabled = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MarkerCollection.PeakThresholdEnabled"),
                true);

            PeakExcursionEnabled = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MarkerCollection.PeakExcursionEnabled"),
                true);

            PeakExcursion = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MarkerCollection.PeakExcursion"),
                0,
                double.PositiveInfinity,
                DefaultPeakExcursionDb,
                GetExcursionValueFormatter());

            PeakSearchAction = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MarkerCollection.PeakSearchAction"),
                PeakSearchStringNameForEnumValue,
                PeakSearch.None);

            // Unlike the other attributes this one is created with AlwaysReadWrite; its value is
            // flipped rather than set, see ToggleNoPeakFoundFlag.
            NoPeakFoundFlag = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MarkerCollection.NoPeakFound"),
                false);

            this.frequencyDomainGraphSettings = frequencyDomainGraphSettings;
            this.selectedFFTChannelName = selectedFFTChannelName;

            var markers = new List<IMarker>();
            for (uint index = 0; index < MarkerCount; index++)
            {
                // Setting this collection as observer routes each marker's no-peak report to
                // OnNoPeakFound.
                var marker = new Marker(fftChannels, index, frequencyDomainGraphSettings) { MarkerObserver = this };
                markers.Add(marker);
            }

            Markers = markers.AsReadOnly();

            defaultActiveMarkerIndex = markers.First().Index;
            previousActiveMarkerIndex = defaultActiveMarkerIndex;

            // The range runs from the smallest to the largest marker index, and this attribute
            // uses ImmediateSpecialized where the others use UpdateImmediately.
            ActiveMarkerIndex = AttributeFactory.CreateIntegerAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.ImmediateSpecialized,
                new HelpSource("MarkerCollection.ActiveMarkerIndex"),
                UnitsFactory.CreateIntegerUnits(Units.None),
                (long)markers.Select(marker => marker.Index).Min(),
                (long)markers.Select(marker => marker.Index).Max(),
                (long)defaultActiveMarkerIndex);

            // The formatter is built from the FFT units current at construction, and the initial
            // value is the dB default.
            PeakThreshold = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MarkerCollection.PeakThreshold"),
                double.NegativeInfinity,
                double.PositiveInfinity,
                DefaultPeakThresholdDbV,
                GetThresholdValueFormatter(frequencyDomainGraphSettings.FFTUnits.CurrentValue));
        }

        /// <inheritdoc cref="IMarkerCollection.MarkersEnabled"/>
        public IBooleanAttribute MarkersEnabled { get; }

        /// <inheritdoc cref="IMarkerCollection.PeakThresholdEnabled"/>
        public IBooleanAttribute PeakThresholdEnabled { get; }

        /// <inheritdoc cref="IMarkerCollection.PeakThreshold"/>
        public IDoubleAttribute PeakThreshold { get; }

        /// <inheritdoc cref="IMarkerCollection.PeakExcursionEnabled"/>
        public IBooleanAttribute PeakExcursionEnabled { get; }

        /// <inheritdoc cref="IMarkerCollection.PeakExcursion"/>
        public IDoubleAttribute PeakExcursion { get; }

        /// <inheritdoc cref="IMarkerCollection.PeakSearchAction"/>
        public IEnumAttribute<PeakSearch> PeakSearchAction { get; }

        /// <inheritdoc cref="IMarkerCollection.ActiveMarkerIndex"/>
        public IIntegerAttribute ActiveMarkerIndex { get; }

        /// <inheritdoc cref="IMarkerCollection.Markers"/>
        public IEnumerable<IMarker> Markers { get; }

        /// <inheritdoc cref="IMarkerCollection.ActiveMarker"/>
        public IMarker ActiveMarker => Markers.FirstOrDefault(marker => (long)marker.Index == ActiveMarkerIndex.CurrentValue);

        /// <inheritdoc cref="IMarkerCollection.NoPeakFoundFlag"/>
        public IBooleanAttribute NoPeakFoundFlag { get; }

        /// <inheritdoc cref="IMarkerObserver.OnNoPeakFound"/>
        public void OnNoPeakFound()
        {
            // Flipping the value instead of setting it to true makes every report a change, even
            // when the previous report left the flag true.
            ToggleNoPeakFoundFlag();
        }

        /// <inheritdoc cref="IMarkerCollection.UpdateConfiguration(bool, double, IEnumerable{IAttribute})"/>
        public void UpdateConfiguration(bool configureDefaults, double frequencyPerDivision, IEnumerable<IAttribute> changedDriverAttributes)
        {
            // Defaults are applied first so the marker update below works on the reset values.
            if (configureDefaults)
            {
                ConfigureDefaults();
            }

            // False: source-channel refresh is not done on this path; QueryConfiguration queues it
            // instead.
            UpdateMarkerAttributes(frequencyPerDivision, changedDriverAttributes, false);
        }

        /// <inheritdoc cref="IMarkerCollection.QueryConfiguration(BatchedAttributeSetter, double, double, double)"/>
        public void QueryConfiguration(BatchedAttributeSetter attributeSetter, double rmsRange, double resistance, double rbw)
        {
            // Nothing runs here; for each marker three actions are queued in order: refresh from
            // the source channel with the current threshold and excursion, update units, then
            // refresh the possible source values.
            if (MarkersEnabled.CurrentValue)
            {
                foreach (var marker in Markers)
                {
                    attributeSetter.AddAction(() => UpdateFromSourceChannel(marker), true);
                    attributeSetter.AddAction(marker.UpdateUnits, true);
                    attributeSetter.AddAction(marker.RefreshPossibleSourceValues, true);
                }
            }

            // Threshold and excursion are only touched when the FFT units differ from those of the
            // last call.
            Units newUnits = frequencyDomainGraphSettings.FFTUnits.CurrentValue;
            Units prevUnits = previousUnits;
            if (newUnits != prevUnits)
            {
                var newPeakThresholdUnits = newUnits;
                // Excursion stays in dB unless the new units are voltage units, in which case it
                // takes the new units.
                var newPeakExcursionUnits = Units.Db;
                var peakThresholdValue = PeakThreshold.CurrentValue;
                var peakExcursionValue = PeakExcursion.CurrentValue;

                // From a non-voltage unit to a voltage unit the threshold becomes 0 and the
                // excursion becomes 10e-3 volts RMS converted into the new unit, using the given
                // RMS range, resistance and RBW.
                if (FrequencyDomainGraphSettings.IsVoltageUnit(newUnits))
                {
                    newPeakExcursionUnits = newUnits;
                    // Between two voltage units both the current threshold and the current
                    // excursion are converted, so the user's settings carry over.
                    if (FrequencyDomainGraphSettings.IsVoltageUnit(prevUnits))
                    {
                        peakThresholdValue = UnitConverterUtility.ConvertFFTAmplitudeUnits(prevUnits, newUnits, PeakThreshold.CurrentValue, rmsRange, resistance, rbw);
                        peakExcursionValue = UnitConverterUtility.ConvertFFTAmplitudeUnits(prevUnits, newUnits, PeakExcursion.CurrentValue, rmsRange, resistance, rbw);
                    }
                    else
                    {
                        peakThresholdValue = DefaultPeakThresholdV;
                        peakExcursionValue = UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.VoltsRMS, newUnits, DefaultPeakExcursionV, rmsRange, resistance, rbw);
                    }
                }
                else if (FrequencyDomainGraphSettings.IsVoltageUnit(prevUnits))
                {
                    // From a voltage unit back to a non-voltage unit the threshold is reset to -80
                    // dBV converted into the new unit and the excursion to 8 dB.
                    peakThresholdValue = UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.DbV, newUnits, DefaultPeakThresholdDbV, rmsRange, resistance, rbw);
                    peakExcursionValue = DefaultPeakExcursionDb;
                }
                else if (prevUnits != Units.None)
                {
                    // Between two non-voltage units only the threshold is converted; the excursion
                    // keeps its dB value unchanged.
                    peakThresholdValue = UnitConverterUtility.ConvertFFTAmplitudeUnits(prevUnits, newUnits, PeakThreshold.CurrentValue, rmsRange, resistance, rbw);
                }

                // The values computed above are captured by the closure; the attributes are
                // relabelled with NoopUnitConverter and then given those values explicitly.
                attributeSetter.AddAction(() =>
                {
                    PeakThreshold.ConvertUnits(prevUnits, newPeakThresholdUnits, UnitConverterUtility.NoopUnitConverter);
                    PeakExcursion.ConvertUnits(prevUnits, newPeakExcursionUnits, UnitConverterUtility.NoopUnitConverter);

                    // On the first unit assignment there is no earlier setting to carry over, so
                    // the attribute defaults are left as they are, except that voltage units
                    // take the voltage defaults computed above.
                    if (prevUnits != Units.None || FrequencyDomainGraphSettings.IsVoltageUnit(newUnits))
                    {
                        PeakThreshold.CurrentValue = peakThresholdValue;
                        PeakExcursion.CurrentValue = peakExcursionValue;
                    }
                }, true);
            }

            // Recorded when the actions are queued, so a second call with the same units queues no
            // further conversion.
            previousUnits = newUnits;
        }

        /// <inheritdoc cref="IMarkerCollection.UpdateImmediateAttributes(double, IEnumerable{IAttribute})"/>
        public void UpdateImmediateAttributes(double frequencyPerDivision, IEnumerable<IAttribute> changedDriverAttributes)
        {
            // True: this path refreshes each marker from its source channel directly rather than
            // through a batched setter.
            UpdateMarkerAttributes(frequencyPerDivision, changedDriverAttributes, true);
        }

        /// <inheritdoc cref="IMarkerCollection.UpdateFromWaveform"/>
        public void UpdateFromWaveform()
        {
            // Each marker reads the latest waveform data itself; the collection only forwards the
            // call.
            foreach (var marker in Markers)
            {
                marker.UpdateFromWaveform();
            }
        }

        /// <inheritdoc cref="IMarkerCollection.CollectSynchronizedAttributes"/>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // Collection-level attributes come first, followed by each marker's own synchronized
            // attributes in marker order.
            var attributes = new List<IAttribute>
            {
                MarkersEnabled,
                PeakThresholdEnabled,
                PeakThreshold,
                PeakExcursionEnabled,
                PeakExcursion,
                PeakSearchAction,
                ActiveMarkerIndex,
                NoPeakFoundFlag,
            };

            foreach (IMarker marker in Markers)
            {
                attributes.AddRange(marker.CollectSynchronizedAttributes());
            }

            return attributes;
        }

        /// <inheritdoc cref="IConfigurationExchange.ExchangeConfiguration"/>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The cast throws InvalidCastException if the lexicon is not a
            // BaseConfigurationLexicon; its keys name each exchanged setting.
            var lx = (BaseConfigurationLexicon)lexicon;

            // PeakSearchAction and NoPeakFoundFlag are not part of the exchanged configuration.
            lexicon.ExchangeConfiguration(container, lx.ActiveMarkerIndex, ActiveMarkerIndex, export);
            lexicon.ExchangeConfiguration(container, lx.MarkersEnabled, MarkersEnabled, export);
            lexicon.ExchangeConfiguration(container, lx.PeakThresholdEnabled, PeakThresholdEnabled, export);
            lexicon.ExchangeConfiguration(container, lx.PeakThreshold, PeakThreshold, export);
            lexicon.ExchangeConfiguration(container, lx.PeakExcursionEnabled, PeakExcursionEnabled, export);
            lexicon.ExchangeConfiguration(container, lx.PeakExcursion, PeakExcursion, export);

            foreach (var marker in Markers)
            {
                // Each marker exchanges its own settings under a key built by formatting
                // MarkerNumber with the marker index.
                lx.ExchangeConfiguration(container, string.Format(lx.MarkerNumber, marker.Index), (IConfigurationExchange)marker, export);
            }
        }

        /// <summary>
        /// Creates a view model attribute list creator delegate that can be used to create
        /// marker search settings view model attributes for a given instrument.
        /// </summary>
        /// <param name="instrument">The instrument that the attribute will be attached to.</param>
        /// <returns>A view model attribute list creator delegate.</returns>
        public ViewModelAttributeListCreatorDelegate CreateDelegateForPeakSearchSettings(IInstrument instrument)
        {
            // Each call of the returned delegate builds new view model attributes bound to the
            // same four underlying attributes.
            return () => new List<IViewModelAttribute>
            {
                PeakThresholdEnabled.CreateBooleanViewModelAttribute(instrument, null, Strings.PeakThresholdEnabled, BooleanControlType.CheckBox),
                PeakThreshold.CreateDoubleViewModelAttribute(instrument, null, Strings.PeakThreshold, NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.TextInput),
                PeakExcursionEnabled.CreateBooleanViewModelAttribute(instrument, null, Strings.PeakExcursionEnabled, BooleanControlType.CheckBox),
                PeakExcursion.CreateDoubleViewModelAttribute(instrument, null, Strings.PeakExcursion, NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.TextInput),
            };
        }

        /// <inheritdoc/>
        public void OnChannelsAdded(IEnumerable<IChannel> channelsAdded)
        {
            // Channels that are not FFTChannel are ignored; the markers are then told to refresh
            // which sources they may use.
            foreach (var channel in channelsAdded.Where(channel => channel is FFTChannel).Cast<FFTChannel>())
            {
                fftChannels.Add(channel);
            }

            RefreshPossibleSourceValues();
        }

        /// <inheritdoc/>
        public void OnChannelsRemoved(IEnumerable<IChannel> channelsRemoved)
        {
            // List.Remove drops the first matching entry and ignores channels that are not in the
            // list.
            foreach (var channel in channelsRemoved.Where(channel => channel is FFTChannel).Cast<FFTChannel>())
            {
                fftChannels.Remove(channel);
            }

            // Once no FFT channel is left, markers are switched off, so UpdateMarkerAttributes
            // does nothing until they are enabled again.
            if (fftChannels.Count() == 0)
            {
                MarkersEnabled.CurrentValue = false;
            }

            RefreshPossibleSourceValues();
        }

        /// <summary>
        /// Only the kilo prefix is allowed, so a value such as -1500 would show with a k prefix and
        /// at most 5 significant digits.
        /// </summary>
        private static DoubleValueFormatter GetThresholdValueFormatter(Units units)
        {
            return NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(
                UnitsFactory.CreateMetricUnits(units, new List<MetricPrefix>() { MetricPrefix.Kilo }),
                PeakThresholdSignificantDigits,
                MetricValueFormat.ValueWithPrefix);
        }

        private static DoubleValueFormatter GetExcursionValueFormatter()
        {
            return NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(
                UnitsFactory.CreateMetricUnits(Units.Db, new List<MetricPrefix>() { MetricPrefix.Kilo }),
                PeakExcursionSignificantDigits,
                MetricValueFormat.ValueWithPrefix);
        }

        /// <summary>
        /// Collection settings are reset before each marker resets its own.
        /// </summary>
        private void ConfigureDefaults()
        {
            MarkersEnabled.CurrentValue = false;

            PeakThresholdEnabled.CurrentValue = true;
            PeakThreshold.CurrentValue = DefaultPeakThresholdDbV;
            PeakExcursionEnabled.CurrentValue = true;
            PeakExcursion.CurrentValue = DefaultPeakExcursionDb;

            ActiveMarkerIndex.CurrentValue = defaultActiveMarkerIndex;

            foreach (var marker in Markers)
            {
                marker.ConfigureDefaults();
            }
        }

        private void RefreshPossibleSourceValues()
        {
            foreach (var marker in Markers)
            {
                marker.RefreshPossibleSourceValues();
            }
        }

        private void UpdateFromSourceChannel(IMarker marker)
        {
            // NaN passes a disabled threshold or excursion to the marker, so a disabled setting
            // still sends a value but not the configured one.
            marker.UpdateFromSourceChannel(PeakThresholdEnabled.CurrentValue ? PeakThreshold.CurrentValue : double.NaN, PeakExcursionEnabled.CurrentValue ? PeakExcursion.CurrentValue : double.NaN);
        }

        private void SearchForPeak()
        {
            // None means no pending request, so the active marker is left alone.
            if (PeakSearchAction.CurrentValue == PeakSearch.None)
            {
                return;
            }

            ActiveMarker.SearchForPeak(PeakSearchAction.CurrentValue,
                PeakThresholdEnabled.CurrentValue ? PeakThreshold.CurrentValue : double.NaN,
                PeakExcursionEnabled.CurrentValue ? PeakExcursion.CurrentValue : double.NaN);

            // Resetting to None makes each request run once; it repeats only when set again.
            PeakSearchAction.CurrentValue = PeakSearch.None;
        }

        private void ToggleNoPeakFoundFlag()
        {
            var attribute = NoPeakFoundFlag;
            attribute.CurrentValue = !attribute.CurrentValue;
        }

        private void EnableActiveMarkerIfDisabled(IEnumerable<IAttribute> changedDriverAttributes)
        {
            // Work is done only when MarkersEnabled or ActiveMarkerIndex is among the changed
            // attributes and markers are on; a null value counts as off because of the != true
            // test.
            bool markerEnablerChanged = changedDriverAttributes.Contains(MarkersEnabled);
            bool? currentMarkersEnabled = MarkersEnabled.CurrentValue;
            bool activeMarkerEnablerChanged = changedDriverAttributes.Contains(ActiveMarkerIndex);
            if ((!markerEnablerChanged && !activeMarkerEnablerChanged) || currentMarkersEnabled != true)
            {
                return;
            }
            // An active marker that is already enabled keeps its own source.
            bool activeMarkerNotEnabled = ActiveMarker.Enabled == false;
            if (!activeMarkerNotEnabled)
            {
                return;
            }
            // Checked before enabling; markers in TrackInactiveMarker mode do not count as other
            // enabled markers.
            bool otherMarkerEnabled = Markers.Any(marker => marker.Enabled && marker.Mode.CurrentValue != MarkerMode.TrackInactiveMarker);
            ActiveMarker.Enable();

            string activeMarkerSource;
            if (otherMarkerEnabled)
            {
                // Example: markers on, active index changes from 0 to 3, marker 3 disabled and
                // marker 0 enabled with source A; marker 3 is enabled and takes source A.
                var source = Markers.First(marker => marker.Index == previousActiveMarkerIndex).Source;
                activeMarkerSource = source.CurrentValue;
            }
            else
            {
                // With no other marker in use, the active marker follows the FFT channel currently
                // selected.
                activeMarkerSource = selectedFFTChannelName.CurrentValue;
            }
            ActiveMarker.Source.CurrentValue = activeMarkerSource;
        }

        private void UpdateMarkerAttributes(double frequencyPerDivision, IEnumerable<IAttribute> changedDriverAttributes, bool updateFromSourceChannel)
        {
            // With markers off, nothing is updated, no peak search runs and
            // previousActiveMarkerIndex keeps its old value.
            if (!MarkersEnabled.CurrentValue)
            {
                return;
            }

            EnableActiveMarkerIfDisabled(changedDriverAttributes);

            foreach (var marker in Markers)
            {
                // Per marker, the frequency is cleared if disabled and the source updated before
                // optional source-channel data and the frequency interval.
                marker.UnsetFrequencyIfDisabled();
                marker.UpdateSource();

                if (updateFromSourceChannel)
                {
                    UpdateFromSourceChannel(marker);
                }

                marker.UpdateFrequencyInterval(frequencyPerDivision);
            }

            // The search runs after every marker is updated, so it works on current marker data.
            SearchForPeak();

            // Recorded last, so the next call's EnableActiveMarkerIfDisabled sees the marker that
            // was active at this update.
            previousActiveMarkerIndex = ActiveMarkerIndex.CurrentValue;
        }
    }
}
