namespace NationalInstruments.InstrumentFramework.Converters
{
    /// <summary>
    /// Tells which of the four states an instrument is in from its monitor mode and debug status: standalone,
    /// waiting for sessions, monitoring, or controlling a program's sessions.
    /// </summary>
    public static class MonitorModeExtensions
    {
        /// <summary>
        /// Whether the instrument runs on its own: standalone and not debugging actively.
        /// </summary>
        public static bool IsStandaloneMode(this MonitorMode monitorMode, DebugStatus debugStatus)
        {
            return (monitorMode == MonitorMode.Standalone || monitorMode == MonitorMode.Offline || monitorMode == MonitorMode.RealTime || monitorMode == MonitorMode.Manual)
                && !IsDebugging(debugStatus);
        }

        /// <summary>
        /// Whether the instrument waits for the sessions of the program being debugged to monitor them.
        /// </summary>
        public static bool IsWaitingForSessions(this MonitorMode monitorMode, DebugStatus debugStatus)
        {
            return monitorMode == MonitorMode.ConnectedMonitorModeShowUI || debugStatus == DebugStatus.WaitingToLaunchDebugUI;
        }

        /// <summary>
        /// Whether the instrument monitors the sessions of the program being debugged.
        /// </summary>
        public static bool IsMonitorMode(this MonitorMode monitorMode, DebugStatus debugStatus)
        {
            return monitorMode == MonitorMode.Monitor && IsDebugging(debugStatus);
        }

        /// <summary>
        /// Whether the instrument controls the sessions of the program being debugged.
        /// </summary>
        public static bool IsControlMode(this MonitorMode monitorMode, DebugStatus debugStatus)
        {
            return monitorMode == MonitorMode.Standalone && IsDebugging(debugStatus);
        }

        /// <summary>
        /// Monitor for controller mode and controller mode for monitor; any other mode is returned as it is.
        /// </summary>
        public static MonitorMode GetOppositeMonitorMode(this MonitorMode monitorMode)
        {
            switch (monitorMode)
            {
                case MonitorMode.Monitor:
                    return MonitorMode.ControllerMode;
                case MonitorMode.Standalone:
                    return MonitorMode.Monitor;
                default:
                    return monitorMode;
            }
        }

        private static bool IsDebugging(DebugStatus debugStatus)
        {
            return debugStatus == DebugStatus.Active || debugStatus == DebugStatus.ActivelyDebugging;
        }
    }
}
