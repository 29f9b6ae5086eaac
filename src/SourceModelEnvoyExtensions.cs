using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Linking;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.SystemManagement;
using NationalInstruments.Desktop.SystemModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.SystemDiagram.Design;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// This class provides extensions to the source model Envoy to determine access to environment specific state.
	/// </summary>
	public static class SourceModelEnvoyExtensions
	{
		/// <summary>
		/// Determines if the envoy is targeting a DAQmx machine in live mode.
		/// </summary>
		/// <param name="envoy">The envoy to check if we are targeting a live view.</param>
		/// <returns>True if we are targeting live mode, false otherwise.</returns>
		public static bool IsTargetingLiveView(this Envoy envoy)
		{
			// Live view means the owning true target is a development system target.
			var trueTarget = TargetScopeServiceHelpers.GetOwningTrueTargetScope(envoy);
			return DevSystemUtilities.IsDevSystemTarget(trueTarget);
		}

		/// <summary>
		/// This method returns the "hardware content" based on how the envoy's target is configured. If the target is a "dev system target" then we return what has been mapped using the
		/// DAQmx Catalog. Else we check the infer reference'ed True Target (e.g. Computer) and retrieve the Hardware mapped to it.
		/// </summary>
		/// <returns>A collection of hardware content.</returns>
		public static IEnumerable<ISystemModelContent> GetHardwareContent(this Envoy envoy)
		{
			if (IsTargetingLiveView(envoy))
			{
				// In live mode hardware comes from the discovery catalog, with remote system
				// hardware filtered out.
				return GetDevSystemHardwareCollection(envoy).Hardware;
			}

			var targetHardwareCollection = new HardwareToTargetMap();
			var primaryTrueTarget = (IQualifiedScopeService)TargetScopeServiceHelpers.GetOwningTrueTargetScope(envoy);
			var designEnvoy = primaryTrueTarget.Envoy;
			targetHardwareCollection.MapHardware(designEnvoy);

			// Unlike EnvoyAdapter.DesignHardwareOnTarget, indirectly hosted hardware is excluded.
			return targetHardwareCollection.AllHardware
				.Where(mapping => mapping.ConnectionType == HardwareToTargetConnectionType.DirectlyHosted)
				.Select(mapping => mapping.Process);
		}

		/// <summary>
		/// Retrieves the discovery catalog used to track content.
		/// </summary>
		/// <returns>The discovery catalog associated with this envoy.</returns>
		public static IDiscoveryCatalog GetDiscoveryCatalog(this Envoy envoy)
		{
			// A shared exported value, so all envoys on the same host get the same catalog.
			return envoy.Host.GetSharedExportedValue<IDiscoveryCatalog>();
		}

		/// <summary>
		/// Retrieves the hardware collection for the dev system modeling this envoy.
		/// </summary>
		/// <param name="envoy">The envoy.</param>
		/// <returns>The collection of hardware devices.</returns>
		public static IDiscoveredHardwareCollection GetDevSystemHardwareCollection(this Envoy envoy)
		{
			return new DevSystemHardwareCollection(GetDiscoveryCatalog(envoy));
		}

		/// <summary>
		/// This class provides filtering for select remote devices and chassis in the hardware collection.
		/// </summary>
		private class DevSystemHardwareCollection : FilteredDiscoveredHardwareCollection
		{
			public DevSystemHardwareCollection(IDiscoveredHardwareCollection innerCollection)
				: base(innerCollection)
			{
			}

			protected override bool ShouldIncludeHardware(ISystemModelContent hardware)
			{
				// Only hardware not in a remote system is kept.
				return !DiagramDiscoveryUtilities.IsInRemoteSystem(hardware);
			}
		}
	}
}
