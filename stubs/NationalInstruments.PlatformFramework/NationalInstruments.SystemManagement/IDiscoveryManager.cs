// Stand-in for NationalInstruments.SystemManagement.IDiscoveryManager of the host's hardware discovery.
using System.Threading.Tasks;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// Runs the host's hardware discovery, per system.
    /// </summary>
    public interface IDiscoveryManager
    {
        /// <summary>
        /// Completes when the first discovery of the system has been done.
        /// </summary>
        Task EnsureFirstDiscoveryAsync(string systemId);

        /// <summary>
        /// Discovers the hardware of the system again.
        /// </summary>
        Task RefreshSystemAsync(string systemId);
    }
}
