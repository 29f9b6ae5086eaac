using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Convenience methods to help with queries that must correlate a source name to its device.
    /// </summary>
    public static class DeviceManagerExtensions
    {
        /// <summary>
        /// Try to get the device information based on the device identifier - the device name along with the server.
        /// </summary>
        public static bool TryGetDeviceInformation(this IDeviceManager deviceManager,
            DeviceIdentifier deviceIdentifier, out IDeviceInformation deviceInfo)
        {
            // The identifier is first turned into a name plus product ID, because the manager's
            // overload needs both. An unknown device still gets the fallback product ID instead of
            // failing here.
            return deviceManager.TryGetDeviceInformation(GetDeviceIdInfoForDeviceIdentifier(deviceManager, deviceIdentifier), out deviceInfo);
        }

        /// <summary>
        /// Gets the device information given the device name. This does not look up accessories.
        /// </summary>
        /// <remarks>
        /// To get information for an accessory, use the device identifier. If the device is not connected, this method
        /// will get the device information for a non-connected device, which is an accessory arrangement. Additional server
        /// information can be found using <see cref="GetDeviceInformation(IDeviceManager,DeviceIdentifier)"/>.
        /// </remarks>
        public static IDeviceInformation GetDeviceInformation(this IDeviceManager deviceManager, string deviceName)
        {
            // Only the name is matched, so on several servers the first device with this name
            // supplies the product ID.
            return deviceManager.GetDeviceInformation(GetDeviceIdInfoForDeviceName(deviceManager, deviceName));
        }

        /// <summary>
        /// Gets the device information given the device name along with the Server on which it was found.
        /// </summary>
        public static IDeviceInformation GetDeviceInformation(this IDeviceManager deviceManager,
            DeviceIdentifier deviceIdentifier)
        {
            // Both name and server must match, so a device with the same name on another server is
            // not used.
            return deviceManager.GetDeviceInformation(GetDeviceIdInfoForDeviceIdentifier(deviceManager, deviceIdentifier));
        }
        
        /// <summary>
        /// Get the device capabilities given the device name. This does not look up accessories.
        /// </summary>
        /// <remarks>
        /// To get capabilities for an accessory, just use DeviceInformation.CachedCapabilities.
        /// </remarks>
        public static IDeviceCapabilities GetDeviceCapabilities(this IDeviceManager deviceManager, string deviceName)
        {
            return deviceManager.GetDeviceCapabilities(GetDeviceIdInfoForDeviceName(deviceManager, deviceName));
        }


        /// <summary>
        /// Gets the model name and component model name for the provided source. Useful for getting info 
        /// before a device has been selected.
        /// </summary>
        /// <param name="deviceManager">This device manager.</param>
        /// <param name="source">The source to get information for.</param>
        /// <param name="deviceModelName">The device model, or empty if not found.</param>
        /// <param name="accessoryModelName">The accessory model name, or empty string if the device does not have any.</param>
        public static void GetModelNamesForSource(this IDeviceManager deviceManager,
            string source, out string deviceModelName, out string accessoryModelName)
        {
            // An unknown source is still passed on, with the fallback product ID and the default
            // server.
            deviceManager.GetModelNamesForSource(GetSourceIdInfoForSource(deviceManager, source),
                out deviceModelName, out accessoryModelName);
        }
        /// <summary>
        /// Gets the pinout help source for the device associated with the provided source.
        /// </summary>
        /// <param name="deviceManager">This device manager.</param>
        /// <param name="source">The source to get the pinout help source for.</param>
        /// <returns>The help source for the pinout of the device, or null if there is no
        /// help source (e.g. it is a simulated device).</returns>
        public static IHelpSource? GetPinoutHelpSourceForChannelSource(this IDeviceManager deviceManager,
            string source)
        {
            return deviceManager.GetPinoutHelpSourceForChannelSource(GetSourceIdInfoForSource(deviceManager, source));
        }

        /// <summary>
        /// Gets the device capabilities for a given source. This will look up the serving device for that 
        /// source as well as any accessories.
        /// </summary>
        /// <param name="deviceManager">This device manager.</param>
        /// <param name="source">The source to get the known capabilities for.</param>
        /// <returns>The capabilities of the device if found, or null otherwise.</returns>
        public static IDeviceCapabilities GetDeviceCapabilitiesForSource(this IDeviceManager deviceManager,
            string source)
        {
            return deviceManager.GetDeviceCapabilitiesForSource(GetSourceIdInfoForSource(deviceManager, source));
        }

        /// <summary>
        /// Tries to get the device capabilities for a given source. This will look up the serving device for that 
        /// source as well as any accessories.
        /// </summary>
        /// <param name="deviceManager">This device manager.</param>
        /// <param name="source">The source to get the known capabilities for.</param>
        /// <param name="capabilities">The capabilities of the device if found, or null otherwise.</param>
        public static bool TryGetDeviceCapabilitiesForSource(this IDeviceManager deviceManager,
            string source, out IDeviceCapabilities capabilities)
        {
            return deviceManager.TryGetDeviceCapabilitiesForSource(GetSourceIdInfoForSource(deviceManager, source), out capabilities);
        }

        /// <summary>
        /// Gets the source capabilities for a given source. This looks up the source independent of its device,
        /// and may be null if the source is not valid.
        /// </summary>
        /// <param name="deviceManager">This device manager.</param>
        /// <param name="source">The source to get the known capabilities for.</param>
        /// <returns>The capabilities of the source if valid.</returns>
        public static ISourceCapabilities GetSourceCapabilities(this IDeviceManager deviceManager,
            string source)
        {
            return deviceManager.GetSourceCapabilities(GetSourceIdInfoForSource(deviceManager, source));
        }
        
        /// <summary>
        /// Gets this list of active sources that are compatible together. This evaluates the known capabilities
        /// of the the provided active sources, then offers all possible compatible sources. This includes the provided
        /// active sources as well as any sources that are compatible with all of the active sources. If your session supports
        /// multiple sources per channel (for single channel activity), you can decide if you want the filtered list to include only
        /// sources that are compatible with each existing active source independently (as if there was only a single active source)
        /// or only sources that are compatible with all of the existing active sources together.
        /// </summary>
        /// <remarks>
        /// Note that there is some risk in only passing one source to this method, unless all of the device's
        /// relevant features are essentially tied together. For example, if you pass a digital line but do
        /// not pass an analog channel, then this method will go through only its knowledge of the device's analog
        /// capabilities when deciding which digital lines are compatible.
        /// </remarks>
        /// <param name="deviceManager">This device manager.</param>
        /// <param name="activeSources">
        ///  A collection of sources that should be considered active. This collection must be on the same device.
        /// </param>
        /// <param name="returnAllSourcesForSingleChannel">
        /// Flag to indicate whether to return all compatible sources with each of the provided active sources independently.
        /// Default is false, so that only the sources that are compatible with all of the provided active sources are returned.
        /// </param>
        /// <returns>The set of sources that are compatible with the provided sources</returns>
        public static IEnumerable<string> GetAvailableCompatibleSources(this IDeviceManager deviceManager,
            IEnumerable<string> activeSources, bool returnAllSourcesForSingleChannel)
        {
            // Each active source is resolved on its own. Unknown sources still get an entry, so
            // the list always has one entry per input source, in input order.
            var sourceIdInfos = new List<SourceIdentificationInformation>();
            foreach (var source in activeSources)
            {
                sourceIdInfos.Add(GetSourceIdInfoForSource(deviceManager, source));
            }
            // Resolution is eager, so the lookups are done before the manager runs its
            // compatibility check.
            return deviceManager.GetAvailableCompatibleSources(sourceIdInfos, returnAllSourcesForSingleChannel);
        }

        /// <returns>A SourceIdentificationInformation for the source name</returns>
        private static SourceIdentificationInformation GetSourceIdInfoForSource(IDeviceManager deviceManager,
            string source)
        {
            // Source names are compared with string.Equals, so the match is exact and
            // case-sensitive. The query is lazy, and each FirstOrDefault below runs it again.
            var sourceIds = from sourceIdInfo in deviceManager.SourceIdentificationInformations
                where sourceIdInfo.Source.Equals(source)
                select sourceIdInfo;
            // If no source matches, the product ID falls back to the fixed constant and the server
            // to GrpcDeviceServerIdentifier.Default. If several match, the first one wins.
            ulong productId = sourceIds.FirstOrDefault()?.ProductIdentifier ?? 0xFFFFF002;
            // This runs the query again. It agrees with the product ID above only if
            // SourceIdentificationInformations does not change in between.
            var server = sourceIds.FirstOrDefault()?.Server ?? GrpcDeviceServerIdentifier.Default;
            // The source name is kept as given, even when it matched nothing.
            return new SourceIdentificationInformation(source, productId, server);
        }

        /// <returns>A DeviceIdentificationInformation for the device name</returns>
        private static DeviceIdentificationInformation GetDeviceIdInfoForDeviceName(IDeviceManager deviceManager,
            string deviceName)
        {
            // Any device with the name will do, we just need the product ID.
            var deviceIds = from deviceIdInfo in ((DeviceManager)deviceManager).AllItems
                where deviceIdInfo.Name.Equals(deviceName)
                select deviceIdInfo;
            // The cast in the query runs here, when the query is enumerated, so a manager that is
            // not a DeviceManager throws InvalidCastException.
            ulong productId = deviceIds.FirstOrDefault()?.ProductIdentifier ?? 0xFFFFF002;
            // If no device has this name, the fixed fallback product ID is used.
            return new DeviceIdentificationInformation(deviceName, productId);

        }

        /// <returns>A DeviceIdentificationInformation for the device identifier</returns>
        private static DeviceIdentificationInformation GetDeviceIdInfoForDeviceIdentifier(IDeviceManager deviceManager,
            DeviceIdentifier devicesIdentifier)
        {
            // Any device with the name and identifier ID will do, we just need the product ID.
            var deviceIds = from info in ((DeviceManager)deviceManager).AllItems
                where info.Name.Equals(devicesIdentifier.Name) && info.Server.Equals(devicesIdentifier.Server)
                select info;
            // If nothing matches both name and server, the fallback product ID is used.
            ulong productId = deviceIds.FirstOrDefault()?.ProductIdentifier ?? 0xFFFFF002;
            // The whole identifier is passed on, not only the name, so the server reaches the
            // manager.
            return new DeviceIdentificationInformation(devicesIdentifier, productId);
        }

        /// <summary>
        /// Gets the device that is servicing the given source. This does not look up accessories. To get accessory
        /// information, directly query the cached accessories from DeviceInformation.
        /// </summary>
        public static IDeviceInformation GetDeviceInformationForSource(this IDeviceManager deviceManager, string source)
        {
            // Unknown sources resolve to the fallback product ID and the default server before the
            // lookup.
            return deviceManager.GetDeviceInformationForSource(GetSourceIdInfoForSource(deviceManager, source));
        }

        /// <summary>
        /// Gets the device capabilities given the device identifier. This does not look up accessories.
        /// </summary>
        /// <remarks>
        /// To get capabilities for an accessory, use the address.  If the
        /// device is not connected, this method will get the device capabilities for a non-connected device. To get
        /// capabilities for an accessory or device on an unknown server, just use GetCachedDeviceCapabilities( devicesIdentifier ).
        /// </remarks>
        public static IDeviceCapabilities GetDeviceCapabilities(this IDeviceManager deviceManager,
            DeviceIdentifier devicesIdentifier)
        {
            // The name and the server must both match for the real product ID to be found.
            return deviceManager.GetDeviceCapabilities(GetDeviceIdInfoForDeviceIdentifier(deviceManager, devicesIdentifier));
        }
    }
}
