namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the provider to raise the IAttribute change notifications.
    /// </summary>
    public interface IAttributeUpdater
    {
        /// <summary>
        /// Gets the <see cref="IAttributeObserver"/> associated with the attribute change.
        /// </summary>
        IAttributeObserver AttributeObserver { get; }
    }
}
