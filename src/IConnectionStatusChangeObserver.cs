namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents an observer for updates to connection status state of a device.
    /// </summary>
    public interface IConnectionStatusChangeObserver
    {
        /// <summary>
        /// Called when the connection status of a device is updated. The device name can be found in instrumentInformation.Name.
        /// </summary>
        /// <param name="sender">The instance of the instrumentInformation that was updated.</param>
        /// <param name="newStatus">The new status of the device's connection.</param>
        void OnConnectionStatusChanged(object sender, NationalInstruments.InstrumentFramework.Converters.ConnectionStatus newStatus);
    }
}
