// Stand-in for the host's hardware discovery: holds the hardware that its callers add, and raises its events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// The discovered hardware of the system: what its callers add, rename and remove.
    /// </summary>
    public class DiscoveryCatalog : IDiscoveryCatalog, IDiscoveryManager
    {
        private readonly List<ISystemModelContent> _hardware = new List<ISystemModelContent>();

        /// <inheritdoc />
        public event EventHandler<BatchHardwareUpdateEventArgs> BatchHardwareUpdatesCompleted;

        /// <inheritdoc />
        public IEnumerable<ISystemModelContent> Hardware
        {
            get
            {
                lock (_hardware)
                {
                    return _hardware.ToList();
                }
            }
        }

        /// <summary>
        /// Adds the hardware and raises its added event.
        /// </summary>
        public void Add(ISystemModelContent hardware)
        {
            lock (_hardware)
            {
                _hardware.Add(hardware);
            }

            Raise(new HardwareAddedEventArgs(hardware));
        }

        /// <summary>
        /// Gives the hardware a new alias and raises its modified event.
        /// </summary>
        public void Rename(SystemModelContent hardware, string newAlias)
        {
            hardware.TryGetValue(DiscoverySymbols.HardwareAlias, out var oldAlias);
            hardware.SetValue(DiscoverySymbols.HardwareAlias, newAlias);
            Raise(new HardwareModifiedEventArgs(hardware, new[] { new SymbolValueChange(DiscoverySymbols.HardwareAlias, oldAlias, newAlias) }, Array.Empty<SymbolValueChange>()));
        }

        /// <summary>
        /// Removes the hardware with the items under it, and raises its removed event.
        /// </summary>
        public void Remove(ISystemModelContent hardware)
        {
            List<ISystemModelContent> removed;
            lock (_hardware)
            {
                removed = _hardware.Where(item => item == hardware || item.AncestorContent.Contains(hardware)).ToList();
                _hardware.RemoveAll(removed.Contains);
            }

            Raise(new HardwareRemovedEventArgs(hardware, removed));
        }

        /// <inheritdoc />
        public Task EnsureFirstDiscoveryAsync(string systemId) => Task.CompletedTask;

        /// <inheritdoc />
        public Task RefreshSystemAsync(string systemId) => Task.CompletedTask;

        private void Raise(HardwareEventArgs update)
        {
            BatchHardwareUpdatesCompleted?.Invoke(this, new BatchHardwareUpdateEventArgs(new[] { update }));
        }
    }
}
