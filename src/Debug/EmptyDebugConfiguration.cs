/*
 * Acts as a debug configuration whose debug state stays at Standalone. Its attribute is built the
 * same way as in DebugConfiguration, but Standalone is the only listed value.
 * UpdateInstrumentDebugState is empty, so this class never changes the value. The attribute is
 * still returned for synchronization, and no attribute is reported as causing a layout change.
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
    public sealed class EmptyDebugConfiguration : IDebugConfiguration
    {
        /// <inheritdoc/>
        public IEnumAttribute<InstrumentDebugState> InstrumentDebugState { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmptyDebugConfiguration"/> class.
        /// </summary>
        public EmptyDebugConfiguration()
        {
            // A one-entry value map, so Standalone is both the default and the only listed value.
            InstrumentDebugState = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("BaseInstrumentMemento.InstrumentDebugState"),
                new Dictionary<InstrumentDebugState, string>
                {
                    { NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Standalone, NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Standalone.ToString() }
                },
                NationalInstruments.InstrumentFramework.Debug.InstrumentDebugState.Standalone);
        }

        /// <inheritdoc/>
        public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            return Enumerable.Empty<IAttribute>();
        }

        /// <inheritdoc/>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // Returned even though it never changes, so callers that synchronize attributes get
            // the same one-element list as from DebugConfiguration.
            return new List<IAttribute>
            {
                InstrumentDebugState
            };
        }

        /// <inheritdoc/>
        public void UpdateInstrumentDebugState(MonitorMode monitorMode, DebugStatus debugStatus)
        {
        }
    }
}
