// Stand-in for the host's map of hardware to the targets of the project (HardwareToTargetMap, its mappings and connection types).
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel.Envoys;

namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>
    /// How hardware is connected to a target.
    /// </summary>
    public enum HardwareToTargetConnectionType
    {
        /// <summary>The hardware the target itself runs on.</summary>
        Root,

        /// <summary>Hardware that sits on the target itself.</summary>
        DirectlyHosted,

        /// <summary>Hardware that reaches the target through other hardware, such as a module in a chassis.</summary>
        IndirectlyHosted
    }

    /// <summary>
    /// The connection of one piece of hardware to a target.
    /// </summary>
    public class HardwareToTargetMapping
    {
        /// <summary>Creates the mapping.</summary>
        public HardwareToTargetMapping(ISystemModelContent process, HardwareToTargetConnectionType connectionType)
        {
            Process = process;
            ConnectionType = connectionType;
        }

        /// <summary>Gets the hardware.</summary>
        public ISystemModelContent Process { get; }

        /// <summary>Gets how the hardware is connected to the target.</summary>
        public HardwareToTargetConnectionType ConnectionType { get; }
    }

    /// <summary>
    /// Maps the hardware of a target's system model to the target.
    /// </summary>
    public class HardwareToTargetMap
    {
        private readonly List<HardwareToTargetMapping> _allHardware = new List<HardwareToTargetMapping>();

        /// <summary>Gets the mappings made, in the order of the target's hardware.</summary>
        public IEnumerable<HardwareToTargetMapping> AllHardware => _allHardware;

        /// <summary>
        /// Maps the hardware of the target's system model: hardware without a parent sits on the target directly, the
        /// rest reaches it through its parent.
        /// </summary>
        public void MapHardware(Envoy targetEnvoy)
        {
            var tree = EnvoyManagementUtilities.FindSystemModelFacade(targetEnvoy)?.RootTree as Tree;
            _allHardware.AddRange((tree?.Content ?? Enumerable.Empty<ISystemModelContent>()).Select(hardware => new HardwareToTargetMapping(
                hardware,
                hardware.Parent == null ? HardwareToTargetConnectionType.DirectlyHosted : HardwareToTargetConnectionType.IndirectlyHosted)));
        }
    }
}
