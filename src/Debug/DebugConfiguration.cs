/*
 * Holds the instrument's debug state as a single, always read-only enum attribute and derives its
 * value from a monitor mode and debug status pair. The constructor builds the attribute, with
 * Standalone as its default, before any other member can read it. UpdateInstrumentDebugState tests
 * the pair against the MonitorMode predicates and stores the first state that matches, falling
 * back to Standalone. This attribute is the only entry returned for synchronization, and no
 * attribute is reported as causing a layout change.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Provides access to debug configuration attributes.
    /// </summary>
    /// <seealso cref="IDebugConfiguration"/>
    public sealed class DebugConfiguration : IDebugConfiguration
    {
        /// <inheritdoc/>
        public IEnumAttribute<InstrumentDebugState> InstrumentDebugState { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugConfiguration"/> class.
        /// </summary>
        public DebugConfiguration()
        {
            // Must run here so that InstrumentDebugState is non-null before
            // UpdateInstrumentDebugState or CollectSynchronizedAttributes uses it.
            CreateInstrumentDebugStateAttribute();
        }

        /// <inheritdoc/>
        public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            // Debug state changes are never reported as needing a layout rebuild, so callers get
            // an empty sequence.
            return Enumerable.Empty<IAttribute>();
        }

        /// <inheritdoc/>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // A new list is built on each call, so a caller that changes it does not affect later
            // calls.
            return new List<IAttribute>
            {
                InstrumentDebugState
            };
        }

        /// <inheritdoc/>
        public void UpdateInstrumentDebugState(MonitorMode monitorMode, DebugStatus debugStatus)
        {
            // The checks run in this order and the first true one wins, so a status satisfying
            // several predicates gets WaitingForSessions ahead of Monitoring and Controlling.
            if (monitorMode.IsWaitingForSessions(debugStatus))
            {
                InstrumentDebugState.CurrentValue = NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.WaitingForSessions;
            }
            else if (monitorMode.IsMonitorMode(debugStatus))
            {
                InstrumentDebugState.CurrentValue = NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Monitoring;
            }
            else if (monitorMode.IsControlMode(debugStatus))
            {
                InstrumentDebugState.CurrentValue = NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Controlling;
            }
            else
            {
                // Any pair matching none of the three predicates is reported as Standalone, the
                // attribute's default.
                InstrumentDebugState.CurrentValue = NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Standalone;
            }
        }

        private void CreateInstrumentDebugStateAttribute()
        {
            // All four enum values are listed with their ToString names as display text, and these
            // entries are the values the attribute is built with.
            var instrumentDebugStateValues = new Dictionary<InstrumentDebugState, string>
            {
                { NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Standalone, NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Standalone.ToString() },
                { NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Monitoring, NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Monitoring.ToString() },
                { NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.WaitingForSessions, NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.WaitingForSessions.ToString() },
                { NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Controlling, NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Controlling.ToString() }
            };
            // Always read-only to the user; within this class only UpdateInstrumentDebugState
            // assigns CurrentValue, starting from Standalone.
            InstrumentDebugState = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("BaseInstrumentMemento.InstrumentDebugState"),
                instrumentDebugStateValues,
                NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Standalone);
        }
    }
}
