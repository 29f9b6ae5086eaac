// Stand-in for NationalInstruments.SourceModel.ISystemModelContent of the maker's source model: a plain stand-in.
namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// A piece of hardware in the host's system model, with its dynamic property values.
    /// </summary>
    public interface ISystemModelContent
    {
        /// <summary>
        /// Gets the value of the symbol; false if it is not set.
        /// </summary>
        bool TryGetValue<T>(DynamicPropertySymbol<T> symbol, out T value);
    }
}
