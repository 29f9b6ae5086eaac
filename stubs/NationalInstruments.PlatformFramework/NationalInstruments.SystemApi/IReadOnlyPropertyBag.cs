// Stand-in for NationalInstruments.SystemApi.IReadOnlyPropertyBag of the maker's system API.
namespace NationalInstruments.SystemApi
{
    /// <summary>
    /// The properties of a resource, by tag.
    /// </summary>
    public interface IReadOnlyPropertyBag
    {
        /// <summary>
        /// Gets the value of the property, or null when it is not set.
        /// </summary>
        object this[AttributeTag tag] { get; }
    }
}
