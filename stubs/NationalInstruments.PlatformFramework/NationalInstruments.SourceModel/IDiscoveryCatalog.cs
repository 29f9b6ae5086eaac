// Stand-in for NationalInstruments.SourceModel.IDiscoveryCatalog of the host's hardware discovery.
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// The host's catalog of discovered hardware.
    /// </summary>
    public interface IDiscoveryCatalog : IDiscoveredHardwareCollection
    {
    }
}
