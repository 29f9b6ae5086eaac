/*
 * Models one numbered spectrum marker as a set of observable attributes: a mode, a source channel
 * picked by name, a frequency, and a level read by interpolating the source channel's spectrum at
 * that frequency. Callers drive it through update methods. UpdateSource assigns the first channel
 * when none is assigned. UpdateFromSourceChannel places an unset marker on a peak (or mid-span),
 * then refreshes visibility, level and color. UpdateFromWaveform only refreshes visibility and
 * level. The source channel is looked up by name on every access, so a removed channel leaves the
 * marker unresolved until RefreshPossibleSourceValues resets Source to the unassigned key.
 */
using NationalInstruments.DataInfrastructure;
using NationalInstruments.InstrumentFramework.Converters;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Markers.Internal
{
    internal sealed class Marker : IMarker, IConfigurationExchange, IZIndexProvider
    {
        /// <summary>
        /// Color used when the marker has no usable source channel, and the value ConfigureDefaults
        /// restores.
        /// </summary>
        private const string UnassignedPlotColor = "#00FFFFFF";
        private const Markers.Mode DefaultMarkerMode = Markers.Mode.Off;
        /// <summary>
        /// Value held by Source when no channel is chosen. GetSupportedSourcesPairs includes it in
        /// every choice set, so assigning it is always valid.
        /// </summary>
        private static readonly string _unassignedKey = Constants.Markers.UnassignedKey;
        /// <summary>
        /// Only Off and Normal are offered as marker modes.
        /// </summary>
        private static readonly IDictionary<Markers.Mode, string> _enumValuePairsForMarkerMode = new Dictionary<Markers.Mode, string>
        {
            { Markers.Mode.Off, Resources.Strings.MarkerModeOff },
            { Markers.Mode.Normal, Resources.Strings.MarkerModeNormal },
        };

        /// <summary>
        /// Held by reference, so every name lookup sees the list's current contents.
        /// </summary>
        private readonly IReadOnlyList<IFFTChannel> _fftChannels;
        private readonly IFrequencyDomainGraphSettings _frequencyDomainGraphSettings;

        public Marker(
            IReadOnlyList<IFFTChannel> fftChannels,
            uint index,
            IFrequencyDomainGraphSettings frequencyDomainGraphSettings)
        {
            _fftChannels = fftChannels;
            _frequencyDomainGraphSettings = frequencyDomainGraphSettings;
            // Mode starts Off, so a new marker is disabled until Enable or a mode change.
            Mode = AttributeFactory.CreateEnumAttribute(
                    AttributeAccessBehavior.InactiveSessionReadOnly,
                    UpdateBehavior.UpdateImmediately,
                    new HelpSource("Marker.Mode"),
                    _enumValuePairsForMarkerMode,
                    DefaultMarkerMode);
            // Choices are built from the channels as they are at construction. Later channel
            // changes only show up after RefreshPossibleSourceValues.
            Source = AttributeFactory.CreateEnumAttribute(
                     AttributeAccessBehavior.InactiveSessionReadOnly,
                     UpdateBehavior.UpdateImmediately,
                     new HelpSource("Marker.Source"),
                     GetSupportedSourcesPairs(),
                     _unassignedKey);
            // Level is read-only, unbounded, and starts as NaN. It takes the graph's FFT units at
            // construction, and UpdateUnits reapplies them later.
            Level = AttributeFactory.CreateDoubleAttribute(
                    AttributeAccessBehavior.AlwaysReadOnly,
                    UpdateBehavior.UpdateImmediately,
                    new HelpSource("Marker.Level"),
                    UnitsFactory.CreateMetricUnits(frequencyDomainGraphSettings.FFTUnits.CurrentValue),
                    double.NegativeInfinity,
                    double.PositiveInfinity,
                    double.NaN);
            // Z-order defaults to the marker's own index within the range 0 to 11, so marker 3
            // starts at ZIndex 3.
            ZIndex = AttributeFactory.CreateIntegerAttribute(
                     AttributeAccessBehavior.AlwaysReadWrite,
                     UpdateBehavior.UpdateImmediately,
                     new HelpSource("Marker.ZIndex"),
                     UnitsFactory.CreateIntegerUnits(Units.None),
                     0,
                     11,
                     (long)index);
            Index = index;
        }

        public IEnumAttribute<Markers.Mode> Mode { get; }

        public IEnumAttribute<string> Source { get; }

        /// <summary>
        /// NaN marks the frequency as not yet placed, which TryPlaceMarkerIfUnset relies on. Values
        /// display with five significant digits and a hertz prefix.
        /// </summary>
        public IDoubleAttribute Frequency { get; } = AttributeFactory.CreateDoubleCoercibleAttribute(
            AttributeAccessBehavior.InactiveSessionReadOnly,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("Marker.Frequency"),
            minimum: 0,
            maximum: double.PositiveInfinity,
            value: double.NaN,
            valueFormatter: GetFrequencyValueFormatter());

        public IDoubleAttribute Level { get; }

        public IStringAttribute PlotColorOfSource { get; } = AttributeFactory.CreateStringAttribute(
            AttributeAccessBehavior.AlwaysReadOnly,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("Marker.PlotColorOfSource"),
            UnassignedPlotColor);

        public IIntegerAttribute ZIndex { get; }

        public IBooleanAttribute IsVisible { get; } = AttributeFactory.CreateBooleanAttribute(
            AttributeAccessBehavior.AlwaysReadWrite,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("Marker.IsVisible"),
            false);

        public uint Index { get; }

        /// <summary>
        /// The label is the bare number, so index 2 gives "2". Name adds the localized marker word
        /// before it.
        /// </summary>
        public string Label => Index.ToString();

        public string Name => $"{Resources.Strings.Marker} {Index}";

        public bool Enabled
        {
            get
            {
                // Any mode other than Off counts as enabled.
                return Mode.CurrentValue != Markers.Mode.Off;
            }
        }

        public IMarkerObserver MarkerObserver
        {
            get;
            set;
        }

        /// <summary>
        /// First channel whose name equals Source. It is null when Source holds the unassigned key
        /// or names a channel that no longer exists. It is recomputed on every read.
        /// </summary>
        private IFFTChannel SourceChannel => _fftChannels.FirstOrDefault(channel => channel.Name.CurrentValue == Source.CurrentValue);

        /// <summary>
        /// Restores the construction-time values of the mode, source, frequency, level and color
        /// attributes. ZIndex and IsVisible are left unchanged.
        /// </summary>
        public void ConfigureDefaults()
        {
            Mode.CurrentValue = DefaultMarkerMode;
            Source.CurrentValue = _unassignedKey;
            Frequency.CurrentValue = double.NaN;
            Level.CurrentValue = double.NaN;
            PlotColorOfSource.CurrentValue = UnassignedPlotColor;
        }

        /// <summary>
        /// A disabled marker loses its frequency here. After it is re-enabled, the next
        /// UpdateFromSourceChannel sees NaN and places it afresh.
        /// </summary>
        public void UnsetFrequencyIfDisabled()
        {
            if (!Enabled)
            {
                Frequency.CurrentValue = double.NaN;
            }
        }

        public void UpdateSource()
        {
            if (!Enabled)
            {
                return;
            }

            TryAssignSourceIfUnassigned();
        }

        public void UpdateFromSourceChannel(double threshold, double excursion)
        {
            var sourceChannel = SourceChannel;

            // Placement comes first so that UpdateVisibility and GetLevel below test the newly
            // chosen frequency, not NaN.
            if (Enabled && sourceChannel != null)
            {
                TryPlaceMarkerIfUnset(threshold, excursion);
            }
            UpdateVisibility();
            // A disabled marker gets a NaN level and returns early, so its color keeps its last
            // value.
            if (!Enabled)
            {
                Level.CurrentValue = double.NaN;
                return;
            }
            Level.CurrentValue = GetLevel(sourceChannel, Frequency.CurrentValue);
            // Falls back to the unassigned color when the source is missing or disabled, so the
            // marker does not keep a stale channel color.
            PlotColorOfSource.CurrentValue = sourceChannel == null || !sourceChannel.Enabled.CurrentValue ? UnassignedPlotColor : sourceChannel.PlotColor.CurrentValue;
        }

        /// <summary>
        /// Lighter refresh for new spectrum data: it neither places the marker nor changes its
        /// color.
        /// </summary>
        public void UpdateFromWaveform()
        {
            UpdateVisibility();
            if (!Enabled)
            {
                return;
            }
            Level.CurrentValue = GetLevel(SourceChannel, Frequency.CurrentValue);
        }

        public void UpdateFrequencyInterval(double frequencyPerDivision)
        {
            if (!Enabled)
            {
                return;
            }
            // The interval is one twentieth of a division: 1000 Hz per division gives 50 Hz.
            // Disabled markers keep their previous interval.
            Frequency.Interval = frequencyPerDivision / 10 / 2;
        }

        public void UpdateUnits()
        {
            var fftUnits = _frequencyDomainGraphSettings.FFTUnits.CurrentValue;
            Level.ConvertUnits(fftUnits, fftUnits, UnitConverterUtility.NoopUnitConverter);
        }

        public void SearchForPeak(
            PeakSearch peakSearchAction,
            double threshold,
            double excursion)
        {
            if (peakSearchAction == PeakSearch.None)
            {
                return;
            }

            var sourceChannel = SourceChannel;

            if (sourceChannel == null)
            {
                return;
            }

            // The marker's current frequency and level are passed to the channel along with the
            // requested search action.
            var point = sourceChannel.GetPeak(threshold, excursion, Frequency.CurrentValue, Level.CurrentValue, peakSearchAction);

            // An out-of-range result is reported to the observer, if one is set, and leaves the
            // marker where it is. A null point also leaves it unchanged, with no report.
            if (PeakSearchUtilities.IsPeakOutOfRangePoint(point))
            {
                MarkerObserver?.OnNoPeakFound();
                return;
            }

            if (point != null)
            {
                Frequency.CurrentValue = point.Frequency;
                Level.CurrentValue = point.Level;
            }
        }

        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // The derived Level, color and visibility attributes are listed alongside the
            // configurable ones.
            return new List<IAttribute> { Mode, Source, Frequency, Level, PlotColorOfSource, IsVisible, ZIndex };
        }

        public void ExchangeConfiguration(
            IConfigurationLexicon lexicon,
            Newtonsoft.Json.Linq.JContainer container,
            bool export)
        {
            // Only mode, source, frequency and ZIndex are exported or imported; level, color and
            // visibility are recomputed by the update methods. The direct cast throws
            // InvalidCastException for any other lexicon type.
            var baseConfigurationLexicon = (BaseConfigurationLexicon)lexicon;
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.MarkerType, Mode, export);
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.MarkerSource, Source, export);
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.MarkerFrequency, Frequency, export);
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.MarkerZIndex, ZIndex, export);
        }

        public void RefreshPossibleSourceValues()
        {
            // Source is reset before the choices are replaced. The new set always contains the
            // unassigned key, so the current value stays valid.
            var sourceChannelExists = _fftChannels.Any(fftChannel => fftChannel.Name.CurrentValue == Source.CurrentValue);
            if (!sourceChannelExists)
            {
                Source.CurrentValue = _unassignedKey;
            }
            Source.UpdateSupportedEnumValueInformationPairs(GetSupportedSourcesPairs());
        }

        public void Enable()
        {
            Mode.CurrentValue = Markers.Mode.Normal;
        }

        private static DoubleValueFormatter GetFrequencyValueFormatter()
        {
            return NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(
                UnitsFactory.CreateMetricUnits(Units.Hertz, Constants.UnitPrefixes.SupportedPrefixesForHertzAttributes.ToArray()),
                5,
                MetricValueFormat.ValueWithPrefix);
        }

        /// <summary>
        /// Returns NaN when the source is missing or disabled, the spectrum is empty, or the
        /// frequency lies outside the spectrum. Otherwise it interpolates between adjacent bins.
        /// </summary>
        private static double GetLevel(IFFTChannel sourceChannel, double frequency)
        {
            if (sourceChannel == null)
            {
                return double.NaN;
            }

            if (!sourceChannel.Enabled.CurrentValue)
            {
                return double.NaN;
            }

            var waveform = sourceChannel.Waveform.CurrentValue;

            if (waveform.SampleCount == 0)
            {
                return double.NaN;
            }

            if (!IsInsideWaveform(waveform, frequency))
            {
                return double.NaN;
            }

            var samples = waveform.GetBuffer(false);
            // Treats the frequency as an offset from the start frequency; with a start of 0 and a
            // 10 Hz increment, 25 Hz gives index 2.5.
            var frequencyIncrement = sourceChannel.Waveform.CurrentValue.FrequencyIncrement;
            var approximateIndex = (frequency - waveform.StartFrequency) / frequencyIncrement;

            return CalculateLevelValueBetweenAdjacentSamples(samples, approximateIndex);
        }

        private static double CalculateLevelValueBetweenAdjacentSamples(
            Buffer<double> samples,
            double approximateIndex)
        {
            // Truncation selects the lower bin. For index 2.5 with samples[2] = 10 and samples[3]
            // = 20, the result is 10 × 0.5 + 20 × 0.5 = 15. At the last bin there is no upper
            // neighbour, so that sample is returned as is. The index must be non-negative and in
            // range, which GetLevel ensures through IsInsideWaveform.
            var lowerIndex = (int)approximateIndex;
            var upperIndex = lowerIndex + 1;
            if (upperIndex >= samples.Count())
            {
                return samples[lowerIndex];
            }

            var upperIndexPortion = approximateIndex - lowerIndex;
            var lowerIndexPortion = 1 - upperIndexPortion;
            return (samples[lowerIndex] * lowerIndexPortion) + (samples[upperIndex] * upperIndexPortion);
        }

        private static bool IsInsideWaveform(Spectrum<double> spectrum, double frequency)
        {
            var minimumAllowedX = spectrum.StartFrequency;
            // The last bin is start + increment × (count − 1): a 100 Hz start, 10 Hz steps and 5
            // samples give 140 Hz. Both ends are inclusive. A NaN frequency fails both
            // comparisons, so an unplaced marker counts as outside.
            var maximumAllowedX = minimumAllowedX + (spectrum.FrequencyIncrement * (spectrum.SampleCount - 1));

            return minimumAllowedX <= frequency && frequency <= maximumAllowedX;
        }

        private IDictionary<string, IEnumValueInformation> GetSupportedSourcesPairs()
        {
            // The unassigned entry is hidden and disabled, so users cannot pick it, yet it stays a
            // legal value.
            var enumValueInformation = new EnumValueInformation()
            {
                ValueAsString = Constants.Markers.UnassignedSource,
                Enabled = false,
                Hidden = true
            };
            var dictionary = new Dictionary<string, IEnumValueInformation>
            {
                { _unassignedKey, enumValueInformation }
            };

            foreach (var fftChannel in _fftChannels)
            {
                var sourceEnumValueInformation = new EnumValueInformation()
                {
                    ValueAsString = fftChannel.Alias.CurrentValue,
                    Enabled = true,
                    Hidden = false
                };
                // Channel names are the keys and aliases the displayed text. Dictionary.Add throws
                // ArgumentException if two channels share a name, or if a name equals the
                // unassigned key.
                dictionary.Add(fftChannel.Name.CurrentValue, sourceEnumValueInformation);
            }
            return dictionary;
        }

        private void TryAssignSourceIfUnassigned()
        {
            // Assigns a channel only when none is assigned. An existing choice is kept even if
            // that channel is disabled.
            if (Source.CurrentValue == _unassignedKey && _fftChannels.Any())
            {
                Source.CurrentValue = _fftChannels.First().Name.CurrentValue;
            }
        }

        private void TryPlaceMarkerIfUnset(double threshold, double excursion)
        {
            // A frequency that is not NaN is already placed, so user-set or loaded positions are
            // never overwritten here.
            if (!double.IsNaN(Frequency.CurrentValue))
            {
                return;
            }
            var startFrequency = _frequencyDomainGraphSettings.Start.CurrentValue;
            var stopFrequency = _frequencyDomainGraphSettings.Stop.CurrentValue;

            // The marker's Index is passed as the peak rank within the graph's start-to-stop span.
            // When no peak qualifies, the marker goes mid-span: a start of 0 and a stop of 1000
            // give 500.
            var spectrumPoint = SourceChannel.GetNthHighestPeak(threshold, excursion, startFrequency, stopFrequency, Index);
            if (spectrumPoint == null)
            {
                var middleFrequency = (startFrequency + stopFrequency) / 2;
                Frequency.CurrentValue = middleFrequency;
            }
            else
            {
                Frequency.CurrentValue = spectrumPoint.Frequency;
            }
        }

        private void UpdateVisibility()
        {
            // Every condition must hold: the source exists, is enabled and plotted, and has
            // samples; the mode is not Off; and the frequency lies inside the spectrum. A NaN
            // frequency therefore makes the marker invisible.
            IsVisible.CurrentValue =
                (SourceChannel != null) &&
                SourceChannel.Enabled.CurrentValue &&
                SourceChannel.PlotVisible.CurrentValue &&
                SourceChannel.Waveform.CurrentValue.SampleCount > 0 &&
                (Mode.CurrentValue != Markers.Mode.Off) &&
                IsInsideWaveform(SourceChannel.Waveform.CurrentValue, Frequency.CurrentValue);
        }
    }
}
