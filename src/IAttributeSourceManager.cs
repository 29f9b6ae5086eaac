namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// This interface represents the API methods for managing <see cref="IAttributeSource.AddAttributeSource"/> used for dynamic configuration within a driver.
    /// </summary>
    public interface IAttributeSourceManager
    {
        /// <summary>
        /// Gets a collection of added attribute source.
        /// </summary>
        /// <returns>added attribute sources used by driver operations.</returns>
        IEnumerable<IAttributeSource> HandleAddedAttributeSources();

        /// <summary>
        /// Gets a collection of removed attribute source.
        /// </summary>
        /// <returns>removed attribute sources used by driver operations.</returns>
        IEnumerable<IAttributeSource> HandleRemovedAttributeSources();

        /// <summary>
        /// Adds an attribute source used for configuring attribute information.
        /// </summary>
        /// <param name="lexicon">configuration lexicon for extracting data from an attribute source JSON container.</param>
        /// <param name="configuration">attribute configuration used to define the desired attribute source.</param>
        void AddAttributeSource(IConfigurationLexicon lexicon, JObject configuration);

        /// <summary>
        /// Remove all the attribute sources that have been added and all queued added or removed attribute sources.
        /// </summary>
        /// <remarks>
        /// Removing the driver added sources and the original default configurations are no
        /// longer available to observe.
        /// </remarks>
        void RemoveAllSources();

        /// <summary>
        /// This method clears any unprocessed added or removed attributes sources in the queues. Trying to dequeue attributes after clearing the source manager will result in unknown behavior.
        /// </summary>
        void ClearAddAndRemoveQueue();

        /// <summary>
        /// This method is used to register an observer interface in the driver to view IAttributeSource objects with live allocation.
        /// </summary>
        /// <param name="attributeSourceObserver">Attribute Source Observer interface implemented by the driver.</param>
        /// <returns>Current valid IAttributeSource available to observe.</returns>
        IEnumerable<IAttributeSource> AddAttributeSourceObserver(IAttributeSourceObserver attributeSourceObserver);

        /// <summary>
        /// This removes the IAttributeSource observer involved in notifications about live attribute source allocation.
        /// </summary>
        /// <param name="attributeSourceObserver">Observer to remove from the observer list.</param>
        void RemoveAttributeSourceObserver(IAttributeSourceObserver attributeSourceObserver);

        /// <summary>
        /// Notifies the registered observers about added and removed attribute sources.
        /// </summary>
        /// <param name="addedAttributeSources">Attribute sources that were added.</param>
        /// <param name="removedAttributeSources">Attribute sources that were removed.</param>
        void NotifyObservers(IEnumerable<IAttributeSource> addedAttributeSources, IEnumerable<IAttributeSource> removedAttributeSources);

        /// <summary>
        /// Initializes the manager with the model and driver mementos.
        /// </summary>
        /// <param name="modelMemento">The model memento.</param>
        /// <param name="driverMemento">The driver memento.</param>
        void InitializeMemento(IInstrumentMemento modelMemento, IInstrumentMemento driverMemento);
    }
}
