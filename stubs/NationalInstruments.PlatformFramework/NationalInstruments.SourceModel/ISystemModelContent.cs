// Stand-in for NationalInstruments.SourceModel.ISystemModelContent of the host's system model.
namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// An item of the host's system model, such as a discovered device.
    /// </summary>
    public interface ISystemModelContent
    {
        /// <summary>
        /// The name of the item.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the value of the property, if it is set.
        /// </summary>
        bool TryGetValue<T>(DynamicPropertySymbol<T> symbol, out T value);
    }
}
