using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug.Internal
{
    /// <summary>
    /// Tells which change of mode an instrument went through, from its monitor mode and debug status before and after.
    /// </summary>
    internal static class InstrumentModeTransitionsUtility
    {
        /// <summary>
        /// Whether the instrument was standalone and still is.
        /// </summary>
        public static bool IsTransitioningFromStandaloneToStandaloneMode(MonitorMode previousMonitorMode, DebugStatus previousDebugStatus, MonitorMode currentMonitorMode, DebugStatus currentDebugStatus)
        {
            return previousMonitorMode.IsStandaloneMode(previousDebugStatus) && currentMonitorMode.IsStandaloneMode(currentDebugStatus);
        }

        /// <summary>
        /// Whether the instrument was monitoring and still is.
        /// </summary>
        public static bool IsTransitioningFromMonitorToMonitorMode(MonitorMode previousMonitorMode, DebugStatus previousDebugStatus, MonitorMode currentMonitorMode, DebugStatus currentDebugStatus)
        {
            return previousMonitorMode.IsMonitorMode(previousDebugStatus) && currentMonitorMode.IsMonitorMode(currentDebugStatus);
        }

        /// <summary>
        /// Whether the instrument was monitoring and now controls.
        /// </summary>
        public static bool IsTransitioningFromMonitorToControlMode(MonitorMode previousMonitorMode, DebugStatus previousDebugStatus, MonitorMode currentMonitorMode, DebugStatus currentDebugStatus)
        {
            return previousMonitorMode.IsMonitorMode(previousDebugStatus) && currentMonitorMode.IsControlMode(currentDebugStatus);
        }

        /// <summary>
        /// Whether the instrument controlled and now monitors.
        /// </summary>
        public static bool IsTransitioningFromControlToMonitorMode(MonitorMode previousMonitorMode, DebugStatus previousDebugStatus, MonitorMode currentMonitorMode, DebugStatus currentDebugStatus)
        {
            return previousMonitorMode.IsControlMode(previousDebugStatus) && currentMonitorMode.IsMonitorMode(currentDebugStatus);
        }
    }
}
