using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DataInfrastructure;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    public sealed class Marker : IMarker, IConfigurationExchange
    {
        private const string UnassignedPlotColor = "#00FFFFFF";

        private static readonly string UnassignedKey = Constants.Markers.UnassignedKey;

        private const MarkerMode DefaultMarkerMode = MarkerMode.Off;

        private static readonly IDictionary<MarkerMode, string> EnumValuePairsForMarkerMode = new Dictionary<MarkerMode, string>
        {
            {MarkerMode.Off, Strings.MarkerModeOff},
            {MarkerMode.Normal, Strings.MarkerModeNormal}
        };

        private readonly IReadOnlyList<FFTChannel> fftChannels;

        private readonly IFrequencyDomainGraphSettings frequencyDomainGraphSettings;

        /// <summary>
        /// Initializes a new instance of the Marker class.
        /// </summary>
        /// <param name="fftChannels">All the FFT channels.</param>
        /// <param name="index">Index of current marker.</param>
        /// <param name="frequencyDomainGraphSettings">Settings of frequency sweep collection.</param>
        public Marker(IReadOnlyList<FFTChannel> fftChannels, uint index, IFrequencyDomainGraphSettings frequencyDomainGraphSettings)
        {
            this.fftChannels = fftChannels;
            this.frequencyDomainGraphSettings = frequencyDomainGraphSettings;
            // Mode and Source are created read-only while the session is inactive. Level is always
            // read-only because it is only ever computed.
            Mode = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Marker.Mode"),
                EnumValuePairsForMarkerMode,
                DefaultMarkerMode);
            Source = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Marker.Source"),
                GetSupportedSourcesPairs(),
                UnassignedKey);
            // The units of Level follow the graph settings at construction. UpdateUnits keeps them
            // in step afterwards.
            Level = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Marker.Level"),
                UnitsFactory.CreateMetricUnits(frequencyDomainGraphSettings.FFTUnits.CurrentValue),
                double.NegativeInfinity,
                double.PositiveInfinity,
                double.NaN);
            Index = index;
        }

        /// <summary>
        /// Gets the Mode for the marker.
        /// </summary>
        public IEnumAttribute<MarkerMode> Mode { get; }

        /// <summary>
        /// Gets the Source for the marker.
        /// </summary>
        public IEnumAttribute<string> Source { get; }

        /// <summary>
        /// Gets the Frequency of the marker.
        /// </summary>
        public IDoubleAttribute Frequency { get; } = AttributeFactory.CreateDoubleCoercibleAttribute(
            AttributeAccessBehavior.InactiveSessionReadOnly,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("Marker.Frequency"),
            0,
            double.PositiveInfinity,
            double.NaN,
            GetFrequencyValueFormatter());

        /// <summary>
        /// Gets the Level of the marker.
        /// </summary>
        public IDoubleAttribute Level { get; }

        /// <summary>
        /// Gets the IsVisible of the marker.
        /// </summary>
        public IBooleanAttribute IsVisible { get; } = AttributeFactory.CreateBooleanAttribute(
            AttributeAccessBehavior.AlwaysReadWrite,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("Marker.IsVisible"),
            false);

        /// <summary>
        /// Gets the plot color of the source channel of the marker.
        /// </summary>
        public IStringAttribute PlotColorOfSource { get; } = AttributeFactory.CreateStringAttribute(
            AttributeAccessBehavior.AlwaysReadOnly,
            UpdateBehavior.UpdateImmediately,
            new HelpSource("Marker.PlotColorOfSource"),
            UnassignedPlotColor);

        /// <summary>
        /// Gets the index of the current marker.
        /// </summary>
        public uint Index { get; }

        /// <summary>
        /// Gets the label of the current marker in string.
        /// </summary>
        public string Label => Index.ToString();

        /// <summary>
        /// Gets the name of the current marker.
        /// </summary>
        public string Name => $"{Strings.Marker} {Index}";

        /// <summary>
        /// Gets the source channel of the current marker.
        /// </summary>
        public FFTChannel SourceChannel => fftChannels.FirstOrDefault(channel => channel.Name.CurrentValue == Source.CurrentValue);

        /// <summary>
        /// Gets a value indicating whether the current marker is enabled.
        /// </summary>
        public bool Enabled => Mode.CurrentValue != MarkerMode.Off;

        /// <summary>
        /// Gets or sets the MarkerObserver.
        /// </summary>
        public IMarkerObserver MarkerObserver { get; set; }

        /// <summary>
        /// Method to configure defaults.
        /// </summary>
        public void ConfigureDefaults()
        {
            // A NaN frequency makes the next UpdateFromSourceChannel place the marker again.
            Mode.CurrentValue = DefaultMarkerMode;
            Source.CurrentValue = UnassignedKey;
            Frequency.CurrentValue = double.NaN;
            Level.CurrentValue = double.NaN;
            PlotColorOfSource.CurrentValue = UnassignedPlotColor;
        }

        /// <summary>
        /// Method to unset frequency if disabled.
        /// </summary>
        public void UnsetFrequencyIfDisabled()
        {
            // Clearing the frequency of a disabled marker makes it get placed again when it is
            // next enabled.
            if (!Enabled)
            {
                Frequency.CurrentValue = double.NaN;
            }
        }

        /// <summary>
        /// Method to update source.
        /// </summary>
        public void UpdateSource()
        {
            // Only enabled markers claim a channel. A disabled marker keeps the unassigned source.
            if (!Enabled)
            {
                return;
            }

            TryAssignSourceIfUnassigned();
        }

        /// <summary>
        /// Method to update data from source channel.
        /// </summary>
        /// <param name="threshold">Threshold defined by user.</param>
        /// <param name="excursion">Excursion defined by user.</param>
        public void UpdateFromSourceChannel(double threshold, double excursion)
        {
            var channel = SourceChannel;
            // Placement runs before the visibility update because visibility depends on Frequency.
            // A still-NaN frequency would otherwise mark the marker hidden for this update.
            if (Enabled && channel != null)
            {
                TryPlaceMarkerIfUnset(channel, threshold, excursion);
            }

            UpdateVisibility(channel);

            // A disabled marker always reports a NaN level. Its plot color is then left at
            // whatever it was last set to.
            if (!Enabled)
            {
                Level.CurrentValue = double.NaN;
                return;
            }

            Level.CurrentValue = GetLevel(channel, Frequency.CurrentValue);
            // Without an enabled source channel the color falls back to the transparent unassigned
            // value.
            PlotColorOfSource.CurrentValue = (channel != null && channel.Enabled.CurrentValue) ? channel.PlotColor.CurrentValue : UnassignedPlotColor;
        }

        /// <summary>
        /// Method to update FFT info from source channel waveform.
        /// </summary>
        public void UpdateFromWaveform()
        {
            var channel = SourceChannel;
            UpdateVisibility(channel);

            if (!Enabled)
            {
                return;
            }

            Level.CurrentValue = GetLevel(channel, Frequency.CurrentValue);
        }

        /// <summary>
        /// Method to update the frequency interval from the frequency per division.
        /// </summary>
        public void UpdateFrequencyInterval(double frequencyPerDivision)
        {
            if (!Enabled)
            {
                return;
            }

            // The frequency step is one twentieth of a division. For example, 1 kHz per division
            // gives a 50 Hz step.
            Frequency.Interval = frequencyPerDivision / 20.0;
        }

        /// <summary>
        /// Method to update level value according to frequency domain graph settings.
        /// </summary>
        public void UpdateUnits()
        {
            var units = frequencyDomainGraphSettings.FFTUnits.CurrentValue;
            // The same units are passed on both sides with a no-op converter. This relabels Level
            // with the graph's current units without changing its numeric value.
            Level.ConvertUnits(units, units, UnitConverterUtility.NoopUnitConverter);
        }

        /// <summary>
        /// Method to search for peak.
        /// </summary>
        /// <param name="peakSearchAction">Peak search action.</param>
        /// <param name="threshold">Value to set the threshold below which peak excursions will not be found.</param>
        /// <param name="excursion">Value to set the change in amplitude required before and after a peak.</param>
        public void SearchForPeak(PeakSearch peakSearchAction, double threshold, double excursion)
        {
            if (peakSearchAction == PeakSearch.None)
            {
                return;
            }

            var channel = SourceChannel;
            // Without a source channel, a peak search does nothing and the observer is not
            // notified.
            if (channel == null)
            {
                return;
            }

            var measurementResult = channel.GetPeak(threshold, excursion, Frequency.CurrentValue, Level.CurrentValue, peakSearchAction);
            // An out-of-range result is reported to the observer, and Frequency and Level are left
            // unchanged.
            if (PeakSearchUtilities.IsPeakOutOfRangePoint(measurementResult))
            {
                MarkerObserver?.OnNoPeakFound();
                return;
            }

            // A null result also leaves the marker where it was.
            if (measurementResult != null)
            {
                Frequency.CurrentValue = measurementResult.Frequency;
                Level.CurrentValue = measurementResult.Level;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            return new List<IAttribute>()
            {
                Mode, Source, Frequency, Level, PlotColorOfSource, IsVisible
            };
        }

        /// <inheritdoc/>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The cast throws InvalidCastException for any lexicon that is not a
            // BaseConfigurationLexicon.
            var baseConfigurationLexicon = (BaseConfigurationLexicon)lexicon;
            // Only Mode, Source and Frequency are saved or loaded. Level, color and visibility are
            // recomputed from the source channel.
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.MarkerType, Mode, export);
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.MarkerSource, Source, export);
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.MarkerFrequency, Frequency, export);
        }

        /// <summary>
        /// Method to refresh Possible Source Values.
        /// </summary>
        public void RefreshPossibleSourceValues()
        {
            // The source is reset to unassigned before the supported pairs are replaced. This
            // keeps the current value among the allowed values once a channel has been removed or
            // renamed.
            if (fftChannels.Any(fftChannel => fftChannel.Name.CurrentValue == Source.CurrentValue) == false)
            {
                Source.CurrentValue = UnassignedKey;
            }

            Source.UpdateSupportedEnumValueInformationPairs(GetSupportedSourcesPairs());
        }

        /// <summary>
        /// Method to turn on marker.
        /// </summary>
        public void Enable()
        {
            Mode.CurrentValue = MarkerMode.Normal;
        }

        private static DoubleValueFormatter GetFrequencyValueFormatter()
        {
            return NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(
                UnitsFactory.CreateMetricUnits(Units.Hertz, Constants.UnitPrefixes.SupportedPrefixesForHertzAttributes.ToArray()),
                maximumFractionalDigitsToUse: 5,
                valueFormat: MetricValueFormat.ValueWithPrefix);
        }

        /// <summary>
        /// The unassigned entry is always present but disabled and hidden, so it can be held as a
        /// value without being offered for selection. Dictionary.Add throws if two channels share a
        /// name, or if a channel name equals UnassignedKey.
        /// </summary>
        private IDictionary<string, IEnumValueInformation> GetSupportedSourcesPairs()
        {
            var unassignedValuePair = new EnumValueInformation
            {
                ValueAsString = Constants.Markers.UnassignedSource,
                Enabled = false,
                Hidden = true
            };

            var sourcesPairs = new Dictionary<string, IEnumValueInformation>
            {
                { UnassignedKey, unassignedValuePair }
            };

            foreach (var fftChannel in fftChannels)
            {
                var sourcesValuePair = new EnumValueInformation
                {
                    ValueAsString = fftChannel.Alias.CurrentValue,
                    Enabled = true,
                    Hidden = false
                };

                sourcesPairs.Add(fftChannel.Name.CurrentValue, sourcesValuePair);
            }

            return sourcesPairs;
        }

        /// <summary>
        /// NaN stands for "no level" in every case where there is no enabled source, no samples, or
        /// a frequency outside the span.
        /// </summary>
        private static double GetLevel(FFTChannel sourceChannel, double frequency)
        {
            if (sourceChannel == null)
            {
                return double.NaN;
            }

            if (!sourceChannel.Enabled.CurrentValue)
            {
                return double.NaN;
            }

            var spectrum = sourceChannel.Waveform.CurrentValue;
            if (spectrum.SampleCount == 0)
            {
                return double.NaN;
            }

            // Rejects frequencies outside the sampled span before indexing, so the buffer is never
            // read out of range for frequencies in that span.
            if (!IsInsideWaveform(spectrum, frequency))
            {
                return double.NaN;
            }

            var spectrumValues = spectrum.GetBuffer(false);
            var frequencyIncrement = sourceChannel.Waveform.CurrentValue.FrequencyIncrement;
            // Converts the frequency into a fractional sample position relative to the start frequency.
            // For example, 1000 Hz with a 0 Hz start and a 10 Hz increment gives index 100.0.
            var approximateIndex = (frequency - spectrum.StartFrequency) / frequencyIncrement;
            return CalculateLevelValueBetweenAdjacentSamples(spectrumValues, approximateIndex);
        }

        /// <summary>
        /// Linear interpolation between the two samples around a fractional index. For example,
        /// index 2.25 gives 0.75 × samples[2] + 0.25 × samples[3]. The cast truncates toward zero,
        /// which acts as a floor here because callers pass non-negative indexes.
        /// </summary>
        private static double CalculateLevelValueBetweenAdjacentSamples(Buffer<double> samples, double approximateIndex)
        {
            var floorIndex = (int)approximateIndex;
            var upperIndex = floorIndex + 1;

            // At the last sample there is no upper neighbour, so that sample's value is returned
            // as is. With 5 samples and index 4.0, samples[4] is returned.
            if (upperIndex >= samples.Count())
            {
                return samples[floorIndex];
            }

            var diff = approximateIndex - floorIndex;
            var floorIndexWeighting = 1.0 - diff;
            return samples[floorIndex] * floorIndexWeighting + samples[upperIndex] * diff;
        }

        private static bool IsInsideWaveform(Spectrum<double> spectrum, double frequency)
        {
            var start = spectrum.StartFrequency;
            // The last sample sits at start + increment × (count − 1). For example, start 0,
            // increment 10 and 101 samples give a stop of 1000. A NaN frequency fails both
            // comparisons, so an unset marker always counts as outside.
            var stop = start + spectrum.FrequencyIncrement * (spectrum.SampleCount - 1);
            return start <= frequency && frequency <= stop;
        }

        private void TryAssignSourceIfUnassigned()
        {
            // The first channel is taken only while the source is unassigned and at least one
            // channel exists. An empty channel list leaves the source unassigned.
            if (Source.CurrentValue == UnassignedKey && fftChannels.Any())
            {
                Source.CurrentValue = fftChannels.First().Name.CurrentValue;
            }
        }

        /// <summary>
        /// Placement happens only while Frequency is NaN, so a user-chosen frequency is never
        /// overwritten. The marker's Index selects which peak to use, so markers 1, 2 and 3 land on
        /// different peaks. When no peak is found, the marker is placed mid-span: a start of 0 and
        /// a stop of 10 kHz give 5 kHz.
        /// </summary>
        private void TryPlaceMarkerIfUnset(FFTChannel sourceChannel, double threshold, double excursion)
        {
            if (!double.IsNaN(Frequency.CurrentValue))
            {
                return;
            }

            var frequencyStart = frequencyDomainGraphSettings.Start.CurrentValue;
            var frequencyStop = frequencyDomainGraphSettings.Stop.CurrentValue;
            var peakPoint = sourceChannel.GetNthHighestPeak(threshold, excursion, frequencyStart, frequencyStop, Index);
            if (peakPoint == null)
            {
                var frequencyMiddle = (frequencyStart + frequencyStop) / 2.0;
                Frequency.CurrentValue = frequencyMiddle;
                return;
            }

            Frequency.CurrentValue = peakPoint.Frequency;
        }

        private void UpdateVisibility(FFTChannel sourceChannel)
        {
            // The marker is visible only when every condition holds. That includes a frequency
            // inside the sampled span, so a NaN frequency always hides it.
            IsVisible.CurrentValue = sourceChannel != null && sourceChannel.Enabled.CurrentValue && sourceChannel.PlotVisible.CurrentValue
                                  && sourceChannel.Waveform.CurrentValue.SampleCount > 0 && Mode.CurrentValue != MarkerMode.Off
                                  && IsInsideWaveform(sourceChannel.Waveform.CurrentValue, Frequency.CurrentValue);
        }
    }
}
