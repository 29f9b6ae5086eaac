namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface represents the observer which is responsible for reconciling with the changed value.
    /// </summary>
    /// <remarks>
    /// Attribute Observer observes IAttributeUpdater changes. It provides a mechanism for IInstrument or IChannel
    /// to observe IAttribute updates. The observers will signal when new updates arrive.
    /// This interface represents the observer paradigm that is commonly used in CLR architectures.
    /// </remarks>
    public interface IAttributeObserver
    {
        /// <summary>
        /// Notifies the registered and enabled <see cref="IAttributeObserver"/>s that attribute changes have begun.
        /// </summary>
        /// <param name="sender">the sender object</param>
        /// <param name="attributes">The attribute that has changed.</param>
        void OnChangeAttributes(IAttributeUpdater sender, IReadOnlyCollection<IAttribute> attributes);
    }
}
