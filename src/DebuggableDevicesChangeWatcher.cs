/*
 * Polls the unified device manager on a timer and reports, per SFP type key, which debuggable
 * devices appeared or disappeared since the last round. Each poll round returns two work items.
 * The background item reads the current devices and diffs them against the cache into the found
 * and lost dictionaries. The main-thread item notifies the observer and then folds those
 * dictionaries into the cache. The two items share those dictionaries, so the diff has to finish
 * before the notify-and-update step reads them. Start and Stop queue timer changes on the same
 * asynchronous sequencer. Cleanup, which also runs on any timer exception, shuts the sequencer
 * down and drops the observer, the timer and all cached state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
    public sealed class DebuggableDevicesChangeWatcher : IPollTimerObserver
    {
        /// <summary>
        /// Passed with the Start and Stop work so that nothing reacts to how that work completes.
        /// </summary>
        private readonly IWorkObserver _noOpWorkObserver = new NoopWorkObserver();

        /// <summary>
        /// Devices that appeared in the latest round, keyed by SFP type; written by the background
        /// item and read by the main-thread item.
        /// </summary>
        private readonly IDictionary<string, IEnumerable<IDeviceDescriptor>> _foundDebuggableDevicesBySfpType =
            new Dictionary<string, IEnumerable<IDeviceDescriptor>>();

        /// <summary>
        /// Devices that disappeared in the latest round, keyed by SFP type; shared between the two
        /// work items in the same way as the found dictionary.
        /// </summary>
        private readonly IDictionary<string, IEnumerable<IDeviceDescriptor>> _lostDebuggableDevicesBySfpType =
            new Dictionary<string, IEnumerable<IDeviceDescriptor>>();

        private readonly UnifiedDeviceManager _unifiedDeviceManager;
        private readonly IWorkSequencer _workSequencer;
        /// <summary>
        /// Devices already reported in earlier rounds; the baseline for both diffs. It changes only
        /// in the main-thread item, after notification, or in Cleanup.
        /// </summary>
        private readonly IDictionary<string, IList<IDeviceDescriptor>> _debuggableDevicesBySfpTypeCache;

        private IDebuggableDevicesChangeObserver _debuggableDevicesChangeObserver;

        /// <summary>
        /// Starts true and becomes false only when the queued Start work has started the timer, so
        /// polls requested before then schedule no work.
        /// </summary>
        private bool _isTimerStopped;
        private IPollTimer _pollTimer;

        public DebuggableDevicesChangeWatcher(UnifiedDeviceManager unifiedDeviceManager, IDebuggableDevicesChangeObserver observer, double pollTimerInterval)
        {
            _unifiedDeviceManager = unifiedDeviceManager;
            _debuggableDevicesChangeObserver = observer;
            _debuggableDevicesBySfpTypeCache = new Dictionary<string, IList<IDeviceDescriptor>>();

            _isTimerStopped = true;
            _workSequencer = WorkSequencer.CreateAsynchronousWorkSequencer();
            _pollTimer = PollTimer.CreateAsynchronousPollTimer(_workSequencer, true);
            _pollTimer.SetInterval(pollTimerInterval);
            _pollTimer.Observer = this;
        }

        /// <summary>
        ///     Called on the polling thread when the timer needs to create an update to the SFPs it is watching.
        /// </summary>
        /// <param name="timer">The poll timer performing the action.</param>
        /// <returns>A list of work items to schedule, or empty list to not perform any work this round.</returns>
        /// <remarks>Creation of poll work items means the work for polling is asynchronous, and must be thread save.</remarks>
        public IReadOnlyList<WorkItem> OnCreatePollWorkItems(IPollTimer timer)
        {
            // An empty list tells the timer to do no work this round.
            if (_isTimerStopped)
            {
                return new List<WorkItem>().ToList();
            }
            return new List<WorkItem>
            {
                WorkItem.CreateBackgroundWorkItem(() =>
                {
                    // Checked again because Stop or Cleanup may have run between creating this
                    // item and running it.
                    if (_isTimerStopped)
                    {
                        return;
                    }
                    IDictionary<string, IEnumerable<IDeviceDescriptor>> allDebuggableDevicesBySfpType;
                    try
                    {
                        allDebuggableDevicesBySfpType = _unifiedDeviceManager.DebuggableDevicesBySfpType;
                    }
                    catch (Exception e) when (e.ShouldExceptionBeCaught())
                    {
                        // We have watched search for instruments fail just after the Stop() Scj call.
                        // Since we don't restart the watcher in that scenario, and don't know yet how to replicate it,
                        // we just return for now.
                        _foundDebuggableDevicesBySfpType.Clear();
                        _lostDebuggableDevicesBySfpType.Clear();
                        return;
                    }
                    
                    // Both diffs read the cache as it stood after the previous round and neither
                    // changes it, so their relative order does not matter.
                    UpdateLostDebuggableDevicesBySfpType(allDebuggableDevicesBySfpType);
                    UpdateFoundDebuggableDevicesBySfpType(allDebuggableDevicesBySfpType);
                }),

                WorkItem.CreateMainThreadWorkItem(() =>
                {
                    // Cleanup sets the observer to null. From then on, notification and the cache
                    // update are skipped, and the cache has already been cleared.
                    if (_debuggableDevicesChangeObserver == null)
                    {
                        return;
                    }

                    if (_foundDebuggableDevicesBySfpType.Any())
                    {
                        _debuggableDevicesChangeObserver.OnDebuggableDevicesFound(_foundDebuggableDevicesBySfpType);
                    }

                    if (_lostDebuggableDevicesBySfpType.Any())
                    {
                        _debuggableDevicesChangeObserver.OnDebuggableDevicesLost(_lostDebuggableDevicesBySfpType);
                    }

                    // The cache is updated only after notifying, so the next round diffs against
                    // exactly what was reported.
                    UpdateDebuggableDevicesBySfpTypeCache();
                })
            };
        }

        private void UpdateFoundDebuggableDevicesBySfpType(IDictionary<string, IEnumerable<IDeviceDescriptor>> allDebuggableDevicesBySfpType)
        {
            // Cleared first so that keys from the previous round do not survive into this one.
            _foundDebuggableDevicesBySfpType.Clear();
            foreach (var sfpType in allDebuggableDevicesBySfpType.Keys)
            {
                // If the device was previously found, remove it from the found devices
                if (_debuggableDevicesBySfpTypeCache.TryGetValue(sfpType, out var foundDevices))
                {
                    // Example: cache {d1,d2}, current {d2,d3} gives found {d3}. A type with
                    // nothing new still gets an entry holding an empty sequence. Because of this,
                    // the found dictionary is non-empty, and the observer is called, whenever any
                    // SFP type is present.
                    _foundDebuggableDevicesBySfpType[sfpType] = allDebuggableDevicesBySfpType[sfpType].Except(foundDevices);
                }
                else
                {
                    // The first time an SFP type is seen, every device listed for it counts as
                    // found.
                    _foundDebuggableDevicesBySfpType.Add(sfpType, allDebuggableDevicesBySfpType[sfpType]);
                }
            }
        }

        private void UpdateLostDebuggableDevicesBySfpType(IDictionary<string, IEnumerable<IDeviceDescriptor>> allDebuggableDevicesBySfpType)
        {
            _lostDebuggableDevicesBySfpType.Clear();
            // With an empty cache, as in the first round, nothing can have been lost.
            if (_debuggableDevicesBySfpTypeCache.Count == 0)
            {
                return;
            }

            foreach (var sfpType in _debuggableDevicesBySfpTypeCache.Keys)
            {
                if (allDebuggableDevicesBySfpType.TryGetValue(sfpType, out var newDevices))
                {
                    // Example: cache {d1,d2}, current {d2} gives lost {d1}. Types that lost
                    // nothing get no entry here.
                    var lostDevices = _debuggableDevicesBySfpTypeCache[sfpType].Except(newDevices).ToList();
                    if (lostDevices.Any())
                    {
                        _lostDebuggableDevicesBySfpType[sfpType] = lostDevices;
                    }
                }
                else
                {
                    // If the whole SFP type is missing from the current poll, every cached device
                    // of that type is lost.
                    _lostDebuggableDevicesBySfpType[sfpType] = _debuggableDevicesBySfpTypeCache[sfpType];
                }
            }
        }

        private void UpdateDebuggableDevicesBySfpTypeCache()
        {
            if (_foundDebuggableDevicesBySfpType.Any())
            {
                foreach (var sfpType in _foundDebuggableDevicesBySfpType.Keys)
                {
                    if (_debuggableDevicesBySfpTypeCache.TryGetValue(sfpType, out var foundDevices))
                    {
                        // Extends the cached list in place with this round's new devices.
                        foundDevices.AddRange(_foundDebuggableDevicesBySfpType[sfpType]);
                    }
                    else
                    {
                        // ToList turns the deferred sequence into a concrete list, so later
                        // AddRange calls can extend it.
                        _debuggableDevicesBySfpTypeCache.Add(sfpType, _foundDebuggableDevicesBySfpType[sfpType].ToList());
                    }
                }
            }

            if (_lostDebuggableDevicesBySfpType.Any())
            {
                foreach (var sfpType in _lostDebuggableDevicesBySfpType.Keys)
                {
                    // Lost keys are taken from the cache keys during the diff, so this indexer
                    // finds the cached list.
                    var remainingDevices = _debuggableDevicesBySfpTypeCache[sfpType].Except(_lostDebuggableDevicesBySfpType[sfpType])
                        .ToList();

                    if (remainingDevices.Any())
                    {
                        _debuggableDevicesBySfpTypeCache[sfpType] = remainingDevices;
                    }
                    else
                    {
                        // Removing an empty type makes its later reappearance go through the Add
                        // branch in UpdateFoundDebuggableDevicesBySfpType, which reports all of
                        // its devices as found.
                        _debuggableDevicesBySfpTypeCache.Remove(sfpType);
                    }
                }
            }
        }

        /// <summary>
        ///     Called on the polling thread when the timer is cancelled.
        /// </summary>
        /// <param name="timer">The poll timer performing the operation.</param>
        public void OnCancel(IPollTimer timer)
        {
        }

        /// <summary>
        ///     Called on the polling thread when an exception was thrown by work within the timer.
        /// </summary>
        /// <param name="timer">The poll timer performing the operation.</param>
        /// <param name="exception">
        ///     An aggregate exception with the exceptions thrown by the work observer and other observers
        ///     (if any).
        /// </param>
        public void OnException(IPollTimer timer, AggregateException exception)
        {
            // Any exception from poll work tears the watcher down completely rather than retrying.
            Cleanup();
        }

        public void Start()
        {
            // The flag changes only inside the queued work, so two Start calls made before that
            // work runs both queue a start.
            if (!_isTimerStopped)
            {
                return;
            }

            _workSequencer.ScheduleWorkItems(new List<WorkItem>
            {
                WorkItem.CreateBackgroundWorkItem(() =>
                {
                    // Cleanup sets the timer to null; work that is still queued must not touch it
                    // afterwards.
                    if (_pollTimer == null)
                    {
                        return;
                    }
                    _pollTimer.Start();
                    // The flag is cleared only after the timer has started, which keeps poll
                    // creation returning no work until then.
                    _isTimerStopped = false;
                })
            }, _noOpWorkObserver);
        }

        public void Stop()
        {
            if (_isTimerStopped)
            {
                return;
            }

            _workSequencer.ScheduleWorkItems(new List<WorkItem>
            {
                WorkItem.CreateBackgroundWorkItem(() =>
                {
                    if (_pollTimer == null)
                    {
                        return;
                    }
                    _pollTimer.Stop();
                    // Polls already created see this flag at their own check and return without
                    // doing anything.
                    _isTimerStopped = true;
                })
            }, _noOpWorkObserver);
        }

        public void Cleanup()
        {
            // The flag is set first so that in-flight poll items stop at their checks before the
            // shared dictionaries are cleared.
            _isTimerStopped = true;
            _workSequencer.Shutdown();
            _foundDebuggableDevicesBySfpType.Clear();
            _lostDebuggableDevicesBySfpType.Clear();
            _debuggableDevicesBySfpTypeCache.Clear();
            _debuggableDevicesChangeObserver = null;
            _pollTimer = null;
        }
    }
}
