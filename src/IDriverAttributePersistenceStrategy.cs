namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents whether the associated driver attribute should be persisted to configuration.
    /// </summary>
    public interface IDriverAttributePersistenceStrategy
    {
        /// <summary>
        /// A flag indicating whether the associated driver attribute should be persisted.
        /// </summary>
        bool ShouldPersistAttribute { get; }
    }
}
