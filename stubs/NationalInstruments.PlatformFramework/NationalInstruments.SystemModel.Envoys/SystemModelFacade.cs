// Stand-in for the host's system model facade: the system model of a target, offered by the target's envoy.
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SystemModel.Envoys
{
    /// <summary>
    /// The system model of a target.
    /// </summary>
    public class SystemModelFacade
    {
        /// <summary>Gets the root of the target's hardware.</summary>
        public ITree RootTree { get; } = new Tree();
    }
}
