// Stand-in for NationalInstruments.SystemApi.SystemManagement.ISystemApiBackEnd of the maker's system API.
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SystemApi.SystemManagement
{
    /// <summary>
    /// A discovery back end that describes its resources with property bags.
    /// </summary>
    public interface ISystemApiBackEnd : IDiscoveryBackEnd
    {
    }
}
