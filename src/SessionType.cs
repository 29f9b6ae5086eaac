namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Whether a driver session is opened to hardware, to a simulated device, or to hardware when it is there.
    /// </summary>
    public enum SessionType
    {
        HardwareOnly,
        SimulatedOnly,
        UseHardwareIfAvailable,

        /// <summary>
        /// Another name for <see cref="UseHardwareIfAvailable"/>: simulate when the hardware is not there.
        /// </summary>
        SimulateIfUnavailable = UseHardwareIfAvailable
    }
}
