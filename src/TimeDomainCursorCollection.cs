/*
 * Holds the state of a pair of time-domain cursors: whether they are on, how they move, and three
 * read-only measurements derived from their positions (DeltaX in seconds, its inverse in hertz,
 * and DeltaY in the y-axis units). Both cursors are created lazily through overridable factories
 * and share one source channel manager, which receives channel add, remove and query
 * notifications. Update and OnNewFetchCompleted recompute measurements only while cursors are
 * enabled. OnCursorsEnabledOrTypeChanged remembers the last enabled flag and type it forwarded, so
 * both cursors are notified only when one of them actually changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Math = System.Math;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a collection of <see cref="ITimeDomainCursor"/>s, which help users analyze
    /// data graphically.
    /// </summary>
    public class TimeDomainCursorCollection : ITimeDomainCursorCollection, IConfigurationExchange
    {
        /// <summary>
        /// Defaults restored by ConfigureDefaults; NaN marks a measurement with no valid value.
        /// </summary>
        private const bool DefaultEnable = false;
        private const CursorType DefaultCursorType = NationalInstruments.InstrumentFramework.CursorType.MovesOnXAxis;
        private const double DefaultMeasurementValue = double.NaN;

        private readonly Units yAxisUnits;
        private readonly IDictionary<CursorType, string> cursorTypeToStringDictionary;
        /// <summary>
        /// Supplies the label for the MovesOnYAxis cursor type, chosen by the y-axis units.
        /// </summary>
        private readonly IDictionary<Units, string> unitsToStringDictionary = new Dictionary<Units, string>
        {
            { Units.Volts, Strings.CursorTypeVoltage },
            { Units.Amps, Strings.CursorTypeCurrent }
        };

        /// <summary>
        /// Created on first use of CursorSourceChannelManager and then handed to both cursors.
        /// </summary>
        private ITimeDomainCursorSourceChannelManager cursorSourceChannelManager;
        private ITimeDomainCursor cursorOne;
        private ITimeDomainCursor cursorTwo;
        /// <summary>
        /// Last enabled state and type forwarded to the cursors; OnCursorsEnabledOrTypeChanged
        /// compares against these to suppress repeated notifications.
        /// </summary>
        private bool previousEnabled;
        private CursorType previousCursorType;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeDomainCursorCollection"/> class.
        /// </summary>
        /// <param name="setOfSupportedCursorTypes">The set of supported <see cref="CursorType"/>s.
        /// If your driver model does not support 2D manual cursors or track cursors, do not
        /// include <see cref="CursorType.MovesOnXAndYAxes"/> or <see cref="CursorType.MovesOnXAxisAndTracksPlot"/>
        /// epcified in this enum. This is an immutable set.</param>
        /// <param name="yAxisUnits">The units for the y-axis of the waveform graph on which the
        /// cursors are displayed.</param>
        public TimeDomainCursorCollection(ISet<CursorType> setOfSupportedCursorTypes, Units yAxisUnits)
        {
            // Must be assigned before the label dictionary is built, because the Y-axis cursor
            // type label is looked up by these units.
            this.yAxisUnits = yAxisUnits;
            cursorTypeToStringDictionary = CreateCursorTypeToStringDictionary();

            Enabled = CreateEnabledAttribute();
            // Seeding from the initial values means the first change check fires only when the
            // state differs from what the attributes started with.
            previousEnabled = Enabled.CurrentValue;

            // Only the types in setOfSupportedCursorTypes become selectable choices.
            CursorType = CreateCursorTypeAttribute(setOfSupportedCursorTypes);
            previousCursorType = CursorType.CurrentValue;

            // Five significant digits for the time difference and its inverse, three for the y
            // difference.
            DeltaX = CreateMeasurementAttribute(
                Units.Seconds,
                "Cursors.DeltaX",
                5);

            DeltaY = CreateMeasurementAttribute(
                this.yAxisUnits,
                "Cursors.DeltaY",
                3);

            InverseOfDeltaX = CreateMeasurementAttribute(
                Units.Hertz,
                "Cursors.InverseOfDeltaX",
                5);
        }

        /// <inheritdoc />
        public IBooleanAttribute Enabled { get; }

        /// <inheritdoc />
        public IEnumAttribute<CursorType> CursorType { get; }

        /// <inheritdoc />
        public ITimeDomainCursor CursorOne
        {
            get
            {
                // Created on first access; both cursors receive the same manager instance, because
                // CursorSourceChannelManager is itself cached.
                return cursorOne ?? (cursorOne = CreateCursor(
                    CursorIdentifier.One,
                    CursorSourceChannelManager,
                    yAxisUnits));
            }
        }

        /// <inheritdoc />
        public ITimeDomainCursor CursorTwo
        {
            get
            {
                return cursorTwo ?? (cursorTwo = CreateCursor(
                    CursorIdentifier.Two,
                    CursorSourceChannelManager,
                    yAxisUnits));
            }
        }

        /// <inheritdoc />
        public IDoubleAttribute DeltaX { get; }

        /// <inheritdoc />
        public IDoubleAttribute DeltaY { get; }

        /// <inheritdoc />
        public IDoubleAttribute InverseOfDeltaX { get; }

        private ITimeDomainCursorSourceChannelManager CursorSourceChannelManager
        {
            get
            {
                return cursorSourceChannelManager ?? (cursorSourceChannelManager = CreateCursorSourceChannelManager());
            }
        }

        /// <inheritdoc />
        public void OnChannelsAdded(IEnumerable<IChannel> addedChannelList)
        {
            // Reading the property here creates the manager if no cursor has been created yet.
            CursorSourceChannelManager.AddChannels(addedChannelList);
        }

        /// <inheritdoc />
        public void OnChannelsRemoved(IEnumerable<IChannel> removedChannelList)
        {
            CursorSourceChannelManager.RemoveChannels(removedChannelList);
        }

        /// <inheritdoc />
        public void OnChannelsQueried()
        {
            CursorSourceChannelManager.UpdateChannels();
        }

        /// <inheritdoc />
        public void OnNewFetchCompleted()
        {
            // Nothing is refreshed while cursors are off, so measurements keep their last values.
            if (!Enabled.CurrentValue)
            {
                return;
            }

            CursorOne.UpdateReadbackValues();
            CursorTwo.UpdateReadbackValues();

            // Only DeltaY is recomputed after a fetch; DeltaX and InverseOfDeltaX depend on cursor
            // times and are refreshed in Update.
            UpdateDeltaY();
        }

        /// <inheritdoc />
        public void ConfigureDefaults()
        {
            Enabled.CurrentValue = DefaultEnable;
            CursorType.CurrentValue = DefaultCursorType;

            // We need to reset measurements first, because these attributes are not synchronized
            // and will be read back if a cursor driver property value change updates the cursor position.
            DeltaX.CurrentValue = DefaultMeasurementValue;
            InverseOfDeltaX.CurrentValue = DefaultMeasurementValue;
            DeltaY.CurrentValue = DefaultMeasurementValue;

            /* Cursor ConfigureDefaults calls must precede the OnCursorsEnabledOrTypeChanged call so that
             * if the driver needs to update cursor perperties after the enabled or type
             * change, it will not overwrite the default values we have just set. */
            CursorOne.ConfigureDefaults();
            CursorTwo.ConfigureDefaults();

            // Setting the attributes above does not notify the cursors; this call does, and only
            // if the defaults differ from the last forwarded state, for example when cursors were
            // on before the reset.
            OnCursorsEnabledOrTypeChanged(DefaultEnable, DefaultCursorType);
        }

        /// <inheritdoc />
        public void Update(TimingInformation timingInformation)
        {
            bool areEnabled = Enabled.CurrentValue;
            // Runs even when disabled, so turning cursors off still reaches both cursors.
            OnCursorsEnabledOrTypeChanged(areEnabled, CursorType.CurrentValue);

            if (areEnabled)
            {
                CursorOne.Update(timingInformation);
                CursorTwo.Update(timingInformation);
                // Measurements are computed after both cursors update, so they use the new times
                // and values.
                UpdateMeasurementValues();
            }
        }

        /// <inheritdoc />
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // The collection's five attributes come first, then each cursor's; reading CursorOne
            // and CursorTwo here creates them if needed.
            List<IAttribute> list = new List<IAttribute>
            {
                Enabled,
                CursorType,
                DeltaX,
                InverseOfDeltaX,
                DeltaY
            };

            list.AddRange(CursorOne.CollectSynchronizedAttributes());
            list.AddRange(CursorTwo.CollectSynchronizedAttributes());

            return list;
        }

        /// <inheritdoc />
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // lexicon must be a BaseConfigurationLexicon, otherwise this cast throws
            // InvalidCastException.
            BaseConfigurationLexicon baseLexicon = (BaseConfigurationLexicon)lexicon;

            lexicon.ExchangeConfiguration(container, baseLexicon.CursorsEnabled, Enabled, export);

            // Enabled is exchanged first so that, on import, the loaded value decides whether type
            // and cursor settings are read; while disabled they are neither exported nor imported.
            if (Enabled.CurrentValue)
            {
                lexicon.ExchangeConfiguration(container, baseLexicon.CursorType, CursorType, export);
                // Each cursor is switched to the new type before its own settings are exchanged.
                OnCursorsEnabledOrTypeChanged(true, CursorType.CurrentValue);

                lexicon.ExchangeConfiguration(container, baseLexicon.CursorOne, CursorOne, export);
                lexicon.ExchangeConfiguration(container, baseLexicon.CursorTwo, CursorTwo, export);
            }
            else
            {
                // Still notifies the cursors, so an imported disabled state takes effect.
                OnCursorsEnabledOrTypeChanged(false, CursorType.CurrentValue);
            }
        }

        /// <summary>
        /// Creates an instance of <see cref="ITimeDomainCursorSourceChannelManager"/>.
        /// </summary>
        /// <returns>An instance of an object of type <see cref="ITimeDomainCursorSourceChannelManager"/>.</returns>
        protected virtual ITimeDomainCursorSourceChannelManager CreateCursorSourceChannelManager()
        {
            // Override to supply a different manager; called on first use of the cached
            // CursorSourceChannelManager property.
            return new TimeDomainCursorSourceChannelManager();
        }

        /// <summary>
        /// Creates an instance of <see cref="ITimeDomainCursor"/>.
        /// </summary>
        /// <param name="cursorIdentifier">The <see cref="CursorIdentifier"/> of the cursor.</param>
        /// <param name="cursorSourceManager">An instance of an object of type <see cref="ITimeDomainCursorSourceChannelManager"/>.</param>
        /// <param name="units">The <see cref="Units"/> for the y-axis of the waveform graph that the time domain cursor will sit on.</param>
        /// <returns>An instance of an object of type <see cref="ITimeDomainCursor"/>.</returns>
        protected virtual ITimeDomainCursor CreateCursor(
            CursorIdentifier cursorIdentifier,
            ITimeDomainCursorSourceChannelManager cursorSourceManager,
            Units units)
        {
            // Override to supply a different cursor implementation; called lazily from CursorOne
            // and CursorTwo.
            return new TimeDomainCursor(cursorIdentifier, cursorSourceManager, units);
        }

        /// <summary>
        /// Read-write boolean that starts off, with localized on and off labels.
        /// </summary>
        private static IBooleanAttribute CreateEnabledAttribute()
        {
            return AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Cursors.Enabled"),
                DefaultEnable,
                Strings.CursorsOn,
                Strings.CursorsOff);
        }

        private static IDoubleAttribute CreateMeasurementAttribute(
            Units units,
            string helpSourceString,
            int numberOfDigits)
        {
            // Measurements start as NaN and have no range limit; the attribute is created with
            // read-only access.
            double defaultValue = double.NaN;
            double min = double.NegativeInfinity;
            double max = double.PositiveInfinity;
            DoubleValueFormatter formatter = NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(
                UnitsFactory.CreateMetricUnits(units),
                numberOfDigits);

            return AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource(helpSourceString),
                min,
                max,
                defaultValue,
                formatter);
        }

        private Dictionary<CursorType, string> CreateCursorTypeToStringDictionary()
        {
            // Throws KeyNotFoundException for y-axis units other than Volts or Amps.
            string yAxisValueString = unitsToStringDictionary[yAxisUnits];

            return new Dictionary<CursorType, string>
            {
                { NationalInstruments.InstrumentFramework.CursorType.MovesOnXAxis, Strings.CursorTypeTime },
                { NationalInstruments.InstrumentFramework.CursorType.MovesOnXAxisAndTracksPlot, Strings.CursorTypeTrack },
                { NationalInstruments.InstrumentFramework.CursorType.MovesOnYAxis, yAxisValueString },
                { NationalInstruments.InstrumentFramework.CursorType.MovesOnXAndYAxes, Strings.CursorTypeManual },
            };
        }

        private IEnumAttribute<CursorType> CreateCursorTypeAttribute(ISet<CursorType> supportedCursorTypes)
        {
            IDictionary<CursorType, string> supportedCursorTypesToStringsDictionary =
                new Dictionary<CursorType, string>();
            // Iterates the full label map rather than the supplied set, so entries in the set that
            // have no label are ignored.
            foreach (CursorType cursorType in cursorTypeToStringDictionary.Keys)
            {
                if (supportedCursorTypes.Contains(cursorType))
                {
                    supportedCursorTypesToStringsDictionary.Add(
                        cursorType,
                        cursorTypeToStringDictionary[cursorType]);
                }
            }

            IDictionary<CursorType, IEnumValueInformation> informationAttributes =
                EnumAttribute<CursorType>.ConvertEnumStringPairsToInformationPairs(
                supportedCursorTypesToStringsDictionary);
            // The default is the first supported type; First throws InvalidOperationException if
            // the supported set shares no type with the label map.
            return AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Cursors.CursorType"),
                informationAttributes,
                informationAttributes.Keys.First());
        }

        /// <summary>
        /// Example: last forwarded (false, MovesOnXAxis); a call with (true, MovesOnXAxis) notifies
        /// both cursors and records the new pair, and an identical repeat call does nothing.
        /// </summary>
        private void OnCursorsEnabledOrTypeChanged(bool isEnabled, CursorType cursorType)
        {
            bool enabledChanged = previousEnabled != isEnabled;
            bool typeChanged = previousCursorType != cursorType;

            if (enabledChanged || typeChanged)
            {
                CursorOne.OnEnabledOrTypeChanged(isEnabled, cursorType);
                CursorTwo.OnEnabledOrTypeChanged(isEnabled, cursorType);
                // Updated only when a change was forwarded, so the next call compares against what
                // the cursors last received.
                previousEnabled = isEnabled;
                previousCursorType = cursorType;
            }
        }

        private void UpdateMeasurementValues()
        {
            // Absolute difference, so cursor order does not matter: times of 1 ms and 3 ms give
            // 0.002 s.
            DeltaX.CurrentValue = Math.Abs(CursorTwo.Time.CurrentValue - CursorOne.Time.CurrentValue);

            UpdateDeltaY();

            // A DeltaX of 0.002 s gives 500 Hz; a DeltaX within tolerance of zero gives NaN
            // instead of dividing by zero.
            InverseOfDeltaX.CurrentValue = EqualityUtility.EqualWithinTolerance(DeltaX.CurrentValue, 0)
                ? DefaultMeasurementValue
                : 1.0 / DeltaX.CurrentValue;
        }

        private void UpdateDeltaY()
        {
            // Absolute difference: measurements of 1.2 and 0.7 give 0.5, whichever cursor is
            // higher.
            DeltaY.CurrentValue = IsDeltaYComputedFromSourceMeasurementAtTime()
                ? Math.Abs(CursorTwo.SourceMeasurementAtTime.CurrentValue - CursorOne.SourceMeasurementAtTime.CurrentValue)
                : Math.Abs(CursorTwo.YValue.CurrentValue - CursorOne.YValue.CurrentValue);
        }

        private bool IsDeltaYComputedFromSourceMeasurementAtTime()
        {
            // For MovesOnXAxis and MovesOnXAxisAndTracksPlot, DeltaY uses each cursor's source
            // measurement at its time; MovesOnYAxis and MovesOnXAndYAxes use each cursor's YValue.
            return CursorType.CurrentValue == NationalInstruments.InstrumentFramework.CursorType.MovesOnXAxis
                || CursorType.CurrentValue == NationalInstruments.InstrumentFramework.CursorType.MovesOnXAxisAndTracksPlot;
        }
   }
}
