namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Specifies the if a device is present.
    /// </summary>
    public enum DevicePresence
    {
        /// <summary>
        /// The driver has not processed the device yet.
        /// </summary>
        /// <remarks>
        /// Devices that are selected on startup will remain Unknown until device is online and ready via the function OnDeviceReady function.
        /// The instrument drivers built into the platform will initialize the drivers to a state which may be edited.
        /// All devices configured by the user in the "Hardware Configuration" dialog box will automatically be reconciled, and therefore will be either Live or Missing, and will have their name
        /// set on the throughput attribute DeviceName.
        /// 
        /// Devices in this state initialize with the PlaceholderDeviceProductString to throughput attribute DeviceName.
        /// </remarks>
        Unknown,

        /// <summary>
        /// The device has been seen on the system.
        /// </summary>
        Live,

        /// <summary>
        /// The device has not been seen on the system. For all channels with device presence set to missing, the Online function 
        /// callback returns NIERR_NI_INSTRUMENT_DEVICE_PRESENCE (DeviceType) if any configuration code attempts to interact with the device.
        /// </summary>
        Missing,

        /// <summary>
        /// This instrument driver is running in demo mode.
        /// </summary>
        DemoMode
    }
}
