using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Hears that an instrument's monitor mode is to change.
    /// </summary>
    public interface IMonitorModeChangeObserver
    {
        /// <summary>
        /// Called with the new monitor mode.
        /// </summary>
        void OnMonitorModeChanged(object sender, MonitorMode newMonitorMode);
    }
}
