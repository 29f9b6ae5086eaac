namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface to contain device information specific to renaming devices.
    /// </summary>
    public interface IDeviceRenameInformation : IDeviceCreationInformation
    {
        /// <summary>
        /// Get the new device name for renaming.
        /// </summary>
        string NewDeviceName { get; }
    }
}
