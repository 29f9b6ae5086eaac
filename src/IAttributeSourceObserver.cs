namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface shall be used for observing any dynamic configuration changes during instrument online.
    /// </summary>
    public interface IAttributeSourceObserver
    {
        /// <summary>
        /// This callback is invoked when new IAttributeSource files are added for the associated IAttributeSourceManager.
        /// </summary>
        /// <param name="attributeSourceManager">IAttributeSourceManager that added the attribute source.</param>
        /// <param name="addedAttributeSources">Attribute sources that were added.</param>
        void OnAddAttributeSource(IAttributeSourceManager attributeSourceManager, IEnumerable<IAttributeSource> addedAttributeSources);

        /// <summary>
        /// This callback is invoked when IAttributeSource files are removed for the associated IAttributeSourceManager.
        /// </summary>
        /// <param name="attributeSourceManager">IAttributeSourceManager that removed the attribute source.</param>
        /// <param name="removedAttributeSources">Attribute sources that were removed.</param>
        void OnRemoveAttributeSource(IAttributeSourceManager attributeSourceManager, IEnumerable<IAttributeSource> removedAttributeSources);

        /// <summary>
        /// This interface shall be used to manage driver to access the added and removed attribute sources. 
        /// </summary>
        /// <param name="attributeSourceManager">The IAttributeSourceManager that will call the API methods.</param>
        /// <param name="attributeSources">The added or removed attribute sources that can be revised for the IAttributeUpdateStrategy API.</param>
        void UpdateAttributeSource(IAttributeSourceManager attributeSourceManager, IEnumerable<IAttributeSource> attributeSources);
    }
}
