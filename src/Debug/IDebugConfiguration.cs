using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// The debug attributes of an instrument's memento.
    /// </summary>
    public interface IDebugConfiguration
    {
        /// <summary>
        /// The instrument's debug state.
        /// </summary>
        IEnumAttribute<InstrumentDebugState> InstrumentDebugState { get; }

        /// <summary>
        /// The attributes kept in step with the driver.
        /// </summary>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Sets the debug state from the monitor mode and debug status.
        /// </summary>
        void UpdateInstrumentDebugState(MonitorMode monitorMode, DebugStatus debugStatus);
    }
}
