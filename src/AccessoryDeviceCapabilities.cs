/*
 * Holds a device's capability values, taken from creation information when the object is built.
 * The constructor copies the name, product identifier, parent name and slot, device type, product
 * name and help source, then fills every other value with an empty or default placeholder. Only
 * the device name and parent name can change afterwards, through their update methods; the other
 * stored values stay as the constructor set them. Both pinout help lookups return the one help
 * source captured at construction, whatever source they are asked about.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the capabilities of a device.
    /// </summary>
    public class AccessoryDeviceCapabilities : IDeviceCapabilities
    {
        /// <summary>
        /// Captured once from the creation information and returned as-is by both pinout help
        /// lookups, so every channel source shares this one help source.
        /// </summary>
        readonly IHelpSource _helpSource;

        /// <summary>
        /// Initializes a new instance of <see cref="AccessoryDeviceCapabilities"/>.
        /// </summary>
        /// <param name="deviceCreationInformation"></param>
        public AccessoryDeviceCapabilities(IDeviceCreationInformation deviceCreationInformation)
        {
            // deviceCreationInformation is dereferenced straight away, so passing null throws a
            // NullReferenceException before any member is set.
            DeviceName = deviceCreationInformation.DeviceName;
            ProductIdentifier = deviceCreationInformation.ProductIdentifier;
            ChassisOrParentName = deviceCreationInformation.ChassisOrParentName;
            ChassisOrParentSlot = deviceCreationInformation.ChassisOrParentSlot;
            DeviceType = deviceCreationInformation.DeviceType;
            ProductName = deviceCreationInformation.ProductName;
            _helpSource = deviceCreationInformation.HelpSource;
            // The values below have no counterpart in the creation information, so they get
            // placeholders: empty strings, zero, BusType.None, an empty source list and an
            // unsupported flag. Callers reading the string and list members therefore get empty
            // values rather than null.
            SerialNumber = string.Empty;
            ProductCategory = default;
            RuntimeRegistryKeyLocation = string.Empty;
            BusType = BusType.None;
            ChassisNumber = default;
            Sources = Enumerable.Empty<string>();
            IsDeviceSupported = false;
            DefaultSource = string.Empty;
        }

        /// <inheritdoc/>
        public string DeviceName { get; private set; }

        /// <inheritdoc/>
        public string SerialNumber { get; }

        /// <inheritdoc/>
        public string ProductName { get; }

        /// <inheritdoc/>
        public ulong ProductIdentifier { get; }

        /// <inheritdoc/>
        public ulong ProductCategory { get; }

        /// <inheritdoc/>
        public string RuntimeRegistryKeyLocation { get; }

        /// <inheritdoc/>
        public BusType BusType { get; }

        /// <inheritdoc/>
        public string ChassisOrParentName { get; private set; }

        /// <inheritdoc/>
        public ulong ChassisNumber { get; }

        /// <inheritdoc/>
        public ulong ChassisOrParentSlot { get; }

        /// <inheritdoc/>
        public IEnumerable<string> Sources { get; }

        /// <inheritdoc/>
        public IEnumerable<SourceIdentificationInformation> SourceIdentificationInformations => throw new NotImplementedException();

        /// <inheritdoc/>
        public DeviceType DeviceType { get; }

        /// <inheritdoc/>
        public bool IsDeviceSupported { get; }

        /// <inheritdoc/>
        public string DefaultSource { get; }

        /// <inheritdoc/>
        public ISourceCapabilities CapabilitiesForSource(string source)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public ISourceCapabilities CapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public IHelpSource GetPinoutHelpSourceForChannelSource(string source)
        {
            // The source argument is not consulted, so any name, including an unknown one or null,
            // yields the same help source.
            return _helpSource;
        }

        /// <inheritdoc/>
        public IHelpSource GetPinoutHelpSourceForChannelSource(SourceIdentificationInformation sourceIdentificationInformation)
        {
            // As with the string overload, the identification argument is ignored and the shared
            // help source is returned.
            return _helpSource;
        }

        /// <inheritdoc/>
        public void UpdateName(string newName)
        {
            // DeviceName has a private setter, so this method is the only way to rename the device
            // after construction; the value is stored without checks, so null or empty is
            // accepted.
            DeviceName = newName;
        }

        /// <inheritdoc/>
        public void UpdateChassisOrParentName(string newChassisOrParentName)
        {
            // Same pattern as UpdateName: ChassisOrParentName changes only through this method and
            // takes the new value unchecked.
            ChassisOrParentName = newChassisOrParentName;
        }

        /// <inheritdoc/>
        public void UpdateChassisNumber(ulong newNumber)
        {
            // ChassisNumber is get-only and keeps the zero set in the constructor, so a requested
            // change is refused with an exception instead of being silently dropped.
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public bool IsDeviceCompatible(string otherDevice)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<SourceIdentificationInformation> activeSources, bool returnAllSourcesForSingleChannel)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<string> activeSources, bool returnAllSourcesForSingleChannel)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void GetModelNamesForSource(SourceIdentificationInformation sourceIdentificationInformation, out string deviceModelName, out string accessoryModelName)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void GetModelNamesForSource(string source, out string deviceModelName, out string accessoryModelName)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public bool SupportsMultipleChannels(string source)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public bool SupportsMultipleChannels(SourceIdentificationInformation sourceIdentificationInformation)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public bool CanExpandAcrossChassis(IDeviceInformation otherDevice)
        {
            throw new NotImplementedException();
        }
    }
}
