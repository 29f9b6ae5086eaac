namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Reads a device's remote debug settings; implemented by the device capabilities of drivers that support debug sessions.
    /// </summary>
    public interface IRemoteDebugAttributeAccessor
    {
        /// <summary>
        /// Whether the driver supports debug sessions on the device.
        /// </summary>
        bool IsDebugSessionSupported();

        /// <summary>
        /// Whether debug sessions are enabled on the device.
        /// </summary>
        bool IsDebugSessionEnabled();

        /// <summary>
        /// Whether the debug session server of the device runs out of process.
        /// </summary>
        bool IsDebugSessionServerOutOfProcess();
    }
}
