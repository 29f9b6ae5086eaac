namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents the attribute collection owned and shared by all attribute sources.
    /// </summary>
    public interface IAttributeCollection
    {
        /// <summary>
        /// To add the IAttributes to be synchronized in the end of the IAttributeSource.CollectSynchronizedAttributes()
        /// where the owners of IAttribute obtain the instance of IAttributeCollection.
        /// </summary>
        /// <param name="changedAttributes">the collected attributes during the IAttributeSource.CollectSynchronizedAttributes().</param>
        void AddAttributes(IEnumerable<IAttribute> changedAttributes);

        /// <summary>
        /// To clear the IAttributes to be synchronized in the object pool of IAttributeCollection.
        /// After updating the changed IAttributes, this method will be called in the end of the Sync.
        /// </summary>
        /// <returns>the collected attributes during the IAttributeSource.CollectSynchronizedAttributes().</returns>
        IEnumerable<IAttribute> ClearAttributes();
    }
}
