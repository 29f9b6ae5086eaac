using Google.Protobuf.WellKnownTypes;
using NationalInstruments.Desktop.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.SystemManagement;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Extension methods on Envoy that decide between live view and deployed hardware by checking
    /// whether the owning true target scope is the dev system.
    /// </summary>
    public static class SystemModelEnvoyExtensions
    {
        /// <summary>
        /// Returns true if the env is targeting a live view system
        /// </summary>
        /// <param name="envoy"></param>
        /// <returns></returns>
        public static bool IsTargettingLiveView(this Envoy envoy)
        {
            var target = TargetScopeServiceHelpers.GetOwningTrueTargetScope(envoy);
            return DevSystemUtilities.IsDevSystemTarget(target);
        }

        /// <summary>
        /// Returns all system content for an envoy that is targeting the dev system if live view,
        /// or hardware that is mapped to the envoy's target if a deployed system
        /// </summary>
        /// <param name="envoy"></param>
        /// <returns></returns>
        public static IEnumerable<ISystemModelContent> GetHardwareContent(this Envoy envoy)
        {
            if (envoy.IsTargettingLiveView())
            {
                // Live view reports everything the discovery catalog currently sees, not only
                // hardware mapped to a target.
                var discoveryCatalog = envoy.Host.GetSharedExportedValue<IDiscoveryCatalog>();
                return discoveryCatalog.Hardware;
            }
            else
            {
                // The map is rebuilt on every call, so each enumeration reflects the current
                // mapping for this envoy.
                var map = new HardwareToTargetMap();
                map.MapHardware(envoy);

                // Only root connections are kept, so hardware reached through another mapping is
                // not listed twice; the result is lazy and evaluated when enumerated.
                return map.AllHardware
                    .Where(mapping => mapping.ConnectionType == HardwareToTargetConnectionType.Root)
                    .Select(mapping => mapping.Process);
            }
        }

        /// <summary>
        /// Returns the discovery catalog for live view, or null for RTOS deployment
        /// </summary>
        /// <param name="envoy"></param>
        /// <returns></returns>
        public static IDiscoveryCatalog GetDiscoveryCatalog(this Envoy envoy)
        {
            // Callers must handle null here, since a deployed target has no discovery catalog.
            if (!envoy.IsTargettingLiveView())
            {
                return null;
            }

            return envoy.Host.GetSharedExportedValue<IDiscoveryCatalog>();
        }
    }
}
