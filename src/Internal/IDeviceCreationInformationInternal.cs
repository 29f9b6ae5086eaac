namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A device's creation information whose device name follows a rename.
    /// </summary>
    internal interface IDeviceCreationInformationInternal : IDeviceCreationInformation
    {
        /// <summary>
        /// Gives the device its new name.
        /// </summary>
        void UpdateName(string newName);
    }
}
