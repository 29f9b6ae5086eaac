// Stand-in for NationalInstruments.SystemApi.SystemManagement.SystemApiResourceChangeService of the maker's system API.
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemApi.SystemManagement
{
    /// <summary>
    /// Carries changes between the property bags of a back end and the system model content.
    /// </summary>
    public abstract class SystemApiResourceChangeService
    {
        /// <summary>
        /// Updates the content from the bag the back end gave; this is what the host's discovery runs.
        /// </summary>
        public void UpdateContent(ISystemApiBackEnd backEnd, ISystemModelContent content, IReadOnlyPropertyBag bag, IDiscoveryModificationContext context)
        {
            UpdateContentFromBag(backEnd, content, bag, context);
        }

        /// <summary>
        /// Writes a change into the bag.
        /// </summary>
        protected abstract void ApplyChangeToBag(ISystemApiBackEnd backEnd, ResourceChangeDescriptor changeDescriptor, PropertyBag bag, IResourceChangeContext context);

        /// <summary>
        /// Gets whether changes of this mode can be deployed.
        /// </summary>
        protected abstract bool SupportsChangeModeForDeployment(ResourceChangeMode mode);

        /// <summary>
        /// Updates the content from the bag.
        /// </summary>
        protected abstract void UpdateContentFromBag(ISystemApiBackEnd backEnd, ISystemModelContent content, IReadOnlyPropertyBag bag, IDiscoveryModificationContext context);
    }
}
