// Stand-in for NationalInstruments.SystemApi.SystemManagement.SystemApiResource of the maker's system API.
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SystemApi.SystemManagement
{
    /// <summary>
    /// A discovered resource and its properties.
    /// </summary>
    public class SystemApiResource : IDiscoveryResource
    {
        /// <summary>
        /// Creates a resource with the given name and properties.
        /// </summary>
        public SystemApiResource(string name, IReadOnlyPropertyBag bag)
        {
            Name = name;
            Bag = bag;
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <summary>
        /// Gets the properties of the resource.
        /// </summary>
        public IReadOnlyPropertyBag Bag { get; }
    }
}
