// Stand-in for NationalInstruments.SystemManagement.IDiscoveryBackEndManager of the host's hardware discovery.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// Holds the discovery back ends that the host's discovery runs.
    /// </summary>
    public interface IDiscoveryBackEndManager
    {
        /// <summary>
        /// Gets the registered back ends.
        /// </summary>
        IEnumerable<IDiscoveryBackEnd> RegisteredBackEnds { get; }

        /// <summary>
        /// Registers the back ends.
        /// </summary>
        void RegisterBackEnds(IEnumerable<IDiscoveryBackEnd> backEnds);

        /// <summary>
        /// Prepares the back ends of the system to be unregistered.
        /// </summary>
        Task PreUnregisterBackEndsAsync(string persistentSystemId);

        /// <summary>
        /// Unregisters the back ends of the system.
        /// </summary>
        void UnregisterBackEnds(string persistentSystemId);

        /// <summary>
        /// Unregisters the back end.
        /// </summary>
        void UnregisterBackEnd(IDiscoveryBackEnd backEnd);
    }
}
