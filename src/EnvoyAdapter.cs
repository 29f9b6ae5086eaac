using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Linking;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel.Envoys;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// This class adapts the Envoy to provide access to need characteristics via properties
	/// instead of through specific items in the source model.
	/// </summary>
	public class EnvoyAdapter : IEnvoy
	{
		/// <summary>
		/// Lazy defers resolving the envoy until a property is first read; every property goes
		/// through Value.
		/// </summary>
		private readonly Lazy<Envoy> envoy;

		/// <summary>
		/// Initializes a new instance of the <see cref="EnvoyAdapter"/> class.
		/// </summary>
		/// <param name="lazyEnvoy">The lazy envoy.</param>
		public EnvoyAdapter(Lazy<Envoy> lazyEnvoy)
		{
			this.envoy = lazyEnvoy;
		}

		/// <summary>
		/// Gets a value indicating whether we are currently targeting live mode or are in design mode.
		/// </summary>
		public bool IsTargetingLiveView
		{
			get
			{
				return this.Envoy.IsTargetingLiveView();
			}
		}

		/// <summary>
		/// Gets the discovery catalog used by the system to track content,.
		/// </summary>
		public IDiscoveryCatalog DiscoveryCatalog
		{
			get
			{
				return SourceModelEnvoyExtensions.GetDiscoveryCatalog(this.Envoy);
			}
		}

		/// <summary>
		/// Gets the tree representing the design hardware.
		/// </summary>
		public ITree DesignHardwareRootTree
		{
			get
			{
				// Both design properties throw when targeting live view, so callers must check
				// IsTargetingLiveView first.
				if (this.Envoy.IsTargetingLiveView())
				{
					throw new InstrumentFrameworkException("Design Hardware Content should only be read when targeting live view");
				}

				var primaryTrueTarget = (IQualifiedScopeService)TargetScopeServiceHelpers.GetOwningTrueTargetScope(this.Envoy);
				var designEnvoy = primaryTrueTarget.Envoy;

				// The tree comes from the envoy of the owning true target, not from this envoy, so
				// it covers all hardware of that target.
				return EnvoyManagementUtilities.FindSystemModelFacade(designEnvoy).RootTree;
			}
		}

		/// <summary>
		/// Gets the hardware devices and chassis belonging to the True Target, as mapped by HardwareToTargetMap.
		/// </summary>
		/// <value>Collection of devices and chassis.</value>
		public IEnumerable<ISystemModelContent> DesignHardwareOnTarget
		{
			get
			{
				if (this.Envoy.IsTargetingLiveView())
				{
					throw new InstrumentFrameworkException("Design Hardware Content should only be read when targeting design view");
				}

				var primaryTrueTarget = (IQualifiedScopeService)TargetScopeServiceHelpers.GetOwningTrueTargetScope(this.Envoy);
				var designEnvoy = primaryTrueTarget.Envoy;
				var hardwareTargetMap = new HardwareToTargetMap();
				hardwareTargetMap.MapHardware(designEnvoy);
				// Both directly and indirectly hosted hardware count here, whereas
				// GetHardwareContent keeps only directly hosted.
				Func<HardwareToTargetMapping, bool> getIndirectOrDirectlyHostedHardware = mapping =>
					mapping.ConnectionType == HardwareToTargetConnectionType.DirectlyHosted ||
					mapping.ConnectionType == HardwareToTargetConnectionType.IndirectlyHosted;
				
				// Deferred query over a map built when the getter runs; callers enumerate it with
				// ToList.
				return hardwareTargetMap.AllHardware
					.Where(getIndirectOrDirectlyHostedHardware)
					.Select(mapping => mapping.Process);
			}
		}

		/// <summary>
		/// Gets the system diagram definition for the project referred to by the envoy.
		/// </summary>
		public NationalInstruments.SourceModel.Element ProjectSystemDiagramDefinition
		{
			get
			{
				return EnvoyManagementUtilities.FindSystemDiagramDefinition(this.Envoy.Project);
			}
		}

		private Envoy Envoy
		{
			get
			{
				return this.envoy.Value;
			}
		}
	}
}
