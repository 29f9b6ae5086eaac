namespace NationalInstruments.InstrumentFramework
{
    #region Using Directives

    using Newtonsoft.Json.Linq;
    using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Axis;
    using NationalInstruments.InstrumentFramework.Controls;
    using NationalInstruments.InstrumentFramework.Converters;
    using NationalInstruments.InstrumentFramework.Resources;
    using NationalInstruments.Shell;

    #endregion

    /// <summary>
    /// Settings for a typical FFT display. This class includes attributes for all of the standard settings for an FFT-based graph. The settings include:
    /// <list type="bullet">
    ///    <item><description>FFT Units</description></item>
    ///    <item><description>Range (vertical extent of the graph from bottom to top)</description></item>
    ///    <item><description>Reference Level (top of the graph)</description></item>
    ///    <item><description>AutoScaleYAxis (sets the range of the graph such that all signals entirely on the screen)</description></item>
    ///    <item><description>Start</description></item>
    ///    <item><description>Stop</description></item>
    ///    <item><description>CenterFrequency</description></item>
    ///    <item><description>Span</description></item>
    ///    <item><description>FFT Scaling Units (linear or logarithmic)</description></item>
    ///    <item><description>RBW (resolution bandwidth)</description></item>
    /// </list>
    ///
    /// <see cref="QueryGraphSettings" /> is available to update all of the attributes in accordance with the rules necessary
    /// to manage dependencies between the units and the ranges and current values.
    /// </summary>
    public sealed class FrequencyDomainGraphSettings : IFrequencyDomainGraphSettings, IConfigurationExchange, IProvideAttributesCausingPersistenceClear, IProvideAttributesCausingAveragingReset
    {
        /// <summary>
        /// Constructs the <see cref="FrequencyDomainGraphSettings" /> object.
        /// <param name="sampleRate">The current sample rate.</param>
        /// <param name="recordLength">The current record length.</param>
        /// <param name="maxRmsRange">The maximum absolute range in volts in which the frontend is capable in the current session configuration. This is used to calculate conversions between V, V/rt(Hz), and dBm.</param>
        /// <param name="resistance">The resistance of the signal. Typically 50 Ohms. This is used to calculate conversions between V, V/rt(Hz), and dBm.</param>
        /// </summary>
        public FrequencyDomainGraphSettings(double sampleRate, long recordLength, double maxRmsRange, double resistance)
        {
            // Frequency attributes use five significant digits with Hertz metric prefixes. Start,
            // Stop, Span and CenterFrequency each get their own Duplicate of this formatter rather
            // than sharing one instance.
            var frequencyValueFormatter = NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(
                UnitsFactory.CreateMetricUnits(Units.Hertz, Constants.UnitPrefixes.SupportedPrefixesForHertzAttributes.ToArray()),
                5,
                MetricValueFormat.ValueWithPrefix);
            // FFTUnits must be created before Range and ReferenceLevel, because both read
            // FFTUnits.CurrentValue for their display units.
            FFTUnits = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("FFT.Units"),
                _fFTUnitsSupportedEnumValuePairs,
                _defaultFFTUnits);

            // Range has a floor of MinimumRange, so it can never be set to zero or below. That
            // keeps a zero-height amplitude axis out of the voltage units.
            Range = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("FFT.Range"),
                UnitsFactory.CreateMetricUnits(FFTUnits.CurrentValue),
                MinimumRange,
                double.PositiveInfinity,
                DefaultFFTAmplitudeRange);

            // The default reference level is the front end's full-scale RMS voltage converted into
            // the default units, with one bin width as the bandwidth. For example, at 1 MS/s and
            // 1000 samples the bandwidth is 1 kHz.
            _defaultReferenceLevel = UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.VoltsRMS, _defaultFFTUnits, maxRmsRange, maxRmsRange, resistance, sampleRate / recordLength);
            ReferenceLevel = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("FFT.ReferenceLevel"),
                UnitsFactory.CreateMetricUnits(FFTUnits.CurrentValue),
                double.NegativeInfinity,
                double.PositiveInfinity,
                _defaultReferenceLevel);

            // Drag and scroll steps are a fortieth of the sample rate. At 1 MS/s that is 25 kHz
            // per step.
            var graphSpacing = sampleRate / ScrollWheelGranularity / 2;  // constrain dragging to specific amount

            AutoScaleYAxis = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("FFT.AutoScaleYAxis"),
                false);

            // Start defaults to 0 Hz and may not go below 0.
            Start = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("FFT.Start"),
                0,
                double.PositiveInfinity,
                0,
                graphSpacing,
                frequencyValueFormatter);

            // Stop and Span both default to Nyquist, half the sample rate. CenterFrequency
            // defaults to half of that, so the whole available band is shown.
            _defaultSpan = ComputeMaxPossibleFrequency(sampleRate);
            Stop = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("FFT.Stop"),
                MinimumSpan,
                double.PositiveInfinity,
                _defaultSpan,
                graphSpacing,
                frequencyValueFormatter.Duplicate());

            Span = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("FFT.Span"),
                MinimumSpan,
                double.PositiveInfinity,
                Stop.CurrentValue,
                graphSpacing,
                frequencyValueFormatter.Duplicate());

            // The 0.5 Hz floor is half of MinimumSpan, the lowest centre a 1 Hz span starting at 0
            // can have.
            CenterFrequency = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("FFT.CenterFrequency"),
                0.5,
                double.PositiveInfinity,
                Stop.CurrentValue / 2,
                graphSpacing,
                frequencyValueFormatter.Duplicate());

            Scaling = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("FFT.Scaling"),
                _fFTScalingSupportedEnumValuePairs,
                ScaleKind.Linear);

            var supportedPrefixesForAttributesFormat = new List<MetricPrefix>()
            {
                MetricPrefix.Hecto,
                MetricPrefix.Kilo,
                MetricPrefix.Mega,
                MetricPrefix.Giga
            };
            var rbwFormat = NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(
                UnitsFactory.CreateMetricUnits(Units.Hertz, supportedPrefixesForAttributesFormat),
                5,
                MetricValueFormat.ValueWithPrefix);
            // RBW starts at one FFT bin width, sample rate divided by record length. Its limits
            // are replaced later from the driver's range in QueryGraphSettings.
            RBW = AttributeFactory.CreateDoubleCoercibleAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("FFT.RBW"),
                0,
                double.PositiveInfinity,
                ComputeRBW(sampleRate, recordLength),
                rbwFormat);
        }

        /// <summary> The attribute that specifies the units of the FFT graphs presented by the session. </summary>
        public IEnumAttribute<Units> FFTUnits { get; }

        /// <summary>
        /// The attribute that determines the range of the amplitude axis of the FFT graph. Increasing this will
        /// decrease the accuracy with which the signal can be represented by the fixed pixel grid between ReferenceLevel
        /// and ReferenceLevel-Range. Reducing this will reduce the range over which the signal can be plotted.
        /// </summary>
        public IDoubleAttribute Range { get; }

        /// <summary>
        /// The attribute that determines the magnitude of the top of the amplitude axis of the FFT graph. This can be
        /// thought of as the ceiling of the FFT graph.
        /// </summary>
        public IDoubleAttribute ReferenceLevel { get; }

        /// <summary>
        /// The attribute that determines whether the graph should be automatically scaled to fit the complete signal. If
        /// set, the magnitude of the reference level is set to the maximum of the signal after applying a headroom, and
        /// Range attribute is set to encompass the complete signal.
        /// </summary>
        public IBooleanAttribute AutoScaleYAxis { get; }

        /// <summary>
        /// The attribute that determines the lowest displayed frequency on the frequency axis of the FFT graph.
        /// Increasing or decreasing this attribute coerces the end of the axis to which it applied, but not the
        /// Stop attribute.To change the range of the graph while preserving the center and span of the selection, set
        /// the Span or CenterFrequency attribute.
        /// </summary>
        public IDoubleAttribute Start { get; }

        /// <summary>
        /// The attribute that determines the highest displayed frequency on the frequency axis of the FFT graph.
        /// Increasing or decreasing this attribute coerces the end of the axis to which it applied, but not the Start
        /// attribute. To change the range of the graph while preserving the center and span of the selection, set the
        /// Span or CenterFrequency attribute.
        /// </summary>
        public IDoubleAttribute Stop { get; }

        /// <summary>
        /// The attribute that determines the center frequency of the frequency axis of the FFT graph. Changing this
        /// attribute moved the selection to center on the new center frequency, but preserves its span, unless doing so
        /// would move the span outside the valid range. In that case, the center frequency is adjusted to keep the
        /// selection within the valid range, which results in a changed span.
        /// </summary>
        public IDoubleAttribute CenterFrequency { get; }

        /// <summary>
        /// The attribute that determines the span between the start and stop of the frequency axis of the FFT graph.
        /// This can be thought of as zoom level, as it centers on the center frequency, and increasing attribute
        /// decreases the amount of spectrum presented on the FFT graph, while decreasing this attribute increases the
        /// amount of spectrum presented on the FFT graph.
        /// </summary>
        public IDoubleAttribute Span { get; }

        /// <summary> The attribute that determines whether the amplitude axis will be presented in linear or log form. </summary>
        public IEnumAttribute<ScaleKind> Scaling { get; }

        /// <summary> The attribute that determines the resolution of an FFT - which bins it falls into. </summary>
        public IDoubleAttribute RBW { get; }

        /// <summary>
        /// Determines a <see cref="Units">Units</see> value represents a voltage unit.
        /// </summary>
        /// <param name="units">A <see cref="Units">Units</see> value.</param>
        /// <returns>Returns true if the indicated units is representative of a voltage units. </returns>
        public static bool IsVoltageUnit(Units units)
        {
            // The voltage units are the linear ones. Every other supported unit is a decibel scale
            // and is treated with dB rules: whole-number ceilings, fixed default ranges and tick
            // rounding.
            return (units == Units.VoltsRMS || units == Units.VoltsPerRootHertz);
        }

        /// <summary>
        /// This method queries the appropriate properties and sets all of the graph settings such that they are
        /// synchronized with current values of the attributes, as well as ranges when necessary.
        /// </summary>
        /// <param name="attributeSetter">The attribute setter.</param>
        /// <param name="fftChannels">The FFT channels.</param>
        /// <param name="recordLength">The record length.</param>
        /// <param name="rbwRange">The RBW range.</param>
        /// <param name="sampleRate">The sample rate.</param>
        /// <param name="maxRmsRange">The maximum absolute amplitude range in voltage Rms.</param>
        /// <param name="resistance">The resistance in Ohms of the connection.</param>
        /// <param name="fftChannelsExist">Specifies if there are valid FFT channels to query once this request is processed.</param>
        public void QueryGraphSettings(BatchedAttributeSetter attributeSetter, IEnumerable<IFFTChannel> fftChannels, long recordLength, IRange rbwRange, double sampleRate, double maxRmsRange, double resistance, bool fftChannelsExist)
        {
            // The actions below are queued on the batched setter, so they run in the order they
            // are added and after this method returns. Values captured here, such as rbw and
            // newRefLevel, are what those actions use.
            var rbw = ComputeRBW(sampleRate, recordLength);

            attributeSetter.AddAction(
                () =>
                {
                    RBW.UpdateRangeAndValue(rbw, rbwRange.Minimum, rbwRange.Maximum, RBW.Units);
                });

            attributeSetter.AddAction(
                () =>
                {
                    // The step interval must follow the value update, because it is derived from
                    // the new current value.
                    RBW.UpdateIntervalBasedOnCurrentValue();
                });

            // if the units have changed, refresh those units and update the ranges and current value so that they
            // match (as best as possible), but without invalidating the underlying/raw value
            if (_previousUnits != FFTUnits.CurrentValue)
            {
                var newUnits = FFTUnits.CurrentValue;
                var newRefLevel = ReferenceLevel.CurrentValue;
                // Full-scale-relative units have a hard ceiling of 0, so the reference level is
                // pinned there and its maximum is clamped to 0.
                if (newUnits == Units.DbFS)
                {
                    newRefLevel = 0.0;
                    attributeSetter.AddAction(
                        () =>
                        {
                            ReferenceLevel.UpdateRangeAndValue(newRefLevel, double.NegativeInfinity, 0.0, ReferenceLevel.Units);
                        });
                }
                else
                {
                    // Other units carry the current reference level across the change, so the top
                    // of the graph stays at the same physical amplitude.
                    newRefLevel = UnitConverterUtility.ConvertFFTAmplitudeUnits(_previousUnits, FFTUnits.CurrentValue, ReferenceLevel.CurrentValue, maxRmsRange, resistance, rbw);

                    attributeSetter.AddAction(
                        () =>
                        {
                            ReferenceLevel.UpdateRangeAndValue(newRefLevel, double.NegativeInfinity, double.PositiveInfinity, ReferenceLevel.Units);
                        });
                }

                attributeSetter.AddAction(
                    () =>
                    {
                        // Only the unit label changes here. The no-op converter leaves the numbers
                        // that were just converted untouched.
                        SetAttributeUnits(ReferenceLevel, newUnits);
                        SetAttributeUnits(Range, newUnits);
                    });

                if (IsVoltageUnit(_previousUnits) && !IsVoltageUnit(newUnits))
                {
                    // Moving from volts to dB would leave a voltage-sized range, so the default
                    // 120 range is restored instead.
                    attributeSetter.AddSetter(DefaultFFTAmplitudeRange, Range);
                }
                else if (IsVoltageUnit(newUnits))
                {
                    // In voltage units the range is set equal to the reference level, so the axis
                    // spans from 0 up to the reference level.
                    attributeSetter.AddSetter(newRefLevel, Range); // cannot allow to follow dBm logic below, since refLevel is arbitrarily set to 50 Ohms in converter, which may not match this session.
                }

                // Recording the units here means the conversion runs only once per units change.
                _previousUnits = newUnits;
            }

            attributeSetter.AddAction(
                () =>
                {
                    // A sample-rate change can move Nyquist, so the frequency limits are clamped
                    // before the step intervals are reset.
                    UpdateFrequencySettingsRanges(sampleRate);

                    var graphSpacing = sampleRate / ScrollWheelGranularity / 2; // constrain dragging to specific amount
                    Start.Interval = graphSpacing;
                    Stop.Interval = graphSpacing;
                    CenterFrequency.Interval = graphSpacing / 2; // seems a bit odd that this is different, but trying to preserve prior functionality
                    Span.Interval = graphSpacing;
                });

            // With no previous channels, or none now, amplitude and frequency are reset to full
            // scale and the full band. When channels appear again, they start from a known view.
            if (_noPreviousFFTChannels || !fftChannelsExist)
            {
                var dBmRefLevel = UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.VoltsRMS, FFTUnits.CurrentValue, maxRmsRange, maxRmsRange, resistance, rbw);
                if (FFTUnits.CurrentValue == Units.VoltsRMS)
                {
                    attributeSetter.AddSetter(dBmRefLevel, Range);
                }
                else if (FFTUnits.CurrentValue == Units.VoltsPerRootHertz)
                {
                    // The conversion above has already divided the RMS full scale by the square
                    // root of the bin width. At 100 Hz RBW that is a tenth of the volts value.
                    attributeSetter.AddSetter(dBmRefLevel, Range);
                }
                else
                {
                    // use ceiling and fixed range to mimic dBm for any other units (dBm, dBV, dBmV, dBFS, dBmPerHz, or whatever we come up with later).
                    var roundedRefLevel = Math.Ceiling(dBmRefLevel);
                    // dB units round the reference level up to a whole number and keep the current
                    // range.
                    attributeSetter.AddSetter(roundedRefLevel, ReferenceLevel);
                }

                var oldMaxFrequency = ComputeMaxPossibleFrequency(sampleRate);
                attributeSetter.AddSetter(0.0, Start);
                attributeSetter.AddSetter(oldMaxFrequency, Stop);
                attributeSetter.AddSetter(oldMaxFrequency / 2, CenterFrequency);
                attributeSetter.AddSetter(oldMaxFrequency, Span);
            }

            // This flag remembers whether channels were missing, so the reset above also happens
            // on the first query after channels return.
            _noPreviousFFTChannels = !fftChannelsExist;

            if (AutoScaleYAxis.CurrentValue)
            {
                attributeSetter.AddAction(
                    () =>
                    {
                        PerformAutoScaleYAxis(fftChannels, maxRmsRange, resistance, rbw);
                    });
                // Autoscale works as a one-shot command: it is cleared as soon as the scale action
                // has been queued.
                attributeSetter.AddSetter(false, AutoScaleYAxis);
            }
        }

        /// <summary>
        /// This immediately updates the graph settings with any changes made by the user via the UI, including only the
        /// attributes that can update immediately (since there are other update behaviors).
        /// </summary>
        /// <param name="changedDriverAttributes">The changed driver attributes.</param>
        /// <param name="fftChannels">The FFT channels.</param>
        /// <param name="range">The overall range.</param>
        /// <param name="resistance">The resistance in Ohms of the connection.</param>
        public void UpdateImmediateAttributes(IEnumerable<IAttribute> changedDriverAttributes, IEnumerable<IFFTChannel> fftChannels, double range, double resistance)
        {
            // Frequency values are re-derived from whichever of them the user changed, before any
            // autoscale.
            UpdateFrequencySettings(changedDriverAttributes);

            if (AutoScaleYAxis.CurrentValue)
            {
                PerformAutoScaleYAxis(fftChannels, range, resistance, RBW.CurrentValue);
                // Resetting the flag here makes autoscale happen once per request rather than
                // continuously.
                AutoScaleYAxis.CurrentValue = false;
            }
        }

        /// <summary> This sets all of the graph attributes to their default values. </summary>
        public void ConfigureDefaults()
        {
            FFTUnits.CurrentValue = _defaultFFTUnits;
            Range.CurrentValue = DefaultFFTAmplitudeRange;
            SetAttributeUnits(Range, _defaultFFTUnits);
            ReferenceLevel.CurrentValue = _defaultReferenceLevel;
            SetAttributeUnits(ReferenceLevel, _defaultFFTUnits);
            Scaling.CurrentValue = ScaleKind.Linear;
            _previousUnits = _defaultFFTUnits;

            // The ranges are computed for a sample rate of twice the default span, which makes
            // Nyquist equal the default span.
            UpdateFrequencySettingsRanges(_defaultSpan * 2);
            Start.CurrentValue = 0;
            Stop.CurrentValue = _defaultSpan;
            Span.CurrentValue = _defaultSpan;
            CenterFrequency.CurrentValue = _defaultSpan / 2;
        }

        /// <summary>
        /// The attributes this settings object puts into a set of synchronization for the purpose of querying and
        /// serializing.
        /// </summary>
        /// <returns> An enumerable of attributes that this settings object contains. </returns>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            return new List<IAttribute>()
            {
                FFTUnits,
                Range,
                ReferenceLevel,
                AutoScaleYAxis,
                Start,
                Stop,
                CenterFrequency,
                Span,
                Scaling,
                RBW
            };
        }

        /// <summary>
        /// Gets the attributes that, when changed, are likely to cause the FFT persisted values to no longer be
        /// appropriate, so that they can be cleared if the operator so desires.
        /// </summary>
        /// <returns>The attributes.</returns>
        public IEnumerable<IAttribute> CollectAttributesCausingPersistenceClear()
        {
            // The list is built once on first call, and the same instance is returned afterwards.
            if (!_attributesCausingPersistenceClear.Any())
            {
                _attributesCausingPersistenceClear.AddRange(new List<IAttribute>()
                {
                    FFTUnits,
                    Range,
                    ReferenceLevel,
                    AutoScaleYAxis,
                    Start,
                    Stop,
                    CenterFrequency,
                    Span,
                    Scaling,
                    RBW
                });
            }

            return _attributesCausingPersistenceClear;
        }

        /// <summary>
        /// Gets the attributes that, when changed, are likely to cause the FFT averaged values to no longer be
        /// appropriate, so that they can reset their averaging if the strategy so desires.
        /// </summary>
        /// <returns>The attributes.</returns>
        public IEnumerable<IAttribute> CollectAttributesCausingAveragingReset()
        {
            // Only RBW resets averaging. Display-only changes such as units or zoom keep the
            // averaged data.
            if (!_attributesCausingAveragingReset.Any())
            {
                _attributesCausingAveragingReset.AddRange(new List<IAttribute>()
                {
                    RBW
                });
            }

            return _attributesCausingAveragingReset;
        }

        /// <summary>
        /// Exchanges the configuration information of this object with the specified <see cref="IConfigurationLexicon" />.
        /// </summary>
        /// <param name="lexicon">The lexicon that manages the buckets in the container.</param>
        /// <param name="container">The container to be read from or written to.</param>
        /// <param name="export">If set to <c>true</c>, the configuration information from this object should be exported to
        /// the container; otherwise, the container should be imported into this object.</param>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The cast fails for any lexicon that is not a BaseConfigurationLexicon.
            var baseLexicon = (BaseConfigurationLexicon) lexicon;
            lexicon.ExchangeConfiguration(container, baseLexicon.FFTUnits, FFTUnits, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.FFTRange, Range, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.FFTReferenceLevel, ReferenceLevel, export);
            // Only Start and Stop are stored. Span and CenterFrequency are rebuilt from them on
            // import, and AutoScaleYAxis is not stored at all.
            lexicon.ExchangeConfiguration(container, baseLexicon.Start, Start, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.Stop, Stop, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.RBW, RBW, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.Scaling, Scaling, export);

            if (!export)
            {
                // On import, Span and CenterFrequency are derived from the imported Start and
                // Stop. Setting the unit labels and _previousUnits to the loaded units stops the
                // next query from converting the loaded values again.
                Span.CurrentValue = Stop.CurrentValue - Start.CurrentValue;
                CenterFrequency.CurrentValue = Start.CurrentValue + (Span.CurrentValue / 2);
                SetAttributeUnits(ReferenceLevel, FFTUnits.CurrentValue);
                SetAttributeUnits(Range, FFTUnits.CurrentValue);
                _previousUnits = FFTUnits.CurrentValue;
            }
        }

        private static void SetAttributeUnits(IDoubleAttribute attribute, Units newUnits)
        {
            attribute.ConvertUnits(newUnits, newUnits, UnitConverterUtility.NoopUnitConverter);
        }

        /// <summary>
        /// One FFT bin width. For example, 1 MS/s with 1000 samples gives 1 kHz. A recordLength of
        /// 0 gives infinity.
        /// </summary>
        private static double ComputeRBW(double sampleRate, double recordLength)
        {
            return sampleRate / recordLength;
        }

        private static double ComputeMaxPossibleFrequency(double sampleRate)
        {
            // The Nyquist frequency.
            return sampleRate / 2;
        }

        private void PerformAutoScaleYAxis(IEnumerable<IFFTChannel> fftChannels, double maxRmsRange, double resistance, double rbw)
        {
            // let's see all of the graphs that are actually visible to the user
            List<IFFTChannel> visibleFFTChannels = new List<IFFTChannel>();
            foreach (var fftChannel in fftChannels)
            {
                // Only enabled, visible channels that hold data count towards autoscale.
                if (fftChannel.Enabled.CurrentValue && fftChannel.PlotVisible.CurrentValue && fftChannel.Waveform.CurrentValue.GetData().Any())
                {
                    visibleFFTChannels.Add(fftChannel);
                }
            }

            // The starting ceiling is full scale in the current units. Headroom can lower it to
            // fit the data, but never raise it above full scale.
            var maxAmplitude = UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.VoltsRMS, FFTUnits.CurrentValue, maxRmsRange, maxRmsRange, resistance, rbw);
            var autoscaledRange = DefaultFFTAmplitudeRange;
            // NaN and infinite samples are dropped, for example a log of zero. Channels left with
            // no finite data are skipped, so Min and Max never see an empty set.
            var visibleDataSets = visibleFFTChannels.Select(channel => channel.Waveform.CurrentValue.GetData().Where(x => !double.IsNaN(x) && !double.IsInfinity(x)))
                                                    .Where(data => data.Any());
            if (visibleDataSets.Any())
            {
                var globalMinimum = visibleDataSets.Select(data => data.Min()).Min();
                var globalMaximum = visibleDataSets.Select(data => data.Max()).Max();

                // The spread is captured before the flat-signal widening below. A flat signal
                // therefore gets zero headroom, while its range still widens by MinimumRange.
                var diffDatMinims = globalMaximum - globalMinimum;

                // watch out for divide by zero issues with V or V/rt(Hz) - protect against it
                if (globalMaximum - globalMinimum == 0)
                {
                    globalMinimum -= MinimumRange;
                    globalMaximum += MinimumRange;
                }

                var headroom = diffDatMinims * HeadroomPercentage;
                // The ceiling is the lower of full scale and the data maximum plus 15% of the data
                // spread. For example, data from -80 to -20 gives a spread of 60 and a ceiling of
                // -11 when full scale is higher.
                maxAmplitude = MathUtility.CoerceIntoRange(double.NegativeInfinity, maxAmplitude, globalMaximum + headroom);
                // With no usable data, the range stays at the default of 120.
                autoscaledRange = maxAmplitude - globalMinimum;
            }

            if (FFTUnits.CurrentValue == Units.DbFS)
            {
                // In dBFS the ceiling is always 0, whatever the headroom works out to.
                maxAmplitude = 0;  // need to force due to headroom calculation being applied to 0
            }

            if (FFTUnits.CurrentValue == Units.VoltsRMS || FFTUnits.CurrentValue == Units.VoltsPerRootHertz)
            {
                // Voltage axes run from 0 up to the reference level, so the range equals the
                // reference level.
                autoscaledRange = maxAmplitude;
            }
            else
            {
                maxAmplitude = Math.Ceiling(maxAmplitude);
                // The range is rounded up to a whole multiple of the vertical division count, so
                // the ticks stay on round values. For example, 73 with 10 divisions becomes 80.
                autoscaledRange = Math.Ceiling(autoscaledRange / Constants.FFT.VerticalDivisions) * Constants.FFT.VerticalDivisions; // we want to keep the tick marks relatively steady, so we round
            }

            ReferenceLevel.CurrentValue = maxAmplitude;
            Range.CurrentValue = autoscaledRange;
        }

        private void UpdateFrequencySettings(IEnumerable<IAttribute> changedDriverAttributes)
        {
            // Span takes priority over CenterFrequency when both changed. A span change keeps the
            // span and slides the window back inside 0 to Nyquist, moving the centre.
            if (changedDriverAttributes.Contains(Span))
            {
                var newStart = CenterFrequency.CurrentValue - (Span.CurrentValue / 2);
                var newStop = newStart + Span.CurrentValue;

                if (newStart < 0)
                {
                    var difference = 0 - newStart;
                    newStart = 0;
                    newStop += difference; // preserve the span
                }

                if (newStop > Stop.Maximum)
                {
                    var difference = newStop - Stop.Maximum;
                    newStart -= difference; // preserve the span
                    newStop = Stop.Maximum;
                }

                CenterFrequency.CurrentValue = (newStart + newStop) / 2;
                Start.UpdateRangeAndValue(newStart, 0, newStop - 1, Start.Units);
                // Start and Stop limits stay at least 1 Hz apart, so Start is always below Stop.
                Stop.UpdateRangeAndValue(newStop, newStart + 1, Stop.Maximum, Stop.Units);
            }
            else if (changedDriverAttributes.Contains(CenterFrequency))
            {
                // A centre change keeps the centre and shrinks the window symmetrically at a band
                // edge, so the span changes.
                var newStart = CenterFrequency.CurrentValue - (Span.CurrentValue / 2);
                var newStop = newStart + Span.CurrentValue;

                if (newStart < 0)
                {
                    var difference = 0 - newStart;
                    newStart = 0;
                    // The window is shortened by the same amount at the far end. For example,
                    // centre 100 with span 400 gives a start of 0 and a stop of 200.
                    newStop -= difference; // preserve the center frequency
                }

                if (newStop > Stop.Maximum)
                {
                    var difference = newStop - Stop.Maximum;
                    newStart += difference; // preserve the center frequency
                    newStop = Stop.Maximum;
                }

                Span.CurrentValue = (newStop) - newStart;
                Start.UpdateRangeAndValue(newStart, 0, newStop - 1, Start.Units);
                Stop.UpdateRangeAndValue(newStop, newStart + 1, Stop.Maximum, Stop.Units);
            }
            else
            {
                // Otherwise Start or Stop was edited directly, and Span and CenterFrequency follow
                // from them.
                Span.CurrentValue = Stop.CurrentValue - Start.CurrentValue;
                CenterFrequency.CurrentValue = Start.CurrentValue + (Span.CurrentValue / 2);
                Start.UpdateRange(0, Stop.CurrentValue - 1, Start.Units);
                Stop.UpdateRange(Start.CurrentValue + 1, Stop.Maximum, Stop.Units);
            }
        }

        private void UpdateFrequencySettingsRanges(double sampleRate)
        {
            var maxFrequency = ComputeMaxPossibleFrequency(sampleRate);

            // max the oldStart out so it does not exceed the maximum stop
            var newStart = Start.CurrentValue > maxFrequency ? maxFrequency - 1 : Start.CurrentValue;

            // now if Stop is greater than what is permitted, max it out
            var newStop = Stop.CurrentValue > maxFrequency ? maxFrequency : Stop.CurrentValue;
            // Start is set before Stop, so Stop's lower limit uses the new Start.
            Start.UpdateRangeAndValue(newStart, 0, newStop - 1, Start.Units);
            Stop.UpdateRangeAndValue(newStop, newStart + 1, maxFrequency, Stop.Units);

            // The centre is kept half a minimum span inside each band edge.
            CenterFrequency.UpdateRangeAndValue((newStart + newStop) / 2, MinimumSpan / 2, maxFrequency - (MinimumSpan / 2), CenterFrequency.Units);
            Span.UpdateRangeAndValue(newStop - newStart, MinimumSpan, maxFrequency, Span.Units);
        }

        private static readonly IDictionary<Units, string> _fFTUnitsSupportedEnumValuePairs = new Dictionary<Units, string>()
        {
            { Units.VoltsRMS, Strings.Vrms },
            { Units.DbV, Strings.DbV },
            { Units.DbmV, Strings.DbmV },
            { Units.Dbm, Strings.Dbm },
            { Units.DbFS, Strings.DbFS },
            { Units.VoltsPerRootHertz, Strings.VoltsPerRootHertz },
            { Units.DbmPerHertz, Strings.DbmPerHz },
        };

        private static readonly IDictionary<ScaleKind, string> _fFTScalingSupportedEnumValuePairs = new Dictionary<ScaleKind, string>()
        {
            { ScaleKind.Linear, Strings.Linear },
            { ScaleKind.Logarithmic, Strings.Logarithmic },
        };

        /// <summary>
        /// dBV is the default units, used at construction, in ConfigureDefaults and as the starting
        /// value of _previousUnits.
        /// </summary>
        private static readonly Units _defaultFFTUnits = Units.DbV;

        /// <summary>The minimum allowable span in Hertz.</summary>
        public const double MinimumSpan = 1.0;

        /// <summary> The minimum range for the Y attribute should yield to avoid divide by zero complications </summary>
        private const double MinimumRange = 0.000000000001; // pico-scale for voltage Y axis.

        /// <summary>
        /// This is the divisor used for drag and scroll steps. The step is the sample rate divided
        /// by 20 and then by 2.
        /// </summary>
        private const int ScrollWheelGranularity = 20;

        /// <summary>
        /// The default range is used for dB units, and when there is no data to autoscale.
        /// </summary>
        private const double DefaultFFTAmplitudeRange = 120.0;

        /// <summary> The scaling factor applied when calculating the max headroom on amplitude auto scaling</summary>
        private const double HeadroomPercentage = 0.15;

        private readonly double _defaultReferenceLevel;
        private readonly double _defaultSpan;
        /// <summary>
        /// This starts false, so the first query does not force the full reset unless
        /// fftChannelsExist is false.
        /// </summary>
        private bool _noPreviousFFTChannels;
        private readonly IList<IAttribute> _attributesCausingPersistenceClear = new List<IAttribute>();
        private readonly IList<IAttribute> _attributesCausingAveragingReset = new List<IAttribute>();
        /// <summary>
        /// These are the units the reference level and range values are currently expressed in.
        /// They are compared with FFTUnits to detect a units change.
        /// </summary>
        private Units _previousUnits = _defaultFFTUnits;
    }
}
