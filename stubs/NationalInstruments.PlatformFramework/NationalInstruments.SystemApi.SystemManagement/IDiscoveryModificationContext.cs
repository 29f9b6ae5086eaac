// Stand-in for NationalInstruments.SystemApi.SystemManagement.IDiscoveryModificationContext of the maker's system API.
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemApi.SystemManagement
{
    /// <summary>
    /// The context in which discovery updates the system model content.
    /// </summary>
    public interface IDiscoveryModificationContext
    {
        /// <summary>
        /// Sets a property of the content.
        /// </summary>
        void SetValue<T>(ISystemModelContent content, DynamicPropertySymbol<T> symbol, T value);
    }
}
