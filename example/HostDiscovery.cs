using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentFramework.Example
{
    /// <summary>
    /// The host's hardware discovery, as little of it as the framework calls: it keeps the back ends the framework
    /// registers, discovers nothing, and runs activities at once.
    /// </summary>
    internal sealed class HostDiscovery : IDiscoveryManager, IDiscoveryCatalog, IDiscoveryBackEndManager, IScheduledActivityManager
    {
        private readonly List<IDiscoveryBackEnd> _backEnds = new List<IDiscoveryBackEnd>();

        public event EventHandler<BatchHardwareUpdateEventArgs> BatchHardwareUpdatesCompleted;

        public IEnumerable<ISystemModelContent> Hardware => Enumerable.Empty<ISystemModelContent>();

        public IEnumerable<IDiscoveryBackEnd> RegisteredBackEnds => _backEnds.ToList();

        public bool IsUIThread => true;

        public Task EnsureFirstDiscoveryAsync(string systemId) => Task.CompletedTask;

        public Task RefreshSystemAsync(string systemId) => Task.CompletedTask;

        public void RegisterBackEnds(IEnumerable<IDiscoveryBackEnd> backEnds) => _backEnds.AddRange(backEnds);

        public Task PreUnregisterBackEndsAsync(string persistentSystemId) =>
            Task.WhenAll(_backEnds.Where(b => b.PersistentSystemId == persistentSystemId).Select(b => b.PreUnregisterAsync()));

        public void UnregisterBackEnds(string persistentSystemId) => _backEnds.RemoveAll(b => b.PersistentSystemId == persistentSystemId);

        public void UnregisterBackEnd(IDiscoveryBackEnd backEnd) => _backEnds.Remove(backEnd);

        public Task RunActivityAsync(ActivityResourceAffinities affinities, int priority, string name, Func<Task> activity) => activity();

        public Task RunBackgroundActivityAsync(string name, Action activity)
        {
            activity();
            return Task.CompletedTask;
        }

        public Task<T> RunBackgroundActivityAsync<T>(string name, Func<Task<T>> activity) => activity();
    }
}
