using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SoftFrontPanel.Design;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides access to devices.
    /// </summary>
    [DebuggerDisplay("UnifiedDeviceManager: {DeviceCount} devices")]
    [Export(typeof(UnifiedDeviceManager))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class UnifiedDeviceManager : IBatchDiscoveryCatalogObserver, ISupportedDevicesFilter
    {
        // Use a sequencer to ensure work related to device discovery is processed one at a time.
        private readonly IWorkSequencer _workSequencer = WorkSequencer.CreateAsynchronousWorkSequencer();

        // Lazily created device data.
        private readonly Lazy<UnifiedDeviceManagerSharedData> _sharedData = new Lazy<UnifiedDeviceManagerSharedData>();

        [ImportingConstructor]
        private UnifiedDeviceManager(
            IDiscoveryManager discoveryManager,
            IDiscoveryCatalog discoveryCatalog,
            ISoftFrontPanelProvider softFrontPanelProvider,
            IInstrumentManager instrumentManager,
            IGrpcDeviceServerManager grpcDeviceServerManager,
            [ImportMany] IEnumerable<Lazy<IDriverFactory, IDriverFactoryInformation>> driverFactories)
        {
            // Shared data is reset with the new dependencies before this instance stores its own
            // copies and starts discovery.
            _sharedData.Value.Reset(softFrontPanelProvider, instrumentManager, driverFactories);
            Reset(discoveryManager, discoveryCatalog, softFrontPanelProvider, instrumentManager, grpcDeviceServerManager, driverFactories);
            Initialize();
        }

        /// <summary>
        /// Creates an instance with no dependencies and no discovery. Shared data is only created
        /// when it is first used.
        /// </summary>
        internal UnifiedDeviceManager()
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets a collection of devices known, including ones not explicitly supported (but ones where the user can provide
        /// their own driver). Does not include inaccessible devices.
        /// </summary>
        public IEnumerable<IDeviceDescriptor> Devices
        {
            get
            {
                var usableDevices = _sharedData.Value.UsableDevicesSnapshot;
                return ApplyDeviceToggles(usableDevices);
            }
        }

        /// <summary>
        /// Gets a collection of devices known, not including ones not explicitly supported or ones where the user can provide
        /// their own driver, but includes inaccessible devices.
        /// </summary>
        public IEnumerable<IDeviceDescriptor> DebuggableDevices
        {
            get
            {
                // A device can be listed under more than one SFP type, so Distinct keeps it from
                // appearing twice.
                var debuggableDevices = _sharedData.Value.DebuggableDevicesBySfpTypeSnapshot.SelectMany(kvp => kvp.Value).Distinct();
                return ApplyDeviceToggles(debuggableDevices);
            }
        }

        /// <summary>
        /// Gets a dictionary of SFP types and the corresponding device descriptors related to that SFP type.
        /// </summary>
        public IDictionary<string, IEnumerable<IDeviceDescriptor>> DebuggableDevicesBySfpType => ApplyDeviceToggles(_sharedData.Value.DebuggableDevicesBySfpTypeSnapshot);

        private IDiscoveryManager DiscoveryManager { get; set; }

        private IDiscoveryCatalog DiscoveryCatalog { get; set; }

        private ISoftFrontPanelProvider SoftFrontPanelProvider { get; set; }

        private IInstrumentManager InstrumentManager { get; set; }

        private IGrpcDeviceServerManager GrpcDeviceServerManager { get; set; }

        private IEnumerable<Lazy<IDriverFactory, IDriverFactoryInformation>> DriverFactories { get; set; }

        /// <summary>
        /// Counts by enumerating and filtering Devices on each access. It is used by
        /// DebuggerDisplay.
        /// </summary>
        private int DeviceCount => Devices.Count();

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a device descriptor given a device name and GrpcDeviceServerIdentifier.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        /// <param name="server">The server identifier.</param>
        /// <returns>The device descriptor, null if there is no corresponding device descriptor.</returns>
        public IDeviceDescriptor GetDeviceDescriptor(string deviceName, GrpcDeviceServerIdentifier server)
        {
            // Both name and server must match. The same device name on two servers gives two
            // separate descriptors. Returns null when nothing matches after the toggle filter.
            return Devices.FirstOrDefault(device => (device.DeviceName == deviceName) && (device.Server == server));
        }

        /// <summary>
        /// Cleans up all data in the UnifiedDeviceManager.
        /// </summary>
        public void FinalizeData()
        {
            FinalizeUnifiedDeviceManager();
        }

        /// <summary>
        /// Returns a list of device descriptors that are supported given a list of candidate ISystemModelContent items.
        /// </summary>
        /// <param name="candidateItems">List of candidate items to use to identify supported devices.</param>
        /// <returns>A collection of supported device descriptors.</returns>
        public IEnumerable<IDeviceDescriptor> IdentifySupportedDevices(IReadOnlyList<ISystemModelContent> candidateItems)
        {
            IReadOnlyList<IDeviceDescriptor> queriedDevices;
            // The result of the Try call is not checked. The method returns whatever the out
            // parameter holds.
            _sharedData.Value.TryIdentifySystemContentItems(candidateItems, out queriedDevices);

            return queriedDevices;
        }

        /// <summary>
        /// Adds an observer and notifies them of the existing known devices if one does not already exist.
        /// </summary>
        /// <param name="newObserver">New observer.</param>
        /// <returns>List of known usable devices.</returns>
        public IEnumerable<IDeviceDescriptor> AddObserver(IUnifiedDeviceDiscoveryObserver newObserver)
        {
            // Returns the usable devices with the experimental-device toggle applied, the same as
            // Devices.
            var usableDevices = _sharedData.Value.AddObserver(newObserver);
            return ApplyDeviceToggles(usableDevices);
        }

        /// <summary>
        /// Removes the observer if one exists.
        /// </summary>
        /// <param name="unwantedObserver">Observer to be removed.</param>
        public void RemoveObserver(IUnifiedDeviceDiscoveryObserver unwantedObserver)
        {
            _sharedData.Value.RemoveObserver(unwantedObserver);
        }

        void IBatchDiscoveryCatalogObserver.OnHardwareChanged(IReadOnlyList<ISystemModelContent> addedHardware, IReadOnlyList<HardwareRenamedInformation> renamedHardware, IReadOnlyList<ISystemModelContent> removedHardware)
        {
            // Work is split in two: shared data changes on a background work item, then observer
            // notification on the main thread. Both go through the same sequencer, so one hardware
            // change is processed fully before the next one starts.
            Action backgroundAction = () =>
            {
                // Gather List of Updated Hardware
                var notifyAdd = AddIfUsable(addedHardware);
                var notifyRename = RenameIfKnown(renamedHardware);
                var notifyRemove = RemoveIfKnown(removedHardware);

                // Each closure holds the observer snapshot and device lists captured when the
                // shared data was changed. Observers added after that point are not told about
                // this batch.
                Action notifyObservers = () =>
                {
                    // Remove first, so if an item was removed and replaced by a new item with the same input, we don't attempt to remove the new item.
                    notifyRemove();
                    // Adds are sent before renames, so a rename in the same batch follows any
                    // added devices.
                    notifyAdd();
                    notifyRename();
                };

                ScheduleInMainThread(notifyObservers);
            };

            // Run this as async. This will process on a background thread and then force UI updates on the main thread.
            ScheduleInBackground(backgroundAction);
        }

        #endregion

        #region Private Methods

        private Action AddIfUsable(IReadOnlyList<ISystemModelContent> candidateItems)
        {
            // An empty batch returns the shared no-op and leaves the shared data untouched.
            if (candidateItems.Count == 0)
            {
                // One shared static delegate serves every empty case, so none is allocated per
                // call.
                return _noOp;
            }

            IReadOnlyList<IDeviceDescriptor> queriedDevices = null;
            IReadOnlyList<IDeviceDescriptor> updatedParentDevices = null;
            _sharedData.Value.TryIdentifySystemContentItems(candidateItems, out queriedDevices);
            var observers = _sharedData.Value.AddDevices(queriedDevices, out updatedParentDevices);

            return () => NotifyAddedDevices(observers, queriedDevices, updatedParentDevices);
        }

        private Action RenameIfKnown(IReadOnlyList<HardwareRenamedInformation> hardwareRenamedInformationList)
        {
            // An empty batch returns the shared no-op and leaves the shared data untouched.
            if (hardwareRenamedInformationList.Count == 0)
            {
                return _noOp;
            }

            // The renamed hardware, the old names and the new names are kept only for items whose
            // rename information could be built, so the lists stay aligned with that information.
            var renamedHardwareList = new List<HardwareRenamedInformation>();
            var originalNameList = new List<string>();
            var renamedDeviceInformationList = new List<IDeviceRenameInformation>();
            var newDeviceNames = new List<string>();
            foreach (var hardwareRenamedInformation in hardwareRenamedInformationList)
            {
                var item = hardwareRenamedInformation.Hardware;
                var newDeviceName = item.GetUserAlias();
                IDeviceRenameInformation extendedDeviceRenamedInformation;
                // Rename information is only built against the SFP types the instrument manager
                // currently supports. Items that yield no information add nothing to the rename
                // lists.
                if (item.TryGetDeviceRenameInformation(newDeviceName, InstrumentManager.GetSupportedSfpTypes(), out extendedDeviceRenamedInformation))
                {
                    renamedHardwareList.Add(hardwareRenamedInformation);
                    originalNameList.Add(hardwareRenamedInformation.OldName);
                    renamedDeviceInformationList.Add(extendedDeviceRenamedInformation);
                    newDeviceNames.Add(newDeviceName);
                }
            }

            IReadOnlyList<IDeviceDescriptor> renamedDevices = null;
            IReadOnlyList<IDeviceDescriptor> updatedChildDevices = null;
            var observers = _sharedData.Value.RenameDevices(renamedHardwareList, renamedDeviceInformationList, out renamedDevices, out updatedChildDevices);

            return () => NotifyRenamedDevices(observers, renamedDevices, originalNameList, newDeviceNames, updatedChildDevices);
        }

        private Action RemoveIfKnown(IReadOnlyList<ISystemModelContent> candidateItems)
        {
            // An empty batch returns the shared no-op and leaves the shared data untouched.
            if (candidateItems.Count == 0)
            {
                return _noOp;
            }

            IReadOnlyList<IDeviceCreationInformation> ignored = null;
            IReadOnlyList<IDeviceDescriptor> removedDevices = null;
            IReadOnlyList<IDeviceDescriptor> updatedParentDevices = null;
            // Removed hardware is probed rather than identified. The resulting creation
            // information is what RemoveDevices uses to find the known devices to drop.
            _sharedData.Value.TryProbeSystemContentItems(candidateItems, out ignored);
            var observers = _sharedData.Value.RemoveDevices(ignored, out removedDevices, out updatedParentDevices);

            return () => NotifyRemovedDevices(observers, removedDevices, updatedParentDevices);
        }

        private IReadOnlyCollection<IDeviceDescriptor> ApplyDeviceToggles(IEnumerable<IDeviceDescriptor> devices)
        {
            // When experimental devices are allowed, everything is returned. Otherwise devices
            // with IsExperimental set are dropped. The result is always a new list, so callers get
            // a snapshot rather than a live query.
            if (IFConvertersFeatureToggles.IsAllowExperimentalDevicesEnabled)
            {
                return devices.ToList();
            }

            return devices.Where(deviceDescriptor => !deviceDescriptor.IsExperimental).ToList();
        }

        /// <summary>
        /// An SFP type whose list becomes empty after filtering is removed from the dictionary
        /// instead of being kept with an empty list. The same dictionary instance passed in is
        /// returned.
        /// </summary>
        private IDictionary<string, IEnumerable<IDeviceDescriptor>> ApplyDeviceToggles(IDictionary<string, IEnumerable<IDeviceDescriptor>> devicesBySfpType)
        {
            foreach (var sfpType in devicesBySfpType.Keys)
            {
                var filteredDevices = ApplyDeviceToggles(devicesBySfpType[sfpType]);
                if (filteredDevices.Any())
                {
                    devicesBySfpType[sfpType] = filteredDevices;
                }
                else
                {
                    devicesBySfpType.Remove(sfpType);
                }
            }

            return devicesBySfpType;
        }

        private void Reset(IDiscoveryManager discoveryManager, IDiscoveryCatalog discoveryCatalog, ISoftFrontPanelProvider softFrontPanelProvider, IInstrumentManager instrumentManager, IGrpcDeviceServerManager grpcDeviceServerManager, IEnumerable<Lazy<IDriverFactory, IDriverFactoryInformation>> driverFactories)
        {
            DiscoveryManager = discoveryManager;
            DiscoveryCatalog = discoveryCatalog;
            SoftFrontPanelProvider = softFrontPanelProvider;
            InstrumentManager = instrumentManager;
            GrpcDeviceServerManager = grpcDeviceServerManager;
            DriverFactories = driverFactories;

            // Queued sequencer work is flushed whenever the dependencies are replaced. This
            // includes finalization, where they are set to null.
            _workSequencer.FlushWorkQueue();
        }

        private void Initialize()
        {
            // This blocks the caller by pushing dispatcher frames until the first localhost
            // discovery completes. That way DiscoveryCatalog.Hardware is populated before it is
            // visited.
            var taskAsync = DiscoveryManager.EnsureFirstDiscoveryAsync("localhost");
            PlatformDispatcher.Current.PushFrameUntilComplete(taskAsync);

            // Existing hardware is recorded before subscribing to changes. The notify action
            // returned by AddIfUsable is not run here. Observers get the existing devices as the
            // return value of AddObserver.
            VisitDetectedHardware();
            SubscribeToHardwareChanges();
            // A connection is only started when the default server is remote. The connect task is
            // not awaited, so construction does not wait for it.
            InitiateDefaultServerConnection();
        }

        private void VisitDetectedHardware()
        {
            var candidateItems = DiscoveryCatalog.Hardware.ToList();
            AddIfUsable(candidateItems);
        }

        private void SubscribeToHardwareChanges()
        {
            _sharedData.Value.InitalizeData(DiscoveryCatalog, this);
        }

        private void InitiateDefaultServerConnection()
        {
            var serverId = GrpcDeviceServerManager.DefaultServer;
            if (serverId.IsRemote)
            {
                Action backgroundAction = () =>
                {
                    AsyncHelpers.IgnoreAwait(GrpcDeviceServerManager.ConnectAsync(serverId));
                };

                ScheduleInMainThread(backgroundAction);
            }
        }

        private void FinalizeUnifiedDeviceManager()
        {
            _sharedData.Value.FinalizeData(DiscoveryCatalog);
            // After this all dependencies are null, so members that use them, such as renames,
            // cannot run on this instance.
            Reset(null, null, null, null, null, null);
        }

        private void ScheduleInMainThread(Action mainThreadAction)
        {
            ScheduleInContext(mainThreadAction, WorkContext.Main);
        }

        private void ScheduleInBackground(Action backgroundAction)
        {
            ScheduleInContext(backgroundAction, WorkContext.Background);
        }

        private void ScheduleInContext(Action workAction, WorkContext workContext)
        {
            WorkItem workItem = null;
            if (workContext == WorkContext.Main)
            {
                workItem = WorkItem.CreateMainThreadWorkItem(workAction);
            }
            else if (workContext == WorkContext.Background)
            {
                workItem = WorkItem.CreateBackgroundWorkItem(workAction);
            }

            var workList = new List<WorkItem> { workItem };
            // Each action is scheduled as a one-item list with an observer that does nothing.
            // Ordering comes only from the sequencer.
            _workSequencer.ScheduleWorkItems(workList, new NoopWorkObserver());
        }

        private static readonly Action _noOp = () => { };

        internal static void NotifyAddedDevices(IEnumerable<IUnifiedDeviceDiscoveryObserver> observerSnapshot, IReadOnlyList<IDeviceDescriptor> addedDevices, IReadOnlyList<IDeviceDescriptor> updatedParentDevices)
        {
            // Each observer receives the add and then the parent update before the next observer
            // is notified.
            foreach (var observer in observerSnapshot)
            {
                observer.OnAddDevices(addedDevices);
                observer.OnUpdateDevices(updatedParentDevices);
            }
        }

        internal static void NotifyRenamedDevices(IEnumerable<IUnifiedDeviceDiscoveryObserver> observerSnapshot, IReadOnlyList<IDeviceDescriptor> renamedDevices, IReadOnlyList<string> originalNames, IReadOnlyList<string> newNames, IReadOnlyList<IDeviceDescriptor> updatedChildDevices)
        {
            // Each observer receives the rename and then the child update before the next observer
            // is notified.
            foreach (var observer in observerSnapshot)
            {
                observer.OnRenameDevices(renamedDevices, originalNames, newNames);
                observer.OnUpdateDevices(updatedChildDevices);
            }
        }

        internal static void NotifyRemovedDevices(IEnumerable<IUnifiedDeviceDiscoveryObserver> observerSnapshot, IReadOnlyList<IDeviceDescriptor> removedDevices, IReadOnlyList<IDeviceDescriptor> updatedParentDevices)
        {
            // Each observer receives the removal and then the parent update before the next
            // observer is notified.
            foreach (var observer in observerSnapshot)
            {
                observer.OnRemoveDevices(removedDevices);
                observer.OnUpdateDevices(updatedParentDevices);
            }
        }

        #endregion
    }
}
