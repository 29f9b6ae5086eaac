/*
 * Exposes a PXI backplane as a device that has identity data but no measurement sources. The
 * identity getters read straight through to the creation information passed in, and the fixed
 * members report a PXI bus, a zero product category and an empty registry location. Every source
 * query returns an empty sequence, an empty string, null or false. Within this class the three
 * Update methods are the only writers, and they forward to that same creation object, so later
 * reads of the identity getters go through it.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// CIM 2.0 capabilities implementation for PXI backplanes.
    /// </summary>
    /// <remarks>
    /// <para>This class is used for PXI Chassis that don't have specific drivers in InstrumentStudio so that devices can still be created and viewed within the InstrumentStudio UI.</para>
    /// </remarks>
    public sealed class PxiBackplaneCapabilities : IDeviceCapabilities
    {
        /// <summary>
        /// Held as the concrete type so the Update methods below can call its update members.
        /// </summary>
        private readonly DeviceCreationInformation _deviceCreationInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="PxiBackplaneCapabilities"/> class using the supplied <see cref="IDeviceCreationInformation"/>.
        /// </summary>
        public PxiBackplaneCapabilities(IDeviceCreationInformation deviceCreationInformation)
        {
            // This check has to come before the cast, because casting null would succeed and leave
            // the field null.
            Verifier.VerifyArgumentIsNotNull(deviceCreationInformation, nameof(deviceCreationInformation));
            // Any implementation other than DeviceCreationInformation makes this explicit cast
            // throw InvalidCastException.
            _deviceCreationInformation = (DeviceCreationInformation)deviceCreationInformation;
        }

        /// <inheritdoc />
        public string DeviceName => _deviceCreationInformation.DeviceName;

        /// <inheritdoc />
        public string SerialNumber => _deviceCreationInformation.SerialNumber;

        /// <inheritdoc />
        public string ProductName => _deviceCreationInformation.ProductName;

        /// <inheritdoc />
        public DeviceType DeviceType => _deviceCreationInformation.DeviceType;

        /// <inheritdoc />
        public ulong ProductIdentifier => _deviceCreationInformation.ProductIdentifier;

        /// <inheritdoc />
        public string ChassisOrParentName => _deviceCreationInformation.ChassisOrParentName;

        /// <inheritdoc />
        public ulong ChassisOrParentSlot => _deviceCreationInformation.ChassisOrParentSlot;

        /// <inheritdoc />
        public ulong ChassisNumber => _deviceCreationInformation.ChassisNumber;

        /// <inheritdoc />
        public ulong ProductCategory => 0UL;

        /// <inheritdoc />
        public string RuntimeRegistryKeyLocation => string.Empty;

        /// <inheritdoc />
        public BusType BusType => BusType.Pxi;

        /// <inheritdoc />
        public IEnumerable<string> Sources => Enumerable.Empty<string>();

        /// <inheritdoc />
        public IEnumerable<SourceIdentificationInformation> SourceIdentificationInformations => Enumerable.Empty<SourceIdentificationInformation>();

        /// <inheritdoc />
        public bool CanExpandAcrossChassis(IDeviceInformation otherDevice) => false;

        /// <inheritdoc />
        public bool IsDeviceSupported => true;

        /// <inheritdoc />
        public string DefaultSource => string.Empty;

        /// <inheritdoc />
        public ISourceCapabilities CapabilitiesForSource(string source)
        {
            // No source has capabilities, so callers get null for any source name, including an
            // empty one.
            return null;
        }

        /// <inheritdoc />
        public ISourceCapabilities CapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation)
        {
            // Behaves the same as the string overload: null for any identification.
            return null;
        }

        /// <inheritdoc />
        public IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<string> activeSources, bool returnAllSourcesForSingleChannel)
            => Enumerable.Empty<string>();

        /// <inheritdoc />
        public IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<SourceIdentificationInformation> activeSources, bool returnAllSourcesForSingleChannel)
            => Enumerable.Empty<string>();

        /// <inheritdoc />
        public void GetModelNamesForSource(string source, out string deviceModelName, out string accessoryModelName)
        {
            // Both outputs are set to empty strings whatever source is passed, since out
            // parameters must be assigned.
            deviceModelName = string.Empty;
            accessoryModelName = string.Empty;
        }

        /// <inheritdoc />
        public void GetModelNamesForSource(SourceIdentificationInformation sourceIdentificationInformation, out string deviceModelName, out string accessoryModelName)
        {
            deviceModelName = string.Empty;
            accessoryModelName = string.Empty;
        }

        /// <inheritdoc />
        public IHelpSource GetPinoutHelpSourceForChannelSource(string source)
        {
            // No pinout help exists for any channel source.
            return null;
        }

        /// <inheritdoc />
        public IHelpSource GetPinoutHelpSourceForChannelSource(SourceIdentificationInformation sourceIdentificationInformation)
        {
            return null;
        }

        /// <inheritdoc />
        public bool IsDeviceCompatible(string otherDevice)
        {
            // No other device is compatible with this one, whatever name is passed.
            return false;
        }

        /// <inheritdoc />
        public bool SupportsMultipleChannels(string source) => false;

        /// <inheritdoc />
        public bool SupportsMultipleChannels(SourceIdentificationInformation sourceIdentificationInformation) => false;

        /// <inheritdoc />
        public void UpdateChassisOrParentName(string newChassisOrParentName)
        {
            // The rename is stored in the shared creation object, which ChassisOrParentName reads
            // from.
            _deviceCreationInformation.UpdateChassisOrParentName(newChassisOrParentName);
        }

        /// <inheritdoc />
        public void UpdateName(string newName)
        {
            // DeviceName reads from the same object this call updates.
            _deviceCreationInformation.UpdateName(newName);
        }

        /// <inheritdoc />
        public void UpdateChassisNumber(ulong newNumber)
        {
            // ChassisNumber reads from the same object this call updates.
            _deviceCreationInformation.UpdateChassisNumber(newNumber);
        }
    }
}
