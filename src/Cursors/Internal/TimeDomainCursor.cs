/*
 * Keeps one time-domain graph cursor's user-facing values (time and Y value) and its graph
 * positions in divisions consistent as timing, source and channel scaling change. Update drives
 * this: it refreshes the source, timing and vertical scaling from the source channel manager,
 * turns position edits into values, and then turns the values back into positions. It then saves
 * the current state as the baseline for the next call's change detection. When the trigger moves,
 * the time shifts by the same amount, so its offset from the trigger stays fixed. Configuration
 * import exchanges only the source, time and Y value, so a flag makes the next Update rebuild the
 * positions from them.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;
using NationalInstruments;
using NationalInstruments.Common;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Cursors.Internal
{
    /// <summary>
    /// Represents a time domain cursor.
    /// </summary>
    public class TimeDomainCursor : ITimeDomainCursor, IConfigurationExchange
    {
        /// <summary>
        /// The vertical graph units are defined such that -10 divisions is the top of the graph
        /// and +10 divisions is the bottom of the graph. However, we allow a little bit above
        /// this so that the Y-value can still be read back.
        /// </summary>
        private const double VerticalPositionLimit = 20000;

        /// <summary>
        /// Selects this cursor in every call to the source channel manager; Identifier.One also
        /// selects the negative DefaultPosition.
        /// </summary>
        private readonly Identifier cursorIdentifier;
        private readonly ITimeDomainSourceChannelManager cursorSourceManager;
        private readonly Units verticalUnits;
        /// <summary>
        /// Source reported by the manager during the current Update; it is compared with
        /// previousActualSource to detect a source change, which forces both the time and the Y
        /// value to be recomputed from positions.
        /// </summary>
        private string actualSource;
        private string previousActualSource;
        /// <summary>
        /// Starts as all-NaN until the first Update replaces it; TimeSinceTrigger and every
        /// position conversion read from it.
        /// </summary>
        private TimingInformation timingInfo = new TimingInformation(double.NaN, double.NaN, double.NaN, double.NaN, TimeOrigin.Unknown);
        private ChannelVerticalInformation channelVerticalInfo = new ChannelVerticalInformation(double.NaN, double.NaN, double.NaN);
        /// <summary>
        /// NaN means there is no baseline yet; UpdateTimingSettings then seeds it with the current
        /// trigger so the first trigger shift is zero.
        /// </summary>
        private double previousTriggerPosition = double.NaN;
        /// <summary>
        /// Positions saved at the end of each Update; a difference on the next call means the
        /// cursor was moved on the graph.
        /// </summary>
        private double previousHorizontalPosition = double.NaN;
        private double previousVerticalPosition = double.NaN;
        /// <summary>
        /// Set by a configuration import and cleared at the end of the next Update.
        /// </summary>
        private bool updatePositionsAfterConfigurationImport;

        /// <summary>
        /// Prefixes used by the Y value formatter; the time formatter builds an equal list inline.
        /// </summary>
        private readonly IEnumerable<MetricPrefix> supportedPrefixesForNumericAttributes = new List<MetricPrefix>() { MetricPrefix.Nano, MetricPrefix.Micro, MetricPrefix.Milli, MetricPrefix.None };

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeDomainCursor"/> class.
        /// </summary>
        /// <param name="cursorIdentifier">The cursor identifier associated with this cursor.</param>
        /// <param name="cursorSourceManager">The cursor source manager associated with this cursor.</param>
        /// <param name="verticalUnits">Vertical units for this cursor.</param>
        public TimeDomainCursor(Identifier cursorIdentifier, ITimeDomainSourceChannelManager cursorSourceManager, Units verticalUnits)
        {
            this.cursorIdentifier = cursorIdentifier;
            this.cursorSourceManager = cursorSourceManager;
            // Baseline so the first Update reports a source change only if the manager's answer
            // differs from this one.
            this.previousActualSource = cursorSourceManager.GetActualSource(cursorIdentifier);
            this.verticalUnits = verticalUnits;

            // Time is shown with 5 significant digits, scaled from nanoseconds up to plain
            // seconds.
            DoubleValueFormatter topValueFormatter = NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(
                UnitsFactory.CreateMetricUnits(
                    Units.Seconds,
                    new List<MetricPrefix>() { MetricPrefix.Nano, MetricPrefix.Micro, MetricPrefix.Milli, MetricPrefix.None }),
                5,
                MetricValueFormat.ValueWithPrefix);

            XValue = AttributeFactory.CreateDoubleAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource("Cursor.Time"), double.NegativeInfinity, double.PositiveInfinity, double.NaN, topValueFormatter);

            // The Y value uses 3 significant digits in the channel's vertical units.
            DoubleValueFormatter bottomValueFormatter = NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(
                UnitsFactory.CreateMetricUnits(verticalUnits, supportedPrefixesForNumericAttributes),
                3,
                MetricValueFormat.ValueWithPrefix);

            YValue = AttributeFactory.CreateDoubleAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource("Cursor.YValue"), double.NegativeInfinity, double.PositiveInfinity, double.NaN, bottomValueFormatter);
            // Read-only readback of the source channel's value at the cursor time, written by
            // UpdateReadbackValues.
            SourceMeasurementAtX = AttributeFactory.CreateDoubleAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.UpdateImmediately, new HelpSource("Cursor.SourceMeasurementAtTime"), double.NegativeInfinity, double.PositiveInfinity, double.NaN, NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(UnitsFactory.CreateMetricUnits(verticalUnits), 3));

            // Positions are in graph divisions. Horizontal is unbounded, vertical is clamped to
            // plus or minus VerticalPositionLimit, and the measurement position is read-only
            // because it is derived from the readback.
            HorizontalPosition = CreatePositionAttribute(Units.Divisions, "Cursor.HorizontalPosition", true, double.MinValue, double.MaxValue);
            VerticalPosition = CreatePositionAttribute(Units.Divisions, "Cursor.VerticalPosition", true, -VerticalPositionLimit, VerticalPositionLimit);
            VerticalPositionOfSourceMeasurementAtX = CreatePositionAttribute(Units.Divisions, "Cursor.VerticalPositionOfSourceMeasurementAtTime", false, double.MinValue, double.MaxValue);
        }

        /// <inheritdoc/>
        public IDoubleAttribute XValue { get; private set; }

        /// <inheritdoc/>
        public IDoubleAttribute YValue { get; private set; }

        /// <inheritdoc/>
        public IEnumAttribute<string> Source
        {
            get
            {
                return cursorSourceManager.GetSourceAttribute(cursorIdentifier);
            }
        }

        /// <inheritdoc/>
        public IDoubleAttribute SourceMeasurementAtX { get; private set; }

        /// <inheritdoc/>
        public IDoubleAttribute HorizontalPosition { get; private set; }

        /// <inheritdoc/>
        public IDoubleAttribute VerticalPosition { get; private set; }

        /// <inheritdoc/>
        public IDoubleAttribute VerticalPositionOfSourceMeasurementAtX { get; private set; }

        /// <inheritdoc/>
        public string Color
        {
            get
            {
                return cursorSourceManager.GetColor(cursorIdentifier);
            }
        }

        /// <inheritdoc/>
        public double DefaultPosition
        {
            get
            {
                // Cursor One is offset by -1 division from center and any other cursor by +1, so
                // two freshly centered cursors do not overlap.
                return cursorIdentifier == Identifier.One ? -1 : 1;
            }
        }

        private double TimeSinceTrigger
        {
            get
            {
                // Cursor time relative to the trigger; for example, an XValue of 3 ms with the
                // trigger at 1 ms gives 2 ms. This is the time used to sample the channel.
                return XValue.CurrentValue - timingInfo.TriggerPosition;
            }
        }

        /// <inheritdoc/>
        public void Update(TimingInformation timingInformation)
        {
            // Order matters: the source must be assigned and timing and vertical scaling refreshed
            // before any conversion below uses them.
            SetCursorSourceIfNotSet();
            UpdateTimingSettings(timingInformation);
            UpdateChannelVerticalSettings();
            actualSource = cursorSourceManager.GetActualSource(cursorIdentifier);

            // After an import, the imported source and trigger become the baseline, so the import
            // is not seen as a source change or trigger shift; positions are then rebuilt from the
            // imported time and Y value.
            if (updatePositionsAfterConfigurationImport)
            {
                previousActualSource = actualSource;
                previousTriggerPosition = timingInfo.TriggerPosition;

                UpdatePositionsFromTimeAndYValue();
            }

            // Position edits are turned into values first, so a drag on the graph wins; the values
            // are then converted back, so positions also follow trigger moves and clamping.
            CenterUnsetCursors();
            UpdateTimeAndYValueFromChangesToPositions();
            UpdatePositionsFromTimeAndYValue();
            UpdateReadbackValues();
            UpdateIntervalsForNumericTextboxScrolling();
            // Must run last so the next Update compares against the state this call produced.
            UpdatePreviousValuesAndResetFlags();
        }

        /// <inheritdoc/>
        public void UpdateReadbackValues()
        {
            // Samples the source channel at TimeSinceTrigger rather than at XValue, so the reading
            // is tied to the trigger-relative time.
            double value = cursorSourceManager.GetChannelValueAtTime(cursorIdentifier, TimeSinceTrigger, verticalUnits);
            UpdateSourceMeasurementAtTime(value);
            // Converts the sampled value to divisions so it can be marked on the plot at the
            // cursor.
            VerticalPositionOfSourceMeasurementAtX.CurrentValue = ConvertYValueToVerticalPosition(value);
        }

        /// <inheritdoc/>
        public void ConfigureDefaults()
        {
            // Resetting to NaN makes the next Update treat the cursor as unset: it auto-assigns a
            // source, reseeds the trigger baseline and centers the cursor.
            Source.CurrentValue = Constants.Cursors.SourceNotSet;
            XValue.CurrentValue = double.NaN;
            // Taken after the source is cleared, so the reset itself is not detected as a source
            // change.
            previousActualSource = cursorSourceManager.GetActualSource(cursorIdentifier);

            HorizontalPosition.CurrentValue = double.NaN;
            VerticalPosition.CurrentValue = double.NaN;
            previousHorizontalPosition = double.NaN;
            previousVerticalPosition = double.NaN;
            previousTriggerPosition = double.NaN;

            YValue.CurrentValue = double.NaN;
        }

        /// <inheritdoc/>
        public void OnEnabledOrModeChanged(bool newEnabled, Mode newMode)
        {
            bool timeIsAvailable, yValueIsAvailable, sourceMeasurementAtTimeIsAvailable;
            // X-only modes show the time and the source reading, the XY mode shows the time and Y
            // value, the Y-only mode shows only the Y value, and any other mode hides all three; a
            // disabled cursor hides everything.
            switch (newMode)
            {
                case Mode.MovesOnXAxis:
                case Mode.MovesOnXAxisAndTracksPlot:
                    timeIsAvailable = newEnabled;
                    yValueIsAvailable = false;
                    sourceMeasurementAtTimeIsAvailable = newEnabled;
                    break;
                case Mode.MovesOnXAndYAxes:
                    timeIsAvailable = newEnabled;
                    yValueIsAvailable = newEnabled;
                    sourceMeasurementAtTimeIsAvailable = false;
                    break;
                case Mode.MovesOnYAxis:
                    timeIsAvailable = false;
                    yValueIsAvailable = newEnabled;
                    sourceMeasurementAtTimeIsAvailable = false;
                    break;
                default:
                    timeIsAvailable = false;
                    yValueIsAvailable = false;
                    sourceMeasurementAtTimeIsAvailable = false;
                    break;
            }

            // Availability also gates updates: Update never recomputes or centers a value that is
            // not available.
            UpdateAttributeAvailability(XValue, timeIsAvailable);
            UpdateAttributeAvailability(YValue, yValueIsAvailable);
            UpdateAttributeAvailability(SourceMeasurementAtX, sourceMeasurementAtTimeIsAvailable);
        }

        /// <inheritdoc/>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // Source comes from the manager, so this list holds whatever attribute the manager
            // returns at call time.
            return new List<IAttribute>()
            {
                XValue, YValue, Source, SourceMeasurementAtX, HorizontalPosition, VerticalPosition, VerticalPositionOfSourceMeasurementAtX
            };
        }

        /// <inheritdoc/>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The lexicon must be a BaseConfigurationLexicon, or the cast throws
            // InvalidCastException.
            BaseConfigurationLexicon baseLexicon = (BaseConfigurationLexicon)lexicon;
            // Only the source, time and Y value are stored; positions are derived from them.
            lexicon.ExchangeConfiguration(container, baseLexicon.CursorSource, Source, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.CursorTime, XValue, export);
            lexicon.ExchangeConfiguration(container, baseLexicon.CursorYValue, YValue, export);

            // Positions are rebuilt on the next Update, which first refreshes timing and vertical
            // scaling.
            if (!export)
            {
                updatePositionsAfterConfigurationImport = true;
            }
        }

        private static IDoubleAttribute CreatePositionAttribute(Units units, string helpSourceString, bool isWritableByUser, double minimum, double maximum)
        {
            // Coercible so CoerceAndUpdateValue can clamp out-of-range positions; the initial
            // value NaN means unset.
            return AttributeFactory.CreateDoubleCoercibleAttribute(
                isWritableByUser ? AttributeAccessBehavior.AlwaysReadWrite : AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource(helpSourceString),
                UnitsFactory.CreateMetricUnits(units),
                minimum,
                maximum,
                double.NaN);
        }

        private static void UpdateAttributeAvailability(IAttribute attribute, bool available)
        {
            if (available)
            {
                attribute.MarkAvailable();
            }
            else
            {
                attribute.MarkNotAvailable();
            }
        }

        private void UpdateTimeAndYValueFromChangesToPositions()
        {
            // A source change refreshes both values, because the same positions map to different
            // values on another channel.
            bool sourceChanged = SourceChanged();
            bool verticalPositionChanged = VerticalPositionChanged();
            bool horizontalPositionChanged = HorizontalPositionChanged();
            bool needToUpdateYValue = sourceChanged || verticalPositionChanged;
            bool needToUpdateTime = sourceChanged || horizontalPositionChanged;

            if (needToUpdateYValue)
            {
                UpdateYValueFromVerticalPosition(VerticalPosition.CurrentValue);
            }

            if (needToUpdateTime)
            {
                // Without a source, the horizontal position is cleared to NaN before the time is
                // derived from it.
                if (actualSource == Constants.Cursors.SourceNotSet)
                {
                    HorizontalPosition.CurrentValue = double.NaN;
                }

                UpdateTimeFromHorizontalPosition(HorizontalPosition.CurrentValue);
            }
        }

        private void UpdateTimeFromHorizontalPosition(double newHorizontalPosition)
        {
            // Nothing is written while the time is hidden, so a hidden cursor keeps its last
            // position and time.
            if (XValue.Available)
            {
                // Clamps first, then derives the time from the stored position, so the time always
                // matches the position actually kept.
                HorizontalPosition.CoerceAndUpdateValue(newHorizontalPosition);
                XValue.CurrentValue = TimePositionConversionUtility.ConvertPositionToTime(timingInfo.TimeOrigin, HorizontalPosition.CurrentValue, timingInfo.TimePerDiv, timingInfo.FetchedAcquisitionTime);
            }
        }

        private void UpdateHorizontalPositionFromTime()
        {
            // Shifts the time by the trigger's movement since the last Update. Example: XValue 2
            // ms with the trigger moved from 0 to 1 ms gives 3 ms, which keeps the cursor 2 ms
            // after the trigger.
            double adjustedTime = XValue.CurrentValue + (timingInfo.TriggerPosition - previousTriggerPosition);
            double newHorizontalPosition = TimePositionConversionUtility.ConvertTimeToPosition(timingInfo.TimeOrigin, adjustedTime, timingInfo.TimePerDiv, timingInfo.FetchedAcquisitionTime);
            UpdateTimeFromHorizontalPosition(newHorizontalPosition);
        }

        private void UpdateYValueFromVerticalPosition(double newVerticalPosition)
        {
            // Same pattern as the horizontal case: clamp the position to plus or minus
            // VerticalPositionLimit, then derive the Y value from the kept position.
            if (YValue.Available)
            {
                VerticalPosition.CoerceAndUpdateValue(newVerticalPosition);
                YValue.CurrentValue = ConvertVerticalPositionToYValue(VerticalPosition.CurrentValue);
            }
        }

        private void UpdateVerticalPositionFromYValue()
        {
            // Y value to position and back again, so the value is clamped along with the position.
            double newVerticalPosition = ConvertYValueToVerticalPosition(YValue.CurrentValue);
            UpdateYValueFromVerticalPosition(newVerticalPosition);
        }

        private void UpdatePositionsFromTimeAndYValue()
        {
            UpdateHorizontalPositionFromTime();
            UpdateVerticalPositionFromYValue();
        }

        private void CenterUnsetCursors()
        {
            // Centers only when both the position and the value are NaN and the value is shown, so
            // a cursor with either one set keeps it.
            if (HorizontalValuesUnset())
            {
                CenterHorizontalCursor();
            }

            if (VerticalValuesUnset())
            {
                CenterVerticalCursor();
            }
        }

        private bool HorizontalValuesUnset()
        {
            return double.IsNaN(HorizontalPosition.CurrentValue) && IsAvailableAndNaN(XValue);
        }

        private bool VerticalValuesUnset()
        {
            return double.IsNaN(VerticalPosition.CurrentValue) && IsAvailableAndNaN(YValue);
        }

        private bool IsAvailableAndNaN(IDoubleAttribute attribute)
        {
            return attribute.Available && double.IsNaN(attribute.CurrentValue);
        }

        private void CenterHorizontalCursor()
        {
            // Converts the main graph's center time to divisions (5 ms at 1 ms/div gives 5),
            // converts that to time and back to a position, then adds the plus or minus one
            // division offset.
            double centerPosition = timingInfo.MainGraphCenterTime / timingInfo.TimePerDiv;
            double centerTime = TimePositionConversionUtility.ConvertPositionToTime(timingInfo.TimeOrigin, centerPosition, timingInfo.TimePerDiv, timingInfo.FetchedAcquisitionTime);
            double positionWithOffset = TimePositionConversionUtility.ConvertTimeToPosition(timingInfo.TimeOrigin, centerTime, timingInfo.TimePerDiv, timingInfo.FetchedAcquisitionTime) + DefaultPosition;
            UpdateTimeFromHorizontalPosition(positionWithOffset);
        }

        private void CenterVerticalCursor()
        {
            // Places the cursor one division to either side of the vertical center at 0 divisions.
            UpdateYValueFromVerticalPosition(DefaultPosition);
        }

        private void SetCursorSourceIfNotSet()
        {
            // Left to the manager; the chosen source shows up through GetActualSource later in
            // Update.
            if (Source.CurrentValue == Constants.Cursors.SourceNotSet)
            {
                cursorSourceManager.AutomaticallyAssignSource(cursorIdentifier);
            }
        }

        private void UpdateSourceMeasurementAtTime(double measurement)
        {
            if (double.IsNaN(measurement))
            {
                SourceMeasurementAtX.CurrentValue = 0;
            }

            SourceMeasurementAtX.CurrentValue = measurement;
        }

        private void UpdateTimingSettings(TimingInformation timingInformation)
        {
            timingInfo = timingInformation;
            // Only the first Update after construction or ConfigureDefaults seeds the baseline;
            // after that, UpdatePreviousValuesAndResetFlags keeps it current.
            if (double.IsNaN(previousTriggerPosition))
            {
                previousTriggerPosition = timingInfo.TriggerPosition;
            }
        }

        private void UpdateChannelVerticalSettings()
        {
            channelVerticalInfo = cursorSourceManager.GetChannelVerticalInformation(cursorIdentifier);
        }

        private void UpdateIntervalsForNumericTextboxScrolling()
        {
            // The scroll step is one twentieth of a division; for example, 1 ms/div gives 50 µs.
            XValue.Interval = timingInfo.TimePerDiv / 20;
            YValue.Interval = channelVerticalInfo.YUnitsPerDiv / 20;
        }

        private double ConvertYValueToVerticalPosition(double yValue)
        {
            // Y value to divisions: subtract the offset, divide by units per division, then add
            // the channel's position. Example: 1.5 V with a 0.5 V offset, 0.25 V/div and position
            // 0 gives 4 divisions; ConvertVerticalPositionToYValue reverses this.
            return ((yValue - channelVerticalInfo.VerticalOffset) / channelVerticalInfo.YUnitsPerDiv) + channelVerticalInfo.VerticalPosition;
        }

        private double ConvertVerticalPositionToYValue(double verticalPosition)
        {
            return ((verticalPosition - channelVerticalInfo.VerticalPosition) * channelVerticalInfo.YUnitsPerDiv) + channelVerticalInfo.VerticalOffset;
        }

        private bool SourceChanged()
        {
            return actualSource != previousActualSource;
        }

        /// <summary>
        /// NaN never equals NaN, so the second test keeps two NaN values from counting as a change.
        /// </summary>
        private bool HorizontalPositionChanged()
        {
            // If one is NaN and the other is not it should be considered a changed.
            return (HorizontalPosition.CurrentValue != previousHorizontalPosition) &&
                (!double.IsNaN(HorizontalPosition.CurrentValue) || !double.IsNaN(previousHorizontalPosition));
        }

        /// <summary>
        /// Same rule as HorizontalPositionChanged, applied to the vertical position.
        /// </summary>
        private bool VerticalPositionChanged()
        {
            // If one is NaN and the other is not it should be considered a changed.
            return (VerticalPosition.CurrentValue != previousVerticalPosition) &&
                (!double.IsNaN(VerticalPosition.CurrentValue) || !double.IsNaN(previousVerticalPosition));
        }

        private void UpdatePreviousValuesAndResetFlags()
        {
            // Also clears the import flag, so positions are rebuilt from imported values only
            // once.
            previousActualSource = actualSource;
            previousHorizontalPosition = HorizontalPosition.CurrentValue;
            previousVerticalPosition = VerticalPosition.CurrentValue;
            previousTriggerPosition = timingInfo.TriggerPosition;
            updatePositionsAfterConfigurationImport = false;
        }
    }
}
