using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.SoftFrontPanel.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using SystemManagement = NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Holds the usable devices, observers and per-instrument driver factories behind one lock;
    /// every public read returns a copied snapshot so callers can enumerate without holding the
    /// lock.
    /// </summary>
    [DebuggerDisplay("UnifiedDeviceManagerSharedData: {DeviceCount} devices")]
    public sealed class UnifiedDeviceManagerSharedData
    {
        /// <summary>
        /// Guards every collection and reference field below; the snapshot properties take it
        /// again, which works because C# monitors are re-entrant.
        /// </summary>
        private readonly object _dataLock = new object();
        /// <summary>
        /// Keyed by the soft front panel model definition local name; each value maps a driver
        /// factory to the device manager built for it.
        /// </summary>
        private readonly Dictionary<string, IReadOnlyDictionary<IDriverFactory, IDeviceManager>> _allFactoriesAndManagersForSfpType = new Dictionary<string, IReadOnlyDictionary<IDriverFactory, IDeviceManager>>();
        private readonly HashSet<IDeviceDescriptor> _usableDevices = new HashSet<IDeviceDescriptor>();
        private readonly HashSet<ISystemModelContent> _experimentalDevicesSystemModelContent = new HashSet<ISystemModelContent>();
        private readonly HashSet<IUnifiedDeviceDiscoveryObserver> _observers = new HashSet<IUnifiedDeviceDiscoveryObserver>();

        private BatchDiscoveryCatalog _batchDiscoveryCatalog;
        private DeviceDiscoveryHelper _deviceDiscoveryHelper;
        private ISoftFrontPanelProvider _softFrontPanelProvider;
        private IInstrumentManager _instrumentManager;
        private IEnumerable<Lazy<IDriverFactory, IDriverFactoryInformation>> _driverFactories;

        public IEnumerable<ISystemModelContent> ExperimentalDevicesSystemModelContent
        {
            get
            {
                IEnumerable<ISystemModelContent> exportedContent;
                lock (_dataLock)
                {
                    // Copied inside the lock so a later add or remove cannot change a sequence a
                    // caller is still enumerating.
                    exportedContent = new List<ISystemModelContent>(_experimentalDevicesSystemModelContent);
                }
                return exportedContent;
            }
        }

        public IEnumerable<IDeviceDescriptor> UsableDevicesSnapshot
        {
            get
            {
                IEnumerable<IDeviceDescriptor> usableDevicesSnapshot;
                lock (_dataLock)
                {
                    usableDevicesSnapshot = new List<IDeviceDescriptor>(_usableDevices);
                }
                return usableDevicesSnapshot;
            }
        }

        public IDictionary<string, IEnumerable<IDeviceDescriptor>> DebuggableDevicesBySfpTypeSnapshot
        {
            get
            {
                IDictionary<string, IEnumerable<IDeviceDescriptor>> debuggableDevices;
                lock (_dataLock)
                {
                    // QueryDebuggableDevices calls into driver utilities while the lock is held,
                    // so a slow or throwing driver blocks or fails this getter for every caller.
                    debuggableDevices = new Dictionary<string, IEnumerable<IDeviceDescriptor>>(QueryDebuggableDevices());
                }
                return debuggableDevices;
            }
        }

        private IEnumerable<IUnifiedDeviceDiscoveryObserver> ObserversSnapshot
        {
            get
            {
                IEnumerable<IUnifiedDeviceDiscoveryObserver> observers;
                lock (_dataLock)
                {
                    observers = new List<IUnifiedDeviceDiscoveryObserver>(_observers);
                }
                return observers;
            }
        }

        private IReadOnlyDictionary<string, IReadOnlyDictionary<IDriverFactory, IDeviceManager>> AllFactoriesAndManagersForSfpTypeSnapshot
        {
            get
            {
                IReadOnlyDictionary<string, IReadOnlyDictionary<IDriverFactory, IDeviceManager>> allFactoriesAndManagersForSfpType;
                lock (_dataLock)
                {
                    allFactoriesAndManagersForSfpType = new ReadOnlyDictionary<string, IReadOnlyDictionary<IDriverFactory, IDeviceManager>>(_allFactoriesAndManagersForSfpType);
                }
                return allFactoriesAndManagersForSfpType;
            }
        }

        /// <summary>
        /// Used only by the debugger display; it takes the lock, so inspecting the object while
        /// another thread holds it can stall.
        /// </summary>
        private int DeviceCount
        {
            get
            {
                return UsableDevicesSnapshot.Count();
            }
        }

        /// <summary>
        /// Adds an observer to be notified when devices are added or removed from <see cref="UsableDevicesSnapshot"/>.
        /// This method returns a snapshot of the usable devices with the new observer added at the same time.
        /// </summary>
        /// <param name="newObserver">The new observer to be added.</param>
        /// <returns>A snapshot of the usable devices upon the observer registration.</returns>
        public IEnumerable<IDeviceDescriptor> AddObserver(IUnifiedDeviceDiscoveryObserver newObserver)
        {
            // Registering and taking the snapshot under one lock means no add or remove can fall
            // between them, so the observer neither misses nor double-counts a device.
            lock (_dataLock)
            {
                _observers.Add(newObserver);
                return UsableDevicesSnapshot;
            }
        }

        /// <summary>
        /// Removes an observer that you do not want to be notified when devices are added or removed from <see cref="UsableDevicesSnapshot"/>.
        /// </summary>
        /// <param name="unwantedObserver">The unwanted observer to be removed.</param>
        public void RemoveObserver(IUnifiedDeviceDiscoveryObserver unwantedObserver)
        {
            lock (_dataLock)
            {
                _observers.Remove(unwantedObserver);
            }
        }

        /// <summary>
        /// Probes the candidate system content items for which drivers can create devices. The driver for a candidate may not exist on this system.
        /// </summary>
        /// <param name="candidateItems">The list of candidate items to probe.</param>
        /// <param name="probedDeviceCreationInformationList">
        /// When this method returns true, the list of device creation information for items that the drivers created;
        /// when this method returns false, returns an empty list.
        /// </param>
        /// <returns><c>true</c> if at least one system content item is located; otherwise, <c>false</c>.</returns>
        public bool TryProbeSystemContentItems(
            IReadOnlyList<ISystemModelContent> candidateItems,
            out IReadOnlyList<IDeviceCreationInformation> probedDeviceCreationInformationList)
        {
            // Returns true only when at least one item probed; on false the out list is empty but
            // never null.
            var foundAtLeastOneHardware = false;
            var newContentList = new List<IDeviceCreationInformation>();

            foreach (var candidateItem in candidateItems)
            {
                // The server identifier is derived from each item, so items from different device
                // servers are probed separately.
                var candidateItemServerIdentifier = GrpcDeviceServerIdentifier.FromDevice(candidateItem);

                if (_deviceDiscoveryHelper.TryProbeSystemContentItem(
                        candidateItem,
                        candidateItemServerIdentifier,
                        _instrumentManager.GetSupportedSfpTypes(),
                        out var probedDeviceCreationInformation))
                {
                    newContentList.Add(probedDeviceCreationInformation);
                    foundAtLeastOneHardware = true;
                }
            }

            probedDeviceCreationInformationList = newContentList;

            return foundAtLeastOneHardware;
        }

        /// <summary>
        /// Queries the candidate system content items for whether or not a driver recognizes them as devices.
        /// </summary>
        /// <param name="candidateItems">The list of candidate items to query.</param>
        /// <param name="queriedDevices">
        /// When this method returns true, the list of device descriptors for items for which drivers successfully queried devices;
        /// when this method returns false, returns an empty list.
        /// </param>
        /// <returns><c>true</c> if at least one system content item is recognized as a device; otherwise, <c>false</c>.</returns>
        public bool TryIdentifySystemContentItems(
            IReadOnlyList<ISystemModelContent> candidateItems,
            out IReadOnlyList<IDeviceDescriptor> queriedDevices)
        {
            var foundAtLeastOneHardware = false;
            var deviceList = new List<IDeviceDescriptor>();

            foreach (var candidateItem in candidateItems)
            {
                // Runs without taking the data lock; only the experimental set just below is
                // shared, and it is changed under the lock.
                if (_deviceDiscoveryHelper.TryIdentifySystemContentItem(
                        candidateItem,
                        AllFactoriesAndManagersForSfpTypeSnapshot,
                        out var identifiedDeviceDescriptor))
                {
                    // Experimental content is remembered even if the device is never added, and
                    // neither Reset nor FinalizeData clears this set.
                    if (identifiedDeviceDescriptor.IsExperimental)
                    {
                        lock (_dataLock)
                        {
                            _experimentalDevicesSystemModelContent.Add(candidateItem);
                        }
                    }

                    deviceList.Add(identifiedDeviceDescriptor);
                    foundAtLeastOneHardware = true;
                }
            }

            queriedDevices = deviceList;

            return foundAtLeastOneHardware;
        }

        /// <summary>
        /// Adds the devices to its collection.
        /// </summary>
        /// <param name="newDevices">The list of new device to be added.</param>
        /// <param name="updatedParentDevices">The list of parent devices to be updated when a new device whose chassis or parent name has its parent device in the unified device manager.</param>
        /// <returns>The snapshot of observers for the modifying method to notify observers of this collection change.</returns>
        public IEnumerable<IUnifiedDeviceDiscoveryObserver> AddDevices(
            IReadOnlyList<IDeviceDescriptor> newDevices,
            out IReadOnlyList<IDeviceDescriptor> updatedParentDevices)
        {
            lock (_dataLock)
            {
                // The whole batch is added before parents are resolved, so a parent and its
                // accessory arriving in the same batch still find each other.
                _usableDevices.AddRange(newDevices);

                // See if any of the new devices caused us to update the chassis or parent device if it came after the child device.
                var updatedParents = new List<IDeviceDescriptor>();
                foreach (var newDevice in newDevices)
                {
                    IDeviceDescriptor updatedParentDevice = null, unusedOriginalParentDevice = null;
                    // Only accessories can produce a parent; others and orphans add nothing, and
                    // the same parent can appear once for every child in the batch.
                    if (TryGetUpdatedParentDevice(newDevice, out unusedOriginalParentDevice, out updatedParentDevice))
                    {
                        updatedParents.Add(updatedParentDevice);
                    }
                }

                updatedParentDevices = updatedParents;

                // Observers are returned, not called, so the caller notifies them outside the
                // lock.
                return ObserversSnapshot;
            }
        }

        /// <summary>
        /// Renames the devices matching the renamed device information and updates their child devices.
        /// </summary>
        /// <param name="originalHardwareRenamedList"> The list of hardware information of renaming device.</param>
        /// <param name="renamedDeviceInformationList"> The list of renamed information of device.</param>
        /// <param name="renamedDevices">The list of modified device descriptor.</param>
        /// <param name="updatedChildDevices">The list of child device need to update.</param>
        /// <returns>The snapshot of observers for the modifying method to notify observers of this collection change.</returns>
        public IEnumerable<IUnifiedDeviceDiscoveryObserver> RenameDevices(
            IReadOnlyList<HardwareRenamedInformation> originalHardwareRenamedList,
            IReadOnlyList<IDeviceRenameInformation> renamedDeviceInformationList,
            out IReadOnlyList<IDeviceDescriptor> renamedDevices,
            out IReadOnlyList<IDeviceDescriptor> updatedChildDevices)
        {
            lock (_dataLock)
            {
                var renamedDeviceList = new List<IDeviceDescriptor>();
                var updatedChildDeviceList = new List<IDeviceDescriptor>();

                // Only logged; Zip below stops at the shorter list, so extra entries on either
                // side are dropped silently.
                if (originalHardwareRenamedList.Count != renamedDeviceInformationList.Count)
                {
                    InstrumentFrameworkEventSource.Log.RenameDeviceListCountMismatch(originalHardwareRenamedList.Count, renamedDeviceInformationList.Count);
                }
                foreach (var list in originalHardwareRenamedList.Zip(renamedDeviceInformationList, (first, second) => Tuple.Create(first, second)))
                {
                    HardwareRenamedInformation originalRenamedInformation = list.Item1;
                    IDeviceRenameInformation renamedDeviceInformation = list.Item2;

                    // Matching relies on the descriptor's Equals accepting rename information; no
                    // match is logged and skipped.
                    var renamedDevice = _usableDevices.FirstOrDefault(device =>
                        device.Equals(renamedDeviceInformation));

                    if (renamedDevice == null)
                    {
                        InstrumentFrameworkEventSource.Log.MissingDeviceInUnifiedDeviceManagerAfterDeviceRename(originalRenamedInformation, renamedDeviceInformation);
                        continue;
                    }

                    var originalName = renamedDevice.DeviceName;
                    var newDeviceName = renamedDeviceInformation.NewDeviceName;
                    renamedDevice.UpdateDeviceName(newDeviceName);

                    // Children are found by the old parent name, so the rename is captured before
                    // UpdateDeviceName changes it.
                    TryGetUpdatedChildDevices(originalName, newDeviceName, out updatedChildDevices);

                    // For a PXI backplane the chassis number is read from the trailing digits of
                    // the new name; a name without them leaves the chassis numbers as they are.
                    if (SystemModelContentExtensions.IsPxiBackplane(originalRenamedInformation.Hardware))
                    {
                        var chassisNumberRegex = new Regex("(?<chassisNumber>\\d+)$");
                        if (ulong.TryParse(chassisNumberRegex.Match(newDeviceName).Groups["chassisNumber"].Value, out var chassisNumber))
                        {
                            // The chassis number is given to every child and to the backplane
                            // device itself.
                            foreach (var updatedChildDevice in updatedChildDevices.Append(renamedDevice))
                            {
                                updatedChildDevice.UpdateChassisNumber(chassisNumber);
                            }
                        }
                    }

                    renamedDeviceList.Add(renamedDevice);
                    // The out parameter is reused per iteration and then overwritten with the list
                    // gathered over all renames.
                    updatedChildDeviceList.AddRange(updatedChildDevices);
                }

                renamedDevices = renamedDeviceList;
                updatedChildDevices = updatedChildDeviceList;

                return ObserversSnapshot;
            }
        }

        /// <summary>
        /// Removes the device matching the probed device info from <see cref="UsableDevicesSnapshot"/> and notifies observers that the data changed.
        /// </summary>
        /// <param name="probedDevices">The probed device information whose matching device will be removed.</param>
        /// <param name="removedDevices">The list of devices removed whose matching device will be removed.</param>
        /// <param name="updatedParentDevices">The list of parent devices to be updated while the device is removed.</param>
        /// <returns>The snapshot of the observers for the modifying method to notify observers of the collection change.</returns>
        public IEnumerable<IUnifiedDeviceDiscoveryObserver> RemoveDevices(
            IReadOnlyList<IDeviceCreationInformation> probedDevices,
            out IReadOnlyList<IDeviceDescriptor> removedDevices,
            out IReadOnlyList<IDeviceDescriptor> updatedParentDevices)
        {
            lock (_dataLock)
            {
                var removedDevicesList = new List<IDeviceDescriptor>();
                var updatedParentDevicesList = new List<IDeviceDescriptor>();

                foreach (var probedDevice in probedDevices)
                {
                    // Linear search using descriptor equality against creation information; a
                    // probe with no match is ignored.
                    var removedDevice = _usableDevices.FirstOrDefault(device =>
                        device.Equals(probedDevice));

                    if (removedDevice != null)
                    {
                        _usableDevices.Remove(removedDevice);
                        removedDevicesList.Add(removedDevice);

                        IDeviceDescriptor originalParentDevice = null, updatedParentDevice = null;
                        // Removing an accessory reports its parent as changed, so observers can
                        // refresh the chassis entry.
                        if (TryGetUpdatedParentDevice(removedDevice, out originalParentDevice, out updatedParentDevice))
                        {
                            updatedParentDevicesList.Add(updatedParentDevice);
                        }
                    }
                }

                removedDevices = removedDevicesList;
                updatedParentDevices = updatedParentDevicesList;

                return ObserversSnapshot;
            }
        }

        /// <summary>
        /// Resets this collection of instrument models and hardware.
        /// </summary>
        /// <param name="softFrontPanelProvider">The provider of known instrument models.</param>
        /// <param name="instrumentManager">The manager of instrument model plug-ins.</param>
        /// <param name="driverFactories">The factory of the driver model.</param>
        public void Reset(
            ISoftFrontPanelProvider softFrontPanelProvider,
            IInstrumentManager instrumentManager,
            IEnumerable<Lazy<IDriverFactory, IDriverFactoryInformation>> driverFactories)
        {
            // Clears devices, factories and observers, so observers must register again after a
            // reset.
            lock (_dataLock)
            {
                _allFactoriesAndManagersForSfpType.Clear();
                _usableDevices.Clear();
                _observers.Clear();

                _batchDiscoveryCatalog = null;
                _softFrontPanelProvider = softFrontPanelProvider;
                _instrumentManager = instrumentManager;
                _driverFactories = driverFactories;
                _deviceDiscoveryHelper = new DeviceDiscoveryHelper(_instrumentManager, _driverFactories, _softFrontPanelProvider);

                // Create the DriverFactories for each known soft front panel
                foreach (var knownSoftFrontPanel in _softFrontPanelProvider.SoftFrontPanels.Select(lazy => lazy.Value).ToList())
                {
                    AddDriverFactoryAndDeviceManagerForSfp(knownSoftFrontPanel);
                }
            }
        }

        /// <summary>
        /// Initializes the local data caches for device discovery.
        /// </summary>
        /// <param name="discoveryCatalog">The discovery catalog that the batch discovery catalog queried from.</param>
        /// <param name="discoveryCatalogObserver">The device discovery observer for the batch discovery catalog.</param>
        public void InitalizeData(IDiscoveryCatalog discoveryCatalog, IBatchDiscoveryCatalogObserver discoveryCatalogObserver)
        {
            lock (_dataLock)
            {
                // Idempotent: a second call keeps the first catalog and its observer and ignores
                // the new arguments.
                if (_batchDiscoveryCatalog == null)
                {
                    var pollTimer = PollTimer.CreateAsynchronousPollTimer(WorkSequencer.CreateAsynchronousWorkSequencer(), true);
                    _batchDiscoveryCatalog = new BatchDiscoveryCatalog(discoveryCatalog, pollTimer)
                    {
                        Observer = discoveryCatalogObserver
                    };
                }
            }
        }

        /// <summary>
        /// Finalizes the data caches for device discovery.
        /// </summary>
        /// <param name="discoveryCatalog">The discovery catalog that the batch discovery catalog need to remove the device observer.</param>
        public void FinalizeData(IDiscoveryCatalog discoveryCatalog)
        {
            // Requires a prior InitalizeData and Reset; otherwise the catalog or helper is null
            // and this throws.
            lock (_dataLock)
            {
                // The observer is detached before finalising so no further discovery callbacks
                // reach this object during teardown.
                _batchDiscoveryCatalog.Observer = null;
                _batchDiscoveryCatalog.FinalizeBatchDiscoveryCatalog(discoveryCatalog);

                _allFactoriesAndManagersForSfpType.Clear();
                _usableDevices.Clear();
                _observers.Clear();

                _batchDiscoveryCatalog = null;
                _deviceDiscoveryHelper.FinalizeData();
                _deviceDiscoveryHelper = null;
                _softFrontPanelProvider = null;
                _instrumentManager = null;
                // Set to an empty sequence instead of null so a later enumeration yields nothing
                // rather than throwing.
                _driverFactories = Enumerable.Empty<Lazy<IDriverFactory, IDriverFactoryInformation>>();
            }
        }

        /// <summary>
        /// The original and updated parent are the same object; the parent is matched by name only.
        /// </summary>
        private bool TryGetUpdatedParentDevice(IDeviceDescriptor deviceWithParent, out IDeviceDescriptor originalParentDevice, out IDeviceDescriptor updatedParentDevice)
        {
            originalParentDevice = updatedParentDevice = null;
            if (deviceWithParent.DeviceType != DeviceType.Accessory)
            {
                return false;
            }

            // check to see if the unified device manager already has a device for the chassis and/or parent name
            originalParentDevice = UsableDevicesSnapshot
                                .FirstOrDefault(device => device.DeviceName == deviceWithParent.ChassisOrParentName);

            if (originalParentDevice == null)
            {
                InstrumentFrameworkEventSource.Log.DetectedOrphanedDevice(deviceWithParent.DeviceName);
                return false;
            }

            updatedParentDevice = originalParentDevice;
            return true;
        }

        /// <summary>
        /// Always returns true; an empty list just means no device named the old parent.
        /// </summary>
        private bool TryGetUpdatedChildDevices(string originalParentName, string newParentName, out IReadOnlyList<IDeviceDescriptor> updatedChildDevices)
        {
            updatedChildDevices = UsableDevicesSnapshot.Where(device =>
                device.ChassisOrParentName == originalParentName)
                .ToList();

            foreach (var updatedChildDevice in updatedChildDevices)
            {
                updatedChildDevice.UpdateChassisOrParentName(newParentName);
            }

            return true;
        }

        private IDictionary<string, IEnumerable<IDeviceDescriptor>> QueryDebuggableDevices()
        {
            var usableDevices = UsableDevicesSnapshot;
            var allFactoriesAndManagersForSfpType = AllFactoriesAndManagersForSfpTypeSnapshot;

            // Each type appears once even when several devices support it.
            var supportedSfpTypes = usableDevices.SelectMany(device => device.SupportedSfpTypes)
                                                 .Distinct();

            var sfpTypesToDevices = new Dictionary<string, IEnumerable<IDeviceDescriptor>>();
            foreach (var sfpType in supportedSfpTypes)
            {
                // Lazy query over the snapshot list, evaluated when the driver is asked and again
                // for each device.
                sfpTypesToDevices[sfpType] = usableDevices
                    .Where(device => device.SupportedSfpTypes.Contains(sfpType));
            }

            var debuggableDevices = new Dictionary<string, IEnumerable<IDeviceDescriptor>>();
            foreach (var kvp in sfpTypesToDevices)
            {
                var sfpType = kvp.Key;
                var devicesForSfpType = kvp.Value;

                // Query the device for which its driver considers it debuggable
                var driverFactoriesToCheck = allFactoriesAndManagersForSfpType[sfpType].Keys;

                var debuggableDevicesForSfpType = new List<IDeviceDescriptor>();
                foreach (var driverFactory in driverFactoriesToCheck)
                {
                    var driverUtility = driverFactory.DriverUtility;

                    var driverMetadata = _driverFactories.Where(factory => factory.Value == driverFactory)
                                                 .Select(factory => factory.Metadata)
                                                 .Single();

                    // NOTE:  We do not want to query the driver for each device in the case where the driver outright does not support debugging
                    if (!driverUtility.DoesDriverSupportDebugMode(devicesForSfpType))
                    {
                        InstrumentFrameworkEventSource.Log.DriverDoesNotSupportDebug(driverMetadata.DriverName);
                        continue;
                    }

                    foreach (var device in devicesForSfpType)
                    {
                        // NOTE:  This device check may have the side effect of throwing an exception if the driver utility
                        // implementation determines the device does not exist in the device creation information
                        if (!driverUtility.DoesDeviceHaveDebugModeEnabled(device))
                        {
                            InstrumentFrameworkEventSource.Log.DeviceDebuggingDisabled(device.DeviceName);
                            continue;
                        }

                        if (driverUtility.CanMonitorDevice(device))
                        {
                            debuggableDevicesForSfpType.Add(device);
                        }
                    }
                }

                // Types with no debuggable device are left out rather than mapped to an empty
                // list.
                if (debuggableDevicesForSfpType.Any())
                {
                    debuggableDevices[sfpType] = debuggableDevicesForSfpType;
                }
            }

            return debuggableDevices;
        }

        private void AddDriverFactoryAndDeviceManagerForSfp(ISoftFrontPanel knownSoftFrontPanel)
        {
            var instrumentModelDefinitionType = knownSoftFrontPanel.ModelDefinitionType.LocalName;

            // Plain Equals on the instrument name, so matching is case-sensitive; a model with no
            // driver gets an empty map.
            var factoriesAndManagers = _driverFactories.Where(lazy => lazy.Metadata.InstrumentName.Equals(instrumentModelDefinitionType))
                                                      .Select(lazy => lazy.Value)
                                                      .ToList()
                                                      .ToDictionary(factory => factory,
                                                                    factory => (IDeviceManager)new DeviceManager(factory, null));

            _allFactoriesAndManagersForSfpType.Add(instrumentModelDefinitionType, factoriesAndManagers);
        }
    }
}
