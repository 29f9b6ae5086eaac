/*
 * Holds twelve markers for a frequency-domain graph together with the settings they share: on/off
 * state, active marker index, peak threshold and excursion, and a one-shot peak search request.
 * The markers and the active-index attribute are built lazily on first access. The update calls
 * run per-marker steps in order and then any pending peak search. QueryConfiguration only queues
 * actions into a BatchedAttributeSetter, including the rescaling of threshold and excursion when
 * the graph's amplitude units change. Channel add and remove notifications maintain the FFT
 * channel list handed to each marker, and markers report failed searches back through
 * OnNoPeakFound.
 */
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.InstrumentFramework.Resources;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Markers.Internal
{
    /// <summary>
    /// Class that manages how the FFT graph displays the marker collection and holds their configurations.
    /// </summary>
    internal class MarkerCollection
        : IMarkerCollection, IConfigurationExchange, IMarkerObserver
    {
        /// <summary>
        /// Defaults for non-voltage units: a -80 dBV threshold seeds the constructor and
        /// ConfigureDefaults and is converted into the new units when leaving voltage units, and 8
        /// dB is the excursion in those same cases.
        /// </summary>
        private const double DefaultPeakThresholdDbV = -80.0;
        private const double DefaultPeakExcursionDb = 8.0;

        /// <summary>
        /// Defaults applied when switching from a non-voltage to a voltage unit: the threshold 0 is
        /// taken as already in the new units, while 0.01 is read as volts RMS and converted into
        /// them.
        /// </summary>
        private const double DefaultPeakThresholdV = 0;
        private const double DefaultPeakExcursionV = 0.01;

        private const int PeakThresholdSignificantDigits = 5;
        private const int PeakExcursionSignificantDigits = 5;

        /// <summary>
        /// FFT channels reported through OnChannelsAdded; this list object is passed to every
        /// Marker constructor. Duplicates are not checked, so a channel reported twice is stored
        /// twice and needs two removal reports to disappear.
        /// </summary>
        private readonly List<IFFTChannel> _fftChannels = new List<IFFTChannel>();
        private readonly IFrequencyDomainGraphSettings _frequencyDomainGraphSettings;
        private readonly IStringAttribute _selectedFFTChannelName;
        /// <summary>
        /// Built on the first read of Markers and never rebuilt; building it also sets the two
        /// index fields below.
        /// </summary>
        private IReadOnlyCollection<IMarker> _markers;
        /// <summary>
        /// Index of the first created marker, used as the ActiveMarkerIndex default and restored by
        /// ConfigureDefaults.
        /// </summary>
        private uint _defaultActiveMarkerIndex;
        /// <summary>
        /// Active index at the end of the last UpdateMarkerAttributes pass that got past the
        /// MarkersEnabled check, so EnableActiveMarkerIfDisabled can copy the source of the marker
        /// that was active before a change.
        /// </summary>
        private long _previousActiveMarkerIndex;
        private IIntegerAttribute _activeMarkerIndex;
        /// <summary>
        /// Units seen by the previous QueryConfiguration; it starts at the enum's default value, so
        /// the first call sees a change unless the current units equal that default.
        /// </summary>
        private Units _previousUnits;

        #region Public Attributes

        /// <summary>
        /// Gets or sets a value that indicates the state of the marker controls. 
        /// </summary>
        public IBooleanAttribute MarkersEnabled { get; } = AttributeFactory.CreateBooleanAttribute(
            AttributeAccessBehavior.InactiveSessionReadOnly,
           UpdateBehavior.UpdateImmediately,
           new HelpSource("MarkerCollection.MarkersEnabled"),
           false,
           Strings.MarkersOn,
           Strings.MarkersOff);

        /// <summary>
        /// Gets or sets a value indicating whether to turn on the peak threshold
        /// </summary>
        public IBooleanAttribute PeakThresholdEnabled { get; } = AttributeFactory.CreateBooleanAttribute(
            AttributeAccessBehavior.InactiveSessionReadOnly,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("MarkerCollection.PeakThresholdEnabled"),
            true);

        /// <summary>
        /// Gets or sets a value indicating whether to turn on the peak excursion
        /// </summary>
        public IBooleanAttribute PeakExcursionEnabled { get; } = AttributeFactory.CreateBooleanAttribute(
            AttributeAccessBehavior.InactiveSessionReadOnly,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("MarkerCollection.PeakExcursionEnabled"),
            true);

        /// <summary>
        /// Gets or sets the peak threshold for all markers in the current scale units.
        /// </summary>
        public IDoubleAttribute PeakThreshold { get; }

        /// <summary>
        /// Gets or sets the peak excursion for all markers in Db.
        /// </summary>
        public IDoubleAttribute PeakExcursion { get; } = AttributeFactory.CreateDoubleAttribute(
            AttributeAccessBehavior.InactiveSessionReadOnly,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("MarkerCollection.PeakExcursion"),
            minimum: 0.0,
            maximum: Double.PositiveInfinity,
            value: DefaultPeakExcursionDb,
            valueFormatter: GetExcursionValueFormatter());

        /// <summary>
        /// Gets or sets what type of peak search to perform.
        /// </summary>
        public IEnumAttribute<PeakSearch> PeakSearchAction { get; } = AttributeFactory.CreateEnumAttribute(
            AttributeAccessBehavior.InactiveSessionReadOnly,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("MarkerCollection.PeakSearchAction"),
            _peakSearchStringNameForEnumValue, PeakSearch.None);

        /// <summary>
        /// Gets a flag that is toggled each time a peak search finds no peak.
        /// </summary>
        public IBooleanAttribute NoPeakFoundFlag { get; } = AttributeFactory.CreateBooleanAttribute(
            AttributeAccessBehavior.AlwaysReadWrite,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("MarkerCollection.NoPeakFound"),
            false);

        #endregion

        #region Constructors

        public MarkerCollection(IFrequencyDomainGraphSettings frequencyDomainGraphSettings, IStringAttribute selectedFFTChannelName)
        {
            _frequencyDomainGraphSettings = frequencyDomainGraphSettings;
            _selectedFFTChannelName = selectedFFTChannelName;

            // Created here rather than in a field initializer because its formatter depends on the
            // graph's FFT units at construction, an instance value, whereas PeakExcursion always
            // uses a dB formatter.
            PeakThreshold = AttributeFactory.CreateDoubleAttribute(
            AttributeAccessBehavior.InactiveSessionReadOnly,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("MarkerCollection.PeakThreshold"),
            double.NegativeInfinity,
            double.PositiveInfinity,
            DefaultPeakThresholdDbV,
            GetThresholdValueFormatter(frequencyDomainGraphSettings.FFTUnits.CurrentValue));
        }

        #endregion

        #region IMarkerCollection

        /// <summary>
        /// Gets the collection of markers for this channel.
        /// </summary>
        public IEnumerable<IMarker> Markers => _markers ?? (_markers = CreateMarkers());

        /// <summary>
        /// Gets or sets which of the twelve markers is currently active in the collection (Marker1 - Marker12).
        /// </summary>
        public IIntegerAttribute ActiveMarkerIndex => _activeMarkerIndex ?? (_activeMarkerIndex = CreateActiveMarkerIndexAttribute());

        /// <summary>
        /// Gets the currently active marker.
        /// </summary>
        public IMarker ActiveMarker => Markers.FirstOrDefault(marker => marker.Index == ActiveMarkerIndex.CurrentValue);

        #endregion

        /// <summary>
        /// Called back by markers, which receive this collection as MarkerObserver. Toggling
        /// instead of setting true makes every failed search a value change, even two in a row.
        /// </summary>
        public void OnNoPeakFound()
        {
            ToggleNoPeakFoundFlag();
        }

        #region IAttributeUpdate

        /// <summary>
        /// Optionally resets everything to defaults first, then runs the shared marker update
        /// without re-reading values from the source channels.
        /// </summary>
        public void UpdateConfiguration(bool configureDefaults, double frequencyPerDivision, IEnumerable<IAttribute> changedDriverAttributes)
        {
            if (configureDefaults)
            {
                ConfigureDefaults();
            }

            UpdateMarkerAttributes(frequencyPerDivision, changedDriverAttributes, false);
        }

        #endregion

        #region IAttributeQuery

        /// <summary>
        /// Queues work instead of doing it: three actions per marker when markers are on, plus one
        /// unit-change action when the FFT units differ from the last call. The unit-change values
        /// are computed now from the current attribute values but applied only when the setter
        /// runs.
        /// </summary>
        public void QueryConfiguration(BatchedAttributeSetter attributeSetter, double rmsRange, double resistance, double rbw)
        {
            if (MarkersEnabled.CurrentValue)
            {
                // Query each marker's configuration
                using (IEnumerator<IMarker> forEachMarker = Markers.GetEnumerator())
                {
                    while (forEachMarker.MoveNext())
                    {
                        // Declared inside the loop so each queued lambda captures its own marker.
                        IMarker marker = forEachMarker.Current;
                        // Each action is passed true, so the setter may combine it with the
                        // preceding action.
                        attributeSetter.AddAction(() => UpdateFromSourceChannel(marker), true);
                        attributeSetter.AddAction(() => marker.UpdateUnits(), true);
                        attributeSetter.AddAction(() => marker.RefreshPossibleSourceValues(), true);
                    }
                }
            }

            Units currentUnits = _frequencyDomainGraphSettings.FFTUnits.CurrentValue;
            Units previousUnits = _previousUnits;
            if (currentUnits != previousUnits)
            {
                // The excursion stays in dB unless the new units are voltage units; the threshold
                // always takes the new units.
                Units peakThresholdUnits = currentUnits;
                Units peakExcursionUnits = Units.Db;
                double peakThresholdValue = PeakThreshold.CurrentValue;
                double peakExcursionValue = PeakExcursion.CurrentValue;
                // Four cases: voltage to voltage converts both values; non-voltage to voltage
                // loads the voltage defaults; voltage to non-voltage loads the dB defaults,
                // converting the -80 dBV threshold into the new units; non-voltage to non-voltage
                // converts only the threshold, because the excursion is already in dB.
                if (FrequencyDomainGraphSettings.IsVoltageUnit(currentUnits))
                {
                    peakExcursionUnits = currentUnits;
                    if (FrequencyDomainGraphSettings.IsVoltageUnit(previousUnits))
                    {
                        peakThresholdValue = UnitConverterUtility.ConvertFFTAmplitudeUnits(previousUnits, currentUnits, PeakThreshold.CurrentValue, rmsRange, resistance, rbw);
                        peakExcursionValue = UnitConverterUtility.ConvertFFTAmplitudeUnits(previousUnits, currentUnits, PeakExcursion.CurrentValue, rmsRange, resistance, rbw);
                    }
                    else
                    {
                        peakThresholdValue = DefaultPeakThresholdV;
                        peakExcursionValue = UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.VoltsRMS, currentUnits, DefaultPeakExcursionV, rmsRange, resistance, rbw);
                    }
                }
                else if (FrequencyDomainGraphSettings.IsVoltageUnit(previousUnits))
                {
                    peakThresholdValue = UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.DbV, currentUnits, DefaultPeakThresholdDbV, rmsRange, resistance, rbw);
                    peakExcursionValue = DefaultPeakExcursionDb;
                }
                else if (previousUnits != Units.None) // the first time the FFT attributes are updated before the spectrum is initialized and _previousUnits==Units.None
                {
                    peakThresholdValue = UnitConverterUtility.ConvertFFTAmplitudeUnits(previousUnits, currentUnits, PeakThreshold.CurrentValue, rmsRange, resistance, rbw);
                }

                // Only captured locals are used inside the action, so updating _previousUnits
                // below before the setter runs does not change what it applies.
                attributeSetter.AddAction(() =>
                {
                    // The no-op converter is passed here; any value change comes from the
                    // assignments that follow.
                    PeakThreshold.ConvertUnits(previousUnits, peakThresholdUnits, UnitConverterUtility.NoopUnitConverter);
                    PeakExcursion.ConvertUnits(previousUnits, peakExcursionUnits, UnitConverterUtility.NoopUnitConverter);
                    // On the first update from Units.None the units are relabelled but the
                    // constructor defaults are kept, except that voltage units take the voltage
                    // defaults computed above.
                    if (previousUnits != Units.None || FrequencyDomainGraphSettings.IsVoltageUnit(currentUnits))
                    {
                        PeakThreshold.CurrentValue = peakThresholdValue;
                        PeakExcursion.CurrentValue = peakExcursionValue;
                    }
                }, true);
            }
            // Updated even when nothing was queued, so the next call compares against these units.
            _previousUnits = currentUnits;
        }

        #endregion

        /// <summary>
        /// Same path as UpdateConfiguration without the reset, except that each marker also
        /// re-reads its source channel with the current threshold and excursion.
        /// </summary>
        public void UpdateImmediateAttributes(double frequencyPerDivision, IEnumerable<IAttribute> changedDriverAttributes)
        {
            UpdateMarkerAttributes(frequencyPerDivision, changedDriverAttributes, true);
        }

        /// <summary>
        /// Runs whether or not MarkersEnabled is set, unlike the update methods.
        /// </summary>
        public void UpdateFromWaveform()
        {
            // Update each marker from the latest waveform data
            foreach (IMarker marker in Markers)
            {
                marker.UpdateFromWaveform();
            }
        }

        /// <summary>
        /// Reading ActiveMarkerIndex here creates the markers if needed; collection-level
        /// attributes come first, then each marker's attributes in creation order.
        /// </summary>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            List<IAttribute> synchronizedAttributes = new List<IAttribute>
            {
                MarkersEnabled,
                PeakThresholdEnabled,
                PeakThreshold,
                PeakExcursionEnabled,
                PeakExcursion,
                PeakSearchAction,
                ActiveMarkerIndex,
                NoPeakFoundFlag
            };

            // Collect each marker's synchronized attributes
            foreach (var marker in Markers)
            {
                synchronizedAttributes.AddRange(marker.CollectSynchronizedAttributes());
            }

            return synchronizedAttributes;
        }

        #region IConfigurationExchange

        /// <summary>
        /// The lexicon must be a BaseConfigurationLexicon, or the cast throws InvalidCastException.
        /// PeakSearchAction and NoPeakFoundFlag are not exchanged. Each marker's key is
        /// MarkerNumber formatted with its index, so marker 3 fills the first placeholder with 3.
        /// </summary>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            var baseLexicon = (BaseConfigurationLexicon)lexicon;
            lexicon.ExchangeConfiguration(container, ((BaseConfigurationLexicon)lexicon).ActiveMarkerIndex, ActiveMarkerIndex, export);
            lexicon.ExchangeConfiguration(container, ((BaseConfigurationLexicon)lexicon).MarkersEnabled, MarkersEnabled, export);
            lexicon.ExchangeConfiguration(container, ((BaseConfigurationLexicon)lexicon).PeakThresholdEnabled, PeakThresholdEnabled, export);
            lexicon.ExchangeConfiguration(container, ((BaseConfigurationLexicon)lexicon).PeakThreshold, PeakThreshold, export);
            lexicon.ExchangeConfiguration(container, ((BaseConfigurationLexicon)lexicon).PeakExcursionEnabled, PeakExcursionEnabled, export);
            lexicon.ExchangeConfiguration(container, ((BaseConfigurationLexicon)lexicon).PeakExcursion, PeakExcursion, export);

            foreach (IMarker marker in Markers)
            {
                baseLexicon.ExchangeConfiguration(container, string.Format(baseLexicon.MarkerNumber, marker.Index), marker, export);
            }
        }
        #endregion

        /// <summary>
        /// Returns a factory rather than a list, so each invocation builds new view-model
        /// attributes bound to the given instrument.
        /// </summary>
        public ViewModelAttributeListCreatorDelegate CreateDelegateForPeakSearchSettings(IInstrument instrument)
        {
            return () => new List<IViewModelAttribute>
            {
                PeakThresholdEnabled.CreateBooleanViewModelAttribute(instrument, null, Strings.PeakThresholdEnabled, BooleanControlType.CheckBox),
                PeakThreshold.CreateDoubleViewModelAttribute(instrument, null, Strings.PeakThreshold, NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.TextInput),
                PeakExcursionEnabled.CreateBooleanViewModelAttribute(instrument, null, Strings.PeakExcursionEnabled, BooleanControlType.CheckBox),
                PeakExcursion.CreateDoubleViewModelAttribute(instrument, null, Strings.PeakExcursion, NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.TextInput),
            };
        }

        /// <summary>
        /// Only IFFTChannel instances are kept and other channel types are skipped; every marker
        /// then refreshes its possible sources.
        /// </summary>
        public void OnChannelsAdded(IEnumerable<IChannel> channelsAdded)
        {
            foreach (var channel in channelsAdded.Where(channel => channel is IFFTChannel).Cast<IFFTChannel>())
            {
                _fftChannels.Add(channel);
            }
            RefreshPossibleSourceValues();
        }

        public void OnChannelsRemoved(IEnumerable<IChannel> channelsRemoved)
        {
            foreach (var channel in channelsRemoved.Where(channel => channel is IFFTChannel).Cast<IFFTChannel>())
            {
                _fftChannels.Remove(channel);
            }

            // Once the last FFT channel is removed, markers are switched off before the sources
            // refresh.
            if (!_fftChannels.Any())
            {
                MarkersEnabled.CurrentValue = false;
            }
            RefreshPossibleSourceValues();
        }

        /// <summary>
        /// First() throws on an empty list, so at least one marker must be created; the first
        /// marker's index becomes both the default and the previous active index.
        /// </summary>
        protected virtual IReadOnlyCollection<IMarker> CreateMarkers()
        {
            List<IMarker> markers = new List<IMarker>();
            // Passes indexes 0 through 11 to the new markers.
            for (uint i = 0; i < 12; i++)
            {
                // Create Marker
                var marker = new Marker(_fftChannels, i, _frequencyDomainGraphSettings) { MarkerObserver = this };
                // Add to marker collection
                markers.Add(marker);
            }
            var readOnlyMarkers = markers.AsReadOnly();
            _defaultActiveMarkerIndex = readOnlyMarkers.First().Index;
            _previousActiveMarkerIndex = _defaultActiveMarkerIndex;
            return readOnlyMarkers;
        }

        /// <summary>
        /// Allowing only MetricPrefix.None keeps values from being shown with a scaled metric
        /// prefix; the value is shown to five significant digits.
        /// </summary>
        private static DoubleValueFormatter GetThresholdValueFormatter(Units units)
        {
            return NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(UnitsFactory.CreateMetricUnits(units, new List<MetricPrefix>{ MetricPrefix.None }), PeakThresholdSignificantDigits, MetricValueFormat.ValueWithPrefix);
        }

        private static DoubleValueFormatter GetExcursionValueFormatter()
        {
            return NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(UnitsFactory.CreateMetricUnits(Units.Db, new List<MetricPrefix> { MetricPrefix.None }), PeakExcursionSignificantDigits, MetricValueFormat.ValueWithPrefix);
        }

        /// <summary>
        /// The range runs from the smallest to the largest marker index. Markers is read in the
        /// earlier arguments, and C# evaluates arguments left to right, so CreateMarkers has set
        /// _defaultActiveMarkerIndex before it is read.
        /// </summary>
        private IIntegerAttribute CreateActiveMarkerIndexAttribute()
        {
            return AttributeFactory.CreateIntegerAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MarkerCollection.ActiveMarkerIndex"),
                UnitsFactory.CreateIntegerUnits(Units.None),
                (long)Markers.Select(marker => marker.Index).Min(),
                (long)Markers.Select(marker => marker.Index).Max(),
                _defaultActiveMarkerIndex);
        }

        /// <summary>
        /// Setting ActiveMarkerIndex forces the markers and the index attribute to exist before
        /// each marker resets itself.
        /// </summary>
        private void ConfigureDefaults()
        {
            MarkersEnabled.CurrentValue = false;
            PeakThresholdEnabled.CurrentValue = true;
            PeakThreshold.CurrentValue = DefaultPeakThresholdDbV;
            PeakExcursionEnabled.CurrentValue = true;
            PeakExcursion.CurrentValue = DefaultPeakExcursionDb;
            ActiveMarkerIndex.CurrentValue = _defaultActiveMarkerIndex;

            foreach (IMarker marker in Markers)
            {
                marker.ConfigureDefaults();
            }
        }

        private void RefreshPossibleSourceValues()
        {
            // Refresh source channel values for each marker
            foreach (IMarker marker in Markers)
            {
                marker.RefreshPossibleSourceValues();
            }
        }

        /// <summary>
        /// A disabled threshold or excursion is passed as NaN; with the excursion off and a
        /// threshold of -80, the marker receives (-80, NaN).
        /// </summary>
        private void UpdateFromSourceChannel(IMarker marker)
        {
            var peakThreshold = PeakThresholdEnabled.CurrentValue ? PeakThreshold.CurrentValue : double.NaN;
            var peakExcursion = PeakExcursionEnabled.CurrentValue ? PeakExcursion.CurrentValue : double.NaN;
            marker.UpdateFromSourceChannel(peakThreshold, peakExcursion);
        }

        /// <summary>
        /// One-shot request: returns at once for None; otherwise it searches on the active marker
        /// and resets the action to None, so later updates do not repeat the search.
        /// </summary>
        private void SearchForPeak()
        {
            if (PeakSearchAction.CurrentValue == PeakSearch.None) { return; }

            var peakThreshold = PeakThresholdEnabled.CurrentValue ? PeakThreshold.CurrentValue : double.NaN;
            var peakExcursion = PeakExcursionEnabled.CurrentValue ? PeakExcursion.CurrentValue : double.NaN;

            ActiveMarker.SearchForPeak(PeakSearchAction.CurrentValue, peakThreshold, peakExcursion);
            PeakSearchAction.CurrentValue = PeakSearch.None;
        }

        private void ToggleNoPeakFoundFlag()
        {
            var noPeakFoundflag = NoPeakFoundFlag;
            noPeakFoundflag.CurrentValue = !noPeakFoundflag.CurrentValue;
        }

        /// <summary>
        /// Acts only when markers were just switched on or the active index just changed.
        /// </summary>
        private void EnableActiveMarkerIfDisabled(IEnumerable<IAttribute> changedDriverAttributes)
        {
            if (changedDriverAttributes.Contains(MarkersEnabled) || changedDriverAttributes.Contains(ActiveMarkerIndex))
            {
                if (MarkersEnabled.CurrentValue && !ActiveMarker.Enabled)
                {
                    // Checked before Enable, so it reflects only the other markers. If any is on,
                    // the newly enabled marker takes the source of the previously active one:
                    // switching from enabled marker 2 to disabled marker 5 gives marker 5 marker
                    // 2's source. If none is on, it takes the selected FFT channel name.
                    var hasAnyEnabled = Markers.Any(marker => marker.Enabled);

                    ActiveMarker.Enable();

                    // Set the new enabled marker to the source that the old one was set to
                    ActiveMarker.Source.CurrentValue = hasAnyEnabled ?
                        Markers.First(marker => marker.Index == _previousActiveMarkerIndex).Source.CurrentValue :
                        _selectedFFTChannelName.CurrentValue;
                }
            }
        }

        /// <summary>
        /// Does nothing while markers are off, which also leaves _previousActiveMarkerIndex
        /// unchanged.
        /// </summary>
        private void UpdateMarkerAttributes(double frequencyPerDivision, IEnumerable<IAttribute> changedDriverAttributes, bool updateFromSourceChannel)
        {
            if (!MarkersEnabled.CurrentValue)
            {
                return;
            }

            // Runs before the per-marker loop, so a newly enabled active marker goes through the
            // same per-marker steps in this pass.
            EnableActiveMarkerIfDisabled(changedDriverAttributes);

            // Update each marker's configuration and attributes.
            foreach (IMarker marker in Markers)
            {
                marker.UnsetFrequencyIfDisabled();
                marker.UpdateSource();
                if (updateFromSourceChannel)
                {
                    UpdateFromSourceChannel(marker);
                }
                marker.UpdateFrequencyInterval(frequencyPerDivision);
            }

            // Runs after the per-marker steps, so the search sees this pass's marker updates.
            SearchForPeak();

            // Bring active marker to the top of the stacking order in the chart
            if (changedDriverAttributes.Contains(ActiveMarkerIndex))
            {
                // _markers is used directly; it is non-null here because Markers was read above.
                ZIndexUtility.BringItemToFront(ActiveMarker, _markers);
            }

            // Recorded last, so EnableActiveMarkerIfDisabled in this pass still saw the earlier
            // index.
            _previousActiveMarkerIndex = ActiveMarkerIndex.CurrentValue;
        }

        /// <summary>
        /// Display names for PeakSearchAction values. Because the field is static, it is
        /// initialized before any instance field initializer reads it, even though it is declared
        /// last.
        /// </summary>
        private static readonly IDictionary<PeakSearch, string> _peakSearchStringNameForEnumValue =
            new Dictionary<PeakSearch, string>
            {
                {PeakSearch.None, nameof(PeakSearch.None)},
                {PeakSearch.HighestPeak, nameof(PeakSearch.HighestPeak)},
                {PeakSearch.NextHighestPeak, nameof(PeakSearch.NextHighestPeak)},
                {PeakSearch.NextPeakLeft, nameof(PeakSearch.NextPeakLeft)},
                {PeakSearch.NextPeakRight, nameof(PeakSearch.NextPeakRight)}
            };
    }
}
