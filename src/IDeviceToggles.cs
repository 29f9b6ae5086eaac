namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents identifying features of the device.
    /// </summary>
    public interface IDeviceToggles
    {
        /// <summary>
        /// Whether this device is an experimental device.
        /// </summary>
        bool IsExperimentalDevice { get; }
    }
}
