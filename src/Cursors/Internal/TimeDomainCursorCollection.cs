/*
 * Keeps two time-domain cursors that share one enabled flag and one mode, and derives from them
 * the distance between their positions (DeltaX), its reciprocal (InverseOfDeltaX) and their
 * vertical difference (DeltaY). Channel add, remove and query events go to the source channel
 * manager, which both cursors use to read their source channels. Update moves the cursors and
 * recomputes all measurements, while OnNewFetchCompleted only refreshes readbacks and DeltaY. The
 * fields _previousEnabled and _previousMode remember what the cursors were last told, so a cursor
 * is notified only when the enabled flag or the mode actually changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.Cursors.Internal
{
    internal class TimeDomainCursorCollection : ITimeDomainCursorCollection
    {
        /// <summary>
        /// These defaults seed the attributes when they are created and are applied again by
        /// ConfigureDefaults.
        /// </summary>
        private const bool DefaultEnable = false;
        private const Mode DefaultMode = NationalInstruments.InstrumentFramework.Cursors.Mode.MovesOnXAxis;
        /// <summary>
        /// NaN marks a measurement that has not been computed.
        /// </summary>
        private const double DefaultMeasurementValue = double.NaN;

        private readonly Units _yAxisUnits;
        private readonly IDictionary<Mode, string> _modeToStringDictionary;
        /// <summary>
        /// Only Volts and Amps are mapped, so yAxisUnits must be one of them; any other unit makes
        /// the lookup in CreateModeToStringDictionary throw KeyNotFoundException during
        /// construction.
        /// </summary>
        private readonly IDictionary<Units, string> _unitsToStringDictionary = new Dictionary<Units, string>
                                                                               {
                                                                                   {Units.Volts, Resources.Strings.CursorModeVoltage},
                                                                                   {Units.Amps, Resources.Strings.CursorModeCurrent},
                                                                               };
        /// <summary>
        /// Created on first access through CursorOne and CursorTwo.
        /// </summary>
        private ITimeDomainCursor _cursorOne;
        private ITimeDomainCursor _cursorTwo;
        /// <summary>
        /// These start from the attributes' initial values, so the first call to
        /// OnCursorsEnabledOrModeChanged with those same defaults does nothing.
        /// </summary>
        private bool _previousEnabled;
        private Mode _previousMode;

        /// <summary>
        /// The order matters: _yAxisUnits must be set before CreateModeToStringDictionary reads it,
        /// and that dictionary must exist before CreateModeAttribute filters it.
        /// </summary>
        public TimeDomainCursorCollection(ISet<Mode> setOfSupportedModes, Units yAxisUnits, Func<ITimeDomainChannel, bool> isChannelAvailableAsCursorSource)
        {
            _yAxisUnits = yAxisUnits;
            _modeToStringDictionary = CreateModeToStringDictionary();

            Enabled = CreateEnabledAttribute();
            _previousEnabled = Enabled.CurrentValue;

            Mode = CreateModeAttribute(setOfSupportedModes);
            _previousMode = Mode.CurrentValue;

            // The last argument is the number of significant digits shown: 5 for the time delta
            // and its inverse, 3 for the vertical delta.
            DeltaX = CreateMeasurementAttribute(Units.Seconds, "Cursors.DeltaX", 5);
            DeltaY = CreateMeasurementAttribute(_yAxisUnits, "Cursors.DeltaY", 3);
            InverseOfDeltaX = CreateMeasurementAttribute(Units.Hertz, "Cursors.InverseOfDeltaX", 5);

            // This virtual factory runs inside the constructor, so an override runs before the
            // derived class's constructor body. The cursors created later receive this manager.
            SourceChannelManager = CreateCursorSourceChannelManager(isChannelAvailableAsCursorSource);
        }

        public IBooleanAttribute Enabled { get; }
        public IEnumAttribute<Mode> Mode { get; }

        public ITimeDomainCursor CursorOne => _cursorOne ?? (_cursorOne = CreateCursor(Identifier.One, SourceChannelManager, _yAxisUnits));

        public ITimeDomainCursor CursorTwo => _cursorTwo ?? (_cursorTwo = CreateCursor(Identifier.Two, SourceChannelManager, _yAxisUnits));

        ICursor ICursorCollection.CursorOne => CursorOne;

        ICursor ICursorCollection.CursorTwo => CursorTwo;

        public IDoubleAttribute DeltaX { get; }
        public IDoubleAttribute DeltaY { get; }
        public IDoubleAttribute InverseOfDeltaX { get; }
        protected ITimeDomainSourceChannelManager SourceChannelManager { get; }

        public void OnChannelsAdded(IEnumerable<IChannel> addedChannelList)
        {
            SourceChannelManager.AddChannels(addedChannelList);
        }

        public void OnChannelsRemoved(IEnumerable<IChannel> removedChannelList)
        {
            SourceChannelManager.RemoveChannels(removedChannelList);
        }

        public void OnChannelsQueried()
        {
            SourceChannelManager.UpdateChannels();
        }

        /// <summary>
        /// DeltaX and InverseOfDeltaX are not recomputed here and keep the values from the last
        /// Update.
        /// </summary>
        public void OnNewFetchCompleted()
        {
            if (!Enabled.CurrentValue)
            {
                return;
            }

            CursorOne.UpdateReadbackValues();
            CursorTwo.UpdateReadbackValues();

            UpdateDeltaY();
        }

        /// <summary>
        /// If _previousEnabled and _previousMode already equal the defaults, the closing
        /// notification is skipped.
        /// </summary>
        public void ConfigureDefaults()
        {
            Enabled.CurrentValue = DefaultEnable;
            Mode.CurrentValue = DefaultMode;

            DeltaX.CurrentValue = DefaultMeasurementValue;
            InverseOfDeltaX.CurrentValue = DefaultMeasurementValue;
            DeltaY.CurrentValue = DefaultMeasurementValue;

            CursorOne.ConfigureDefaults();
            CursorTwo.ConfigureDefaults();

            OnCursorsEnabledOrModeChanged(DefaultEnable, DefaultMode);
        }

        /// <summary>
        /// The cursors are told about the enabled flag and mode before the early return, so turning
        /// cursors off still reaches them.
        /// </summary>
        public void Update(TimingInformation timingInformation)
        {
            var enabled = Enabled.CurrentValue;

            OnCursorsEnabledOrModeChanged(enabled, Mode.CurrentValue);

            if (!enabled)
            {
                return;
            }

            CursorOne.Update(timingInformation);
            CursorTwo.Update(timingInformation);
            UpdateMeasurementValues();
        }

        /// <summary>
        /// The list holds the collection's own attributes first, then cursor one's, then cursor
        /// two's.
        /// </summary>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            var attributes = new List<IAttribute>
                             {
                                 Enabled,
                                 Mode,
                                 DeltaX,
                                 InverseOfDeltaX,
                                 DeltaY,
                             };

            attributes.AddRange(CursorOne.CollectSynchronizedAttributes());
            attributes.AddRange(CursorTwo.CollectSynchronizedAttributes());

            return attributes;
        }

        /// <summary>
        /// Enabled is exchanged first because on import it decides whether the mode and both
        /// cursors are read at all. When enabled, the cursors are told the imported mode before
        /// their own settings are exchanged. The cast throws InvalidCastException unless the
        /// lexicon is a BaseConfigurationLexicon.
        /// </summary>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            var configurationLexicon = (BaseConfigurationLexicon)lexicon;
            lexicon.ExchangeConfiguration(container, configurationLexicon.CursorsEnabled, Enabled, export);

            if (Enabled.CurrentValue)
            {
                lexicon.ExchangeConfiguration(container, configurationLexicon.CursorMode, Mode, export);
                OnCursorsEnabledOrModeChanged(true, Mode.CurrentValue);

                lexicon.ExchangeConfiguration(container, configurationLexicon.CursorOne, CursorOne, export);
                lexicon.ExchangeConfiguration(container, configurationLexicon.CursorTwo, CursorTwo, export);
            }
            else
            {
                OnCursorsEnabledOrModeChanged(false, Mode.CurrentValue);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply another manager.
        /// </summary>
        protected virtual ITimeDomainSourceChannelManager CreateCursorSourceChannelManager(Func<ITimeDomainChannel, bool> isChannelAvailableAsCursorSource)
        {
            return new TimeDomainSourceChannelManager(isChannelAvailableAsCursorSource);
        }

        /// <summary>
        /// Virtual so a subclass can supply another cursor.
        /// </summary>
        protected virtual ITimeDomainCursor CreateCursor(Identifier identifier, ITimeDomainSourceChannelManager sourceChannelManager, Units units)
        {
            return new TimeDomainCursor(identifier, sourceChannelManager, units);
        }

        private static IBooleanAttribute CreateEnabledAttribute()
        {
            return AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource("Cursors.Enabled"),
                DefaultEnable, Resources.Strings.CursorsOn, Resources.Strings.CursorsOff);
        }

        /// <summary>
        /// Read-only, unbounded and NaN until computed. The value is shown with the given number of
        /// significant digits.
        /// </summary>
        private static IDoubleAttribute CreateMeasurementAttribute(Units units, string helpSourceString, int numberOfDigits)
        {
            var numericLabelFormatter = NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(UnitsFactory.CreateMetricUnits(units), numberOfDigits);
            return AttributeFactory.CreateDoubleAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.UpdateImmediately, new HelpSource(helpSourceString),
                double.NegativeInfinity, double.PositiveInfinity, DefaultMeasurementValue, numericLabelFormatter);
        }

        /// <summary>
        /// The y-axis mode is labelled by the measured quantity, for example the voltage string
        /// when _yAxisUnits is Volts.
        /// </summary>
        private Dictionary<Mode, string> CreateModeToStringDictionary()
        {
            var unitsString = _unitsToStringDictionary[_yAxisUnits];
            return new Dictionary<Mode, string>
                    {
                        {NationalInstruments.InstrumentFramework.Cursors.Mode.MovesOnXAxis, Resources.Strings.CursorModeTime},
                        {NationalInstruments.InstrumentFramework.Cursors.Mode.MovesOnXAxisAndTracksPlot, Resources.Strings.CursorModeTrack },
                        {NationalInstruments.InstrumentFramework.Cursors.Mode.MovesOnYAxis, unitsString},
                        {NationalInstruments.InstrumentFramework.Cursors.Mode.MovesOnXAndYAxes, Resources.Strings.CursorModeManual},
                    };
        }

        /// <summary>
        /// Keeps only the supported modes, in the mapping dictionary's enumeration order. The
        /// attribute's default is the first resulting entry.
        /// </summary>
        private IEnumAttribute<Mode> CreateModeAttribute(ISet<Mode> supportedModes)
        {
            IDictionary<Mode, string> enumStringPairs = new Dictionary<Mode, string>();
            foreach (var mode in _modeToStringDictionary.Keys)
            {
                if (!supportedModes.Contains(mode))
                {
                    continue;
                }

                enumStringPairs.Add(mode, _modeToStringDictionary[mode]);
            }

            var enumInformationPairs = EnumAttribute<Mode>.ConvertEnumStringPairsToInformationPairs(enumStringPairs);
            return AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource("Cursors.Mode"),
                enumInformationPairs, enumInformationPairs.Keys.First());
        }

        /// <summary>
        /// Cursors are notified only when the flag or the mode differs from the last state passed
        /// on.
        /// </summary>
        private void OnCursorsEnabledOrModeChanged(bool isEnabled, Mode mode)
        {
            if (_previousEnabled == isEnabled
                && _previousMode == mode)
            {
                return;
            }

            CursorOne.OnEnabledOrModeChanged(isEnabled, mode);
            CursorTwo.OnEnabledOrModeChanged(isEnabled, mode);

            // The new state is recorded only after both cursors have been notified.
            _previousEnabled = isEnabled;
            _previousMode = mode;
        }

        private void UpdateMeasurementValues()
        {
            // Example: cursor one at 0.002 s and cursor two at 0.005 s give DeltaX 0.003 s and
            // InverseOfDeltaX about 333.3 Hz. A DeltaX within tolerance of zero gives NaN instead
            // of infinity.
            DeltaX.CurrentValue = Math.Abs(CursorTwo.XValue.CurrentValue - CursorOne.XValue.CurrentValue);
            UpdateDeltaY();
            InverseOfDeltaX.CurrentValue = EqualityUtility.EqualWithinTolerance(DeltaX.CurrentValue, 0) ? double.NaN : 1 / DeltaX.CurrentValue;
        }

        private void UpdateDeltaY()
        {
            // In the x-only modes the difference comes from each cursor's source reading at its x
            // position. Otherwise it comes from the cursors' y positions. The result is always
            // non-negative.
            DeltaY.CurrentValue = IsDeltaYComputedFromSourceMeasurementAtTime()
                ? Math.Abs(CursorTwo.SourceMeasurementAtX.CurrentValue - CursorOne.SourceMeasurementAtX.CurrentValue)
                : Math.Abs(CursorTwo.YValue.CurrentValue - CursorOne.YValue.CurrentValue);
        }

        /// <summary>
        /// True for MovesOnXAxis and MovesOnXAxisAndTracksPlot.
        /// </summary>
        private bool IsDeltaYComputedFromSourceMeasurementAtTime()
        {
            return Mode.CurrentValue == NationalInstruments.InstrumentFramework.Cursors.Mode.MovesOnXAxis ||
                   Mode.CurrentValue == NationalInstruments.InstrumentFramework.Cursors.Mode.MovesOnXAxisAndTracksPlot;
        }
    }
}
