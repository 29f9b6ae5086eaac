namespace NationalInstruments.InstrumentFramework
{
    using System;

    /// <summary>
    /// Enumerations used to determine the type of a device.
    /// </summary>
    [Flags]
    public enum DeviceType
    {
        /// <summary>
        /// There is no HardwareCategoryIdentifier specified for the DeviceType property.
        /// </summary>
        None = 0,

        /// <summary>
        /// Bus type not set.
        /// </summary>
        Unknown = 1 << 0,

        /// <summary>
        /// Chassis device.
        /// </summary>
        Chassis = 1 << 1,

        /// <summary>
        /// Device that is not a chassis or an accessory.
        /// </summary>
        Device = 1 << 2,

        /// <summary>
        /// Synchronization device.
        /// </summary>
        Synchronization = 1 << 3,

        /// <summary>
        /// Accessory device (e.g. a cable).
        /// </summary>
        Accessory = 1 << 4,

        /// <summary>
        /// All of the device types.
        /// </summary>
        All = DeviceType.Unknown | DeviceType.Chassis | DeviceType.Device | DeviceType.Synchronization | DeviceType.Accessory
    }
}
