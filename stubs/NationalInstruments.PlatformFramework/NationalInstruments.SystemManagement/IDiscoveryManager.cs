// Stand-in for NationalInstruments.SystemManagement.IDiscoveryManager of the host's hardware discovery service: a plain stand-in.
using System.Threading.Tasks;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// The host's hardware discovery.
    /// </summary>
    public interface IDiscoveryManager
    {
        /// <summary>
        /// Completes when the first discovery of the target has run.
        /// </summary>
        Task EnsureFirstDiscoveryAsync(string target);
    }
}
