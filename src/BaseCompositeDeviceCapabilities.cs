/*
 * Presents a group of devices as one device. Its identity values are fixed placeholders: empty
 * strings, zero, ulong.MaxValue for numbers and slots, BusType.None and DeviceType.Unknown. Source
 * lists, source capabilities, pinout help, model names and compatible-source queries are all
 * passed to the owning device manager. SupportsMultipleChannels first asks the manager which
 * member device owns the source, then asks that device. IsDeviceCompatible combines the answers of
 * every member device and chassis the manager enumerates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A simple base class for composite device capabilities that delegates source queries to its device manager
    /// </summary>
    /// <typeparam name="TDeviceCapabilitiesType">The concrete device capabilities type</typeparam>
    public class BaseCompositeDeviceCapabilities<TDeviceCapabilitiesType> : IDeviceCapabilities
        where TDeviceCapabilitiesType : class, IDeviceCapabilities
    {
        /// <summary>
        /// Every source-related member reads through this field on each access, so results follow
        /// the manager's current state rather than a snapshot taken at construction.
        /// </summary>
        private readonly IDeviceManager _deviceManager;

        /// <summary>
        /// Constructs a new instance
        /// </summary>
        /// <param name="deviceManager">The device manager this device capabilities belongs to</param>
        public BaseCompositeDeviceCapabilities(IDeviceManager deviceManager)
        {
            // No null check is made here, so a null manager only fails later, at the first member
            // that uses it.
            _deviceManager = deviceManager;
        }

        /// <inheritdoc />
        public string DeviceName => string.Empty;

        /// <inheritdoc />
        public virtual string SerialNumber => string.Empty;

        /// <inheritdoc />
        public virtual string ProductName => string.Empty;

        /// <inheritdoc />
        public ulong ProductIdentifier => 0;

        /// <inheritdoc />
        public string RuntimeRegistryKeyLocation => string.Empty;

        /// <inheritdoc />
        public ulong ProductCategory => 0;

        /// <inheritdoc />
        public BusType BusType => BusType.None;

        /// <inheritdoc />
        public string ChassisOrParentName => string.Empty;

        /// <inheritdoc />
        public ulong ChassisNumber => ulong.MaxValue;

        /// <inheritdoc />
        public ulong ChassisOrParentSlot => ulong.MaxValue;

        /// <inheritdoc />
        public string ParentDeviceName => string.Empty;

        /// <inheritdoc />
        public ulong ParentDeviceSlot => ulong.MaxValue;

        /// <inheritdoc />
        public virtual IEnumerable<string> Sources => SourceIdentificationInformations.Select(sourceIdInfo => sourceIdInfo.Source).ToList();

        /// <inheritdoc />
        public IEnumerable<SourceIdentificationInformation> SourceIdentificationInformations =>
            _deviceManager.SourceIdentificationInformations;

        /// <inheritdoc />
        public DeviceType DeviceType => DeviceType.Unknown;

        /// <inheritdoc />
        public bool IsDeviceSupported => false;

        /// <inheritdoc />
        public string DefaultSource => DeviceManager.Sources.FirstOrDefault();

        /// <summary>Returns a reference to the device manager this device capabilities instance belongs to.</summary>
        protected IDeviceManager DeviceManager => _deviceManager;

        /// <inheritdoc />
        public ISourceCapabilities CapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation)
        {
            // The overload taking the structured source identification is passed through to the
            // manager's matching overload.
            return _deviceManager.GetSourceCapabilities(sourceIdentificationInformation);
        }

        /// <inheritdoc />
        public ISourceCapabilities CapabilitiesForSource(string source)
        {
            // The overload taking a plain source name is passed through to the manager's string
            // overload.
            return _deviceManager.GetSourceCapabilities(source);
        }

        /// <inheritdoc />
        public IHelpSource GetPinoutHelpSourceForChannelSource(SourceIdentificationInformation sourceIdentificationInformation)
        {
            // Pinout help comes from the manager, which can resolve which member device serves the
            // channel source.
            return _deviceManager.GetPinoutHelpSourceForChannelSource(sourceIdentificationInformation);
        }

        /// <inheritdoc />
        public IHelpSource GetPinoutHelpSourceForChannelSource(string source)
        {
            // The string form of the pinout help lookup is passed straight to the manager.
            return _deviceManager.GetPinoutHelpSourceForChannelSource(source);
        }

        /// <inheritdoc />
        public void UpdateName(string newName) => throw new NotImplementedException();

        /// <inheritdoc />
        public void UpdateChassisOrParentName(string newChassisOrParentName) => throw new NotImplementedException();

        /// <inheritdoc />
        public void UpdateChassisNumber(ulong newNumber) => throw new NotImplementedException();

        /// <inheritdoc />
        public bool IsDeviceCompatible(string otherDevice)
        {
            // The result starts as true, so if the manager visits no devices or chassis, the
            // composite reports itself compatible.
            var compatible = true;

            // Plain devices are checked first. Because && short-circuits, once any member returns
            // false, later members' IsDeviceCompatible is no longer called, though ForEach still
            // visits them.
            _deviceManager.ForEach(dev => compatible =
                compatible && dev.DeviceCapabilities.IsDeviceCompatible(otherDevice),
                DeviceType.Device);

            // Chassis reuse the same accumulator, so they can only turn a true result into false.
            // For example, if device A returns true and device B returns false, the result is
            // false and no chassis is asked.
            _deviceManager.ForEach(dev => compatible =
                compatible && dev.DeviceCapabilities.IsDeviceCompatible(otherDevice),
                DeviceType.Chassis);
            // The value is true only if every visited member reported compatibility.
            return compatible;
        }

        /// <inheritdoc />
        public IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<SourceIdentificationInformation> activeSourceIdInfos, bool returnAllSourcesForSingleChannel)
        {
            // The active-source filtering and the single-channel flag are handled entirely by the
            // manager.
            return _deviceManager.GetAvailableCompatibleSources(activeSourceIdInfos, returnAllSourcesForSingleChannel);
        }

        /// <inheritdoc />
        public IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<string> activeSources, bool returnAllSourcesForSingleChannel)
        {
            // This is the same pass-through as the overload above, keyed by source names.
            return _deviceManager.GetAvailableCompatibleSources(activeSources, returnAllSourcesForSingleChannel);
        }

        /// <inheritdoc />
        public void GetModelNamesForSource(string source, out string deviceModelName, out string accessoryModelName)
        {
            // Both out parameters are assigned by the manager call, which satisfies the out
            // contract.
            _deviceManager.GetModelNamesForSource(source, out deviceModelName, out accessoryModelName);
        }

        /// <inheritdoc />
        public void GetModelNamesForSource(SourceIdentificationInformation sourceIdentificationInformation, out string deviceModelName, out string accessoryModelName)
        {
            // This overload takes source identification information and forwards both out
            // parameters the same way.
            _deviceManager.GetModelNamesForSource(sourceIdentificationInformation, out deviceModelName, out accessoryModelName);
        }

        /// <inheritdoc />
        public bool SupportsMultipleChannels(SourceIdentificationInformation sourceIdentificationInformation)
        {
            // The manager picks the member device that owns this source, and that device's own
            // answer is returned.
            return _deviceManager.GetDeviceCapabilitiesForSource(sourceIdentificationInformation).SupportsMultipleChannels(sourceIdentificationInformation);
        }

        /// <inheritdoc />
        public bool SupportsMultipleChannels(string source)
        {
            // This is the string-keyed version of the same two-step lookup: owning device first,
            // then its answer.
            return _deviceManager.GetDeviceCapabilitiesForSource(source).SupportsMultipleChannels(source);
        }

        /// <inheritdoc />
        public bool CanExpandAcrossChassis(IDeviceInformation otherDevice) => false;
    }
}
