// Stand-in for NationalInstruments.SystemManagement.IDiscoveryResource of the host's hardware discovery.
namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// A discovered resource, such as a device.
    /// </summary>
    public interface IDiscoveryResource
    {
        /// <summary>
        /// Gets the name of the resource.
        /// </summary>
        string Name { get; }
    }
}
