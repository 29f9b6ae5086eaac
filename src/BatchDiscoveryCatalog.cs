using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SystemManagement;
using ISystemModelContent = NationalInstruments.SourceModel.ISystemModelContent;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class provides a simple class for batching up similar types of discovery events / devices from a single source.
    /// </summary>
    public sealed class BatchDiscoveryCatalog : IPollTimerObserver, IDeviceInformationProducer
    { 
        /// <summary>
        /// A batch is sent only after five further polls with events pending, about 500 ms at the
        /// 100 ms interval, so bursts of discovery events are merged.
        /// </summary>
        private const int MaximumPollsPerBatch = 5;
        private const double BatchIntervalInMilliseconds = 100;

        private readonly IDiscoveredHardwareCollection _discoveredHardwareCollection;
        private IPollTimer _pollTimer;
        private bool _finalized;
        private int _pollCount;
        private readonly object _incomingEventsLock = new object();
        private readonly IList<HardwareEventArgs> _incomingEvents = new List<HardwareEventArgs>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchDiscoveryCatalog"/> class.
        /// </summary>
        public BatchDiscoveryCatalog(IDiscoveredHardwareCollection discoveredHardwareCollection, IPollTimer pollTimer)
        {
            Verifier.VerifyArgumentIsNotNull(pollTimer, nameof(pollTimer));

            _discoveredHardwareCollection = discoveredHardwareCollection;
            discoveredHardwareCollection.BatchHardwareUpdatesCompleted += OnBatchHardwareUpdatesCompleted;

            _pollTimer = pollTimer;
            _pollTimer.SetInterval(BatchIntervalInMilliseconds);
            _pollTimer.Observer = this;
            _pollTimer.Start();
        }

        /// <summary>
        /// Gets or sets the observer.
        /// </summary>
        public IBatchDiscoveryCatalogObserver Observer { get; set; }

        /// <summary>
        /// Gets or sets the consumer told of the live devices in each batch.
        /// </summary>
        public IDeviceInformationConsumer Consumer { get; set; }

        /// <summary>
        /// Gets the creation information of the live hardware the collection holds.
        /// </summary>
        public IList<IDeviceCreationInformation> DeviceCreationInformations => GetLiveDeviceCreationInformations(_discoveredHardwareCollection.Hardware.ToList());

        /// <summary>
        /// Stops polling and following the collection.
        /// </summary>
        public void FinalizeDeviceInformationProducer()
        {
            FinalizeBatchDiscoveryCatalog(_discoveredHardwareCollection);
        }

        /// <summary>
        /// Clear the incoming event cache and stop polling.
        /// This should be called when the model is deactivated (but is not required), and is intended to
        /// stop polling when the model is offline.
        /// </summary>
        public void FinalizeBatchDiscoveryCatalog(IDiscoveredHardwareCollection discoveredHardwareCollection)
        {
            if (_finalized)
            {
                return;
            }

            // The clear happens outside _incomingEventsLock, unlike the other accesses to the
            // list.
            _incomingEvents.Clear();
            // The flag makes a second call a no-op, so the timer and event handler are released
            // only once.
            _finalized = true;

            if (_pollTimer != null)
            {
                _pollTimer.Stop();
                _pollTimer.Observer = null;
                _pollTimer = null;
            }

            // Passing null still stops polling but leaves the hardware event subscription
            // attached.
            if (discoveredHardwareCollection == null)
            {
                return;
            }

            discoveredHardwareCollection.BatchHardwareUpdatesCompleted -= OnBatchHardwareUpdatesCompleted;
        }

        /// <inheritdoc />
        public IReadOnlyList<WorkItem> OnCreatePollWorkItems(IPollTimer timer)
        {
            lock (_incomingEventsLock)
            {
                // Only the emptiness check holds the lock; _pollCount is touched only from poll
                // callbacks.
                if (!_incomingEvents.Any())
                {
                    return null;
                }
            }

            if (_pollCount < MaximumPollsPerBatch)
            {
                ++_pollCount;
                return null;
            }

            _pollCount = 0;

            // Processing runs on the main thread because the observer is expected to update
            // UI-bound state.
            return new[] { WorkItem.CreateMainThreadWorkItem(ProcessBatch, false) };
        }

        /// <inheritdoc />
        public void OnCancel(IPollTimer timer)
        {
            InstrumentFrameworkEventSource.Log.PollTimerCanceled();
        }

        /// <inheritdoc />
        public void OnException(IPollTimer timer, AggregateException exception)
        {
            InstrumentFrameworkEventSource.Log.ExceptionOccurred(exception);
        }

        private void OnBatchHardwareUpdatesCompleted(object sender, BatchHardwareUpdateEventArgs eventArgs)
        {
            lock (_incomingEventsLock)
            {
                foreach (var hardwareEvent in eventArgs.AllUpdates)
                {
                    // Only additions, removals and renames are queued; other modifications are
                    // dropped.
                    if (hardwareEvent is HardwareAddedEventArgs
                        || hardwareEvent is HardwareRemovedEventArgs)
                    {
                        _incomingEvents.Add(hardwareEvent);
                    }
                    else if (hardwareEvent is HardwareModifiedEventArgs modifiedEvent && modifiedEvent.IsDeviceRenamed())
                    {
                        _incomingEvents.Add(hardwareEvent);
                    }
                }
            }
        }

        private void ProcessBatch()
        {
            var addedEventsRemaining = new List<HardwareEventArgs>();
            var modifiedEventsRemaining = new List<HardwareModifiedEventArgs>();
            var removedEventsRemaining = new List<HardwareRemovedEventArgs>();
            lock (_incomingEventsLock)
            {
                foreach (var hardwareEvent in _incomingEvents)
                {
                    // An add without a user alias is dropped, because such devices are treated as
                    // offline.
                    if (hardwareEvent is HardwareAddedEventArgs 
                        && !string.IsNullOrEmpty(hardwareEvent.Hardware.GetUserAlias()))
                    {
                        // Added events will use the user's alias for the name format,
                        // and if there's no user alias those devices will be offline.
                        addedEventsRemaining.Add(hardwareEvent);
                    }
                    else if (hardwareEvent is HardwareModifiedEventArgs modifiedEvent 
                        && string.IsNullOrEmpty(modifiedEvent.GetOldDeviceName()))
                    {
                        // Same logic as added events.
                        addedEventsRemaining.Add(hardwareEvent);
                    }
                    else if (hardwareEvent is HardwareModifiedEventArgs modifiedEventToRemove
                        && !addedEventsRemaining.Any(e => e.Hardware.Equals(hardwareEvent.Hardware)))
                    {
                        // A rename is only kept when the same hardware is not already queued as an
                        // add in this batch.
                        var oldName = modifiedEventToRemove.GetOldDeviceName();

                        // If device names switch around, merge the renames together 
                        // and send one collection to the Observer.  
                        // This is to prevent errors when trying to create a chassis.
                        // ListenerSession because UserAlias X could exist, and this device could have UserAlias X,
                        // so the chassis would try to listen to a device by the same name.
                        var conflicts = modifiedEventsRemaining
                           .Where(e => HardwareModifiedEventArgsExtensions.GetNewDeviceName(e).Equals(oldName))
                           .ToList();

                        // Moving conflicting renames behind this one orders them so that a rename
                        // freeing name X comes before any rename that takes X.
                        modifiedEventsRemaining.RemoveAll(e => conflicts.Contains(e));

                        modifiedEventsRemaining.Add(modifiedEventToRemove);
                        modifiedEventsRemaining.AddRange(conflicts);
                    }
                    // Need to double check for duplicates here due to chassis child devices getting
                    // re-added when parent chassis is removed.
                    else if (hardwareEvent is HardwareRemovedEventArgs removedEvent)
                    {
                        // Sometimes the removed event contains an item multiple times.
                        // This causes a crash. Scrubbing any children (including the one that is removed) 
                        // out of added and modified is necessary since chassis removal fails if
                        // any chassis children are added.
                        var children = removedEvent.RemovedChildren;
                        // Children of a removed device, including the device itself, are taken out
                        // of pending adds and renames, since chassis removal fails while children
                        // are still added.
                        addedEventsRemaining.RemoveAll(e => children.Contains(e.Hardware));
                        modifiedEventsRemaining.RemoveAll(e => children.Contains(e.Hardware));
                        removedEventsRemaining.Add(removedEvent);
                    }
                }

                // The queue is cleared inside the lock, so events that arrive during processing
                // wait for the next batch.
                _incomingEvents.Clear();
            }

            if (Observer == null && Consumer == null)
            {
                return;
            }

            if (addedEventsRemaining.Any() || modifiedEventsRemaining.Any() || removedEventsRemaining.Any())
            {
                var addedList = addedEventsRemaining.Select(e => e.Hardware).ToList();
                var renamedList = modifiedEventsRemaining.Select(e => new HardwareRenamedInformation(e.Hardware, e.GetOldDeviceName())).ToList();

                var topLevelRemovedList = removedEventsRemaining.Select(e => e.Hardware).ToList();
                // The removed list holds the top-level devices followed by all their children, so
                // an item can appear more than once.
                topLevelRemovedList.AddRange(removedEventsRemaining.SelectMany(e => e.RemovedChildren));

                Observer?.OnHardwareChanged(addedList, renamedList, topLevelRemovedList);
                NotifyConsumer(addedList, renamedList, topLevelRemovedList.Distinct().ToList());
            }
        }

        private void NotifyConsumer(IList<ISystemModelContent> addedList, IList<HardwareRenamedInformation> renamedList, IList<ISystemModelContent> removedList)
        {
            if (Consumer == null)
            {
                return;
            }

            if (addedList.Any())
            {
                Consumer.OnDevicesAdded(GetLiveDeviceCreationInformations(addedList));
            }

            if (renamedList.Any())
            {
                Consumer.OnDevicesRenamed(DeviceInformationProducerUtilities.GetDeviceRenameInformations(
                    renamedList, DeviceConnectionMode.Live, renamedList.Select(_ => DevicePresence.Live)).ToList());
            }

            if (removedList.Any())
            {
                Consumer.OnDevicesRemoved(GetLiveDeviceCreationInformations(removedList));
            }
        }

        private static IList<IDeviceCreationInformation> GetLiveDeviceCreationInformations(IList<ISystemModelContent> hardware)
        {
            return DeviceInformationProducerUtilities.GetDeviceCreationInformations(
                hardware, DeviceConnectionMode.Live, hardware.Select(_ => DevicePresence.Live)).ToList();
        }
    }
}
