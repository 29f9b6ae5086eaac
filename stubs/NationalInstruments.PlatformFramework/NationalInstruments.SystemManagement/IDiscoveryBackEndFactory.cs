// Stand-in for NationalInstruments.SystemManagement.IDiscoveryBackEndFactory of the host's hardware discovery.
namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// An exported part that adds discovery back ends to the host's discovery.
    /// </summary>
    public interface IDiscoveryBackEndFactory
    {
        /// <summary>
        /// Gives the factory the manager it registers its back ends with.
        /// </summary>
        void Initialize(IDiscoveryBackEndManager manager);
    }
}
