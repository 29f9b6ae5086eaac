// Stand-in for NationalInstruments.SourceModel.Persistence.FilteredDiscoveredHardwareCollection of the host's hardware discovery.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SourceModel.Persistence
{
    /// <summary>
    /// The part of another collection of discovered hardware that a derived class chooses.
    /// </summary>
    public abstract class FilteredDiscoveredHardwareCollection : IDiscoveredHardwareCollection
    {
        private readonly IDiscoveredHardwareCollection _innerCollection;

        /// <summary>Creates the collection over the given one.</summary>
        protected FilteredDiscoveredHardwareCollection(IDiscoveredHardwareCollection innerCollection)
        {
            _innerCollection = innerCollection;
            _innerCollection.BatchHardwareUpdatesCompleted += OnInnerBatchHardwareUpdatesCompleted;
        }

        /// <inheritdoc />
        public IEnumerable<ISystemModelContent> Hardware => _innerCollection.Hardware.Where(ShouldIncludeHardware);

        /// <inheritdoc />
        public event EventHandler<BatchHardwareUpdateEventArgs> BatchHardwareUpdatesCompleted;

        /// <summary>
        /// Gets whether the hardware belongs to this collection.
        /// </summary>
        protected abstract bool ShouldIncludeHardware(ISystemModelContent hardware);

        private void OnInnerBatchHardwareUpdatesCompleted(object sender, BatchHardwareUpdateEventArgs eventArgs)
        {
            var updates = eventArgs.AllUpdates.Where(update => ShouldIncludeHardware(update.Hardware)).ToList();
            if (updates.Count > 0)
            {
                BatchHardwareUpdatesCompleted?.Invoke(this, new BatchHardwareUpdateEventArgs(updates));
            }
        }
    }
}
