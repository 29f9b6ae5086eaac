namespace NationalInstruments.InstrumentFramework.Converters
{
    /// <summary>
    /// The monitor mode of an instrument: whether it controls the hardware itself or watches sessions that
    /// another program owns.
    /// </summary>
    public enum MonitorMode
    {
        Standalone,
        Monitor,
        ConnectedMonitorModeShowUI,
        RealTime,
        Offline,
        Manual,

        /// <summary>
        /// The name the monitor mode attribute shows for <see cref="Standalone"/>.
        /// </summary>
        ControllerMode = Standalone,

        /// <summary>
        /// The name the monitor mode attribute shows for <see cref="Monitor"/>.
        /// </summary>
        MonitorMode = Monitor
    }
}
