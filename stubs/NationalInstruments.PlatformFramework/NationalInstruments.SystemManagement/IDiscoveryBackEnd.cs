// Stand-in for NationalInstruments.SystemManagement.IDiscoveryBackEnd of the host's hardware discovery.
using System.Threading.Tasks;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// Discovers the hardware of one system for the host's discovery.
    /// </summary>
    public interface IDiscoveryBackEnd
    {
        /// <summary>
        /// Gets the id of the system whose hardware this back end discovers.
        /// </summary>
        string PersistentSystemId { get; }

        /// <summary>
        /// Prepares the back end to be unregistered.
        /// </summary>
        Task PreUnregisterAsync();
    }
}
