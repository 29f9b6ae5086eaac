/*
 * Adds string-keyed overloads for device capability queries. Each overload turns the source name
 * into a SourceIdentificationInformation and forwards it to the interface member that takes that
 * type. The lookup takes the product identifier and server from the first capability entry whose
 * source matches exactly. A source that is not listed still produces an identification, using a
 * fixed fallback product identifier and the default gRPC server, so none of these overloads fails
 * on an unknown name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    public static class DeviceCapabilitiesExtensions
    {
        public static ISourceCapabilities CapabilitiesForSource(this IDeviceCapabilities deviceCapabilities,
            string source)
        {
            return deviceCapabilities.CapabilitiesForSource(GetSourceIdInfoForSource(deviceCapabilities, source));
        }

        public static IHelpSource GetPinoutHelpSourceForChannelSource(
            this IDeviceCapabilities deviceCapabilities, string source)
        {
            return deviceCapabilities.GetPinoutHelpSourceForChannelSource(
                GetSourceIdInfoForSource(deviceCapabilities, source));
        }

        public static IEnumerable<string> GetAvailableCompatibleSources(this IDeviceCapabilities deviceCapabilities,
            IEnumerable<string> activeSources, bool returnAllSourcesForSingleChannel)
        {
            var activeSourcesSourceIdInfo = new List<SourceIdentificationInformation>();
            foreach (var source in activeSources)
            {
                // One lookup per active source, keeping the caller's order.
                activeSourcesSourceIdInfo.Add(GetSourceIdInfoForSource(deviceCapabilities, source));
            }
            // The flag is passed through unchanged; this overload only converts the source names.
            return deviceCapabilities.GetAvailableCompatibleSources(activeSourcesSourceIdInfo,
                returnAllSourcesForSingleChannel);
        }

        public static void GetModelNamesForSource(this IDeviceCapabilities deviceCapabilities, string source,
                    out string deviceModelName, out string accessoryModelName)
        {
            deviceCapabilities.GetModelNamesForSource(GetSourceIdInfoForSource(deviceCapabilities, source), out deviceModelName, out accessoryModelName);
        }

        public static bool SupportsMultipleChannels(this IDeviceCapabilities deviceCapabilities,
            string source)
        {
            return deviceCapabilities.SupportsMultipleChannels(GetSourceIdInfoForSource(deviceCapabilities, source));
        }

        private static SourceIdentificationInformation GetSourceIdInfoForSource(IDeviceCapabilities deviceCapabilities, string source)
        {
            // string.Equals here is ordinal and case-sensitive. The deferred query is evaluated
            // once for each FirstOrDefault call below.
            var sameSource = deviceCapabilities.SourceIdentificationInformations.Where(sourceIdInfo => sourceIdInfo.Source.Equals(source));
            // An unknown source gets this fixed constant instead of an error.
            var productId = sameSource.FirstOrDefault()?.ProductIdentifier ?? 4294963202ul;
            // The default server is used when the source is not listed, matching the default
            // DeviceCreationInformation uses for a null server.
            var server = sameSource.FirstOrDefault()?.Server ?? GrpcDeviceServerIdentifier.Default;
            return new SourceIdentificationInformation(source, productId, server);
        }
    }
}
