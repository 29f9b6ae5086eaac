/*
 * Tests that a unified device manager, composed through MEF against in-memory fakes, tracks
 * discovered hardware and keeps only devices that the test panel supports and the exported driver
 * factory claims. Compose supplies one catalog object as both discovery interfaces, one panel
 * provider, and fakes for the instrument and gRPC server managers. Changes made to the catalog
 * reach RecordingObserver later, so tests poll with Wait.For before asserting. The
 * experimental-device toggle is process-wide, so its test restores it in a finally block, and the
 * collection attribute keeps these tests from running alongside others in that collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SoftFrontPanel.Design;
using NationalInstruments.SoftFrontPanel.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// The unified device manager, built by MEF, follows the host's discovery and keeps the devices a plug-in's
    /// instrument may use.
    /// </summary>
    [Collection(FeatureToggleCollection.Name)]
    public sealed class DeviceDiscoveryTests
    {
        /// <summary>
        /// The one panel name that Panels offers, that both factories are registered for, and that
        /// Device gives a device by default.
        /// </summary>
        private const string Panel = "TestPanel";
        /// <summary>
        /// A second product id that the driver factory claims; the toggle test shows its devices
        /// are usable only while experimental devices are allowed.
        /// </summary>
        private const ulong ExperimentalProductId = 0x7A13;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own catalog and
        /// observer.
        /// </summary>
        private readonly DiscoveryCatalog _discovery = new DiscoveryCatalog();
        private readonly RecordingObserver _observer = new RecordingObserver();

        [Fact]
        public void DevicesAddedRenamedAndRemovedInDiscoveryReachTheObservers()
        {
            var manager = Compose();
            // The manager is composed before anything is discovered, so adding the observer yields
            // nothing yet.
            Assert.Empty(manager.AddObserver(_observer));

            var device = Device("Dev1", TestDevices.ProductId);
            // This device lists only "OtherPanel", which no provider here offers, so it must never
            // show up in Devices or in notifications.
            var other = Device("Other", TestDevices.ProductId, panels: "OtherPanel");
            _discovery.Add(other);
            _discovery.Add(device);
            // Notifications arrive asynchronously, so the test polls until Dev1 is reported before
            // checking Devices.
            Wait.For(() => _observer.Added.Contains("Dev1"));
            Assert.Equal(new[] { "Dev1" }, manager.Devices.Select(d => d.DeviceName));

            // One batch, whose first rename is of hardware that no panel here supports.
            _discovery.Rename(other, "Meter");
            _discovery.Rename(device, "Scope");
            Wait.For(() => _observer.Renamed.Count > 0);
            // Only the supported device's rename is reported, as an "old->new" pair; the rename of
            // Other is dropped from the batch.
            Assert.Equal(new[] { "Dev1->Scope" }, _observer.Renamed);
            Assert.Equal(new[] { "Scope" }, manager.Devices.Select(d => d.DeviceName));
            // The lookup by the new name against the default server succeeds, so the rename
            // reached the manager's own records as well as the observer.
            Assert.NotNull(manager.GetDeviceDescriptor("Scope", GrpcDeviceServerIdentifier.Default));

            _discovery.Remove(device);
            Wait.For(() => _observer.Removed.Contains("Scope"));
            Assert.Empty(manager.Devices);

            // A chassis name without a trailing number gives no chassis number, and the rename still goes through.
            var chassis = new SystemModelContent("PXI1", new PxiChassisKind());
            chassis.SetValue(DiscoverySymbols.HardwareAlias, "PXI1");
            // The chassis is added with an alias, and its addition is reported to the observer by
            // that name.
            _discovery.Add(chassis);
            Wait.For(() => _observer.Added.Contains("PXI1"));
            _discovery.Rename(chassis, "Rack");
            Wait.For(() => _observer.Renamed.Contains("PXI1->Rack"));
        }

        [Fact]
        public void OnlyDevicesOfTheHostsPanelsThatADriverClaimsAreUsable()
        {
            // Only Dev1 should pass: Other lists an unoffered panel, 0x1234 is a product id the
            // driver does not claim, and Slot is not a device kind.
            _discovery.Add(Device("Dev1", TestDevices.ProductId));
            _discovery.Add(Device("Other", TestDevices.ProductId, panels: "OtherPanel"));
            _discovery.Add(Device("Unknown", 0x1234));
            _discovery.Add(new SystemModelContent("Slot", new SlotKind()));

            // Composed after discovery, so the manager must pick up hardware that is already in
            // the catalog.
            var manager = Compose();

            Assert.Equal(new[] { "Dev1" }, manager.Devices.Select(d => d.DeviceName));
            // Filtering the full hardware list directly gives the same result as Devices.
            Assert.Equal(new[] { "Dev1" }, manager.IdentifySupportedDevices(_discovery.Hardware.ToList()).Select(d => d.DeviceName));
        }

        [Fact]
        public void ExperimentalDevicesAreUsableOnlyWhenTheToggleAllowsThem()
        {
            _discovery.Add(Device("Dev1", TestDevices.ProductId));
            _discovery.Add(Device("Lab1", ExperimentalProductId));
            var manager = Compose();

            Assert.Equal(new[] { "Dev1" }, manager.Devices.Select(d => d.DeviceName));
            // No recomposition follows, so Devices must read the toggle each time it is
            // enumerated.
            IFConvertersFeatureToggles.IsAllowExperimentalDevicesEnabled = true;
            try
            {
                // Sorted because the order of the two devices is not asserted.
                Assert.Equal(new[] { "Dev1", "Lab1" }, manager.Devices.Select(d => d.DeviceName).OrderBy(n => n));
            }
            finally
            {
                // Restored even on failure so that later tests see experimental devices disallowed
                // again.
                IFConvertersFeatureToggles.IsAllowExperimentalDevicesEnabled = false;
            }
        }

        private UnifiedDeviceManager Compose()
        {
            // The container knows only the manager and the driver factory; every other import
            // comes from the batch below.
            var container = new CompositionContainer(new TypeCatalog(typeof(UnifiedDeviceManager), typeof(ExportedDriverFactory)));
            var batch = new CompositionBatch();
            batch.AddExportedValue<IDiscoveryManager>(_discovery);
            batch.AddExportedValue<IDiscoveryCatalog>(_discovery);
            batch.AddExportedValue<ISoftFrontPanelProvider>(new Panels());
            batch.AddExportedValue(Fake<IInstrumentManager>.Create(
                ("InstrumentFactories", new[] { new Lazy<IInstrumentFactory, IInstrumentFactoryInformation>(() => throw new NotSupportedException(), new ExportInstrumentFactoryAttribute(Panel)) })));
            // Both the default server and the list of all servers answer with the default
            // identifier.
            batch.AddExportedValue(Fake<IGrpcDeviceServerManager>.Create(
                ("DefaultServer", GrpcDeviceServerIdentifier.Default),
                ("GetAllServers", new[] { GrpcDeviceServerIdentifier.Default })));
            container.Compose(batch);
            return container.GetExportedValue<UnifiedDeviceManager>();
        }

        /// <summary>
        /// A discovered device whose alias, "SN-" serial, fixed model name, product id and single
        /// supported panel are enough for the manager's filters.
        /// </summary>
        private static SystemModelContent Device(string alias, ulong productId, string panels = Panel)
        {
            var device = new SystemModelContent(alias, new DeviceKind());
            device.SetValue(DiscoverySymbols.HardwareAlias, alias);
            device.SetValue(DiscoverySymbols.SerialNumber, "SN-" + alias);
            device.SetValue(Symbols.ModelName, "Test Module");
            device.SetValue(Symbols.HardwareIdentifier, new HardwareIdentifier((int)productId));
            device.SetValue(SoftFrontPanelSymbols.SupportedSoftFrontPanels, new[] { panels });
            return device;
        }

        /// <summary>
        /// Registered for Panel under the driver name "TestDriver", claiming both the regular and
        /// the experimental product ids.
        /// </summary>
        [ExportDriverFactory(Panel, "TestDriver")]
        private sealed class ExportedDriverFactory : TestDriverFactory
        {
            public ExportedDriverFactory()
                : base(TestDevices.ProductId, ExperimentalProductId)
            {
            }
        }

        /// <summary>
        /// One object serves as both the provider and its only panel, offered for content whose
        /// supported panels include Panel.
        /// </summary>
        private sealed class Panels : ISoftFrontPanelProvider, ISoftFrontPanel
        {
            public string Name => Panel;

            public XName ModelDefinitionType => XName.Get(Panel, "http://www.ni.com/InstrumentFramework/Tests");

            public IEnumerable<Lazy<ISoftFrontPanel>> SoftFrontPanels => new[] { new Lazy<ISoftFrontPanel>(() => this) };

            public IEnumerable<Lazy<ISoftFrontPanel>> GetSupportedSoftFrontPanels(ISystemModelContent content) =>
                content.GetSupportedSoftFrontPanels().Contains(Panel) ? SoftFrontPanels : Enumerable.Empty<Lazy<ISoftFrontPanel>>();
        }

        /// <summary>
        /// Records each notification's device names, appending under one lock so callbacks from
        /// other threads do not interleave.
        /// </summary>
        private sealed class RecordingObserver : IUnifiedDeviceDiscoveryObserver
        {
            private readonly object _lock = new object();

            public List<string> Added { get; } = new List<string>();

            public List<string> Renamed { get; } = new List<string>();

            public List<string> Removed { get; } = new List<string>();

            public void OnAddDevices(IReadOnlyList<IDeviceDescriptor> addedDevices) => Record(Added, addedDevices.Select(d => d.DeviceName));

            public void OnRemoveDevices(IReadOnlyList<IDeviceDescriptor> removedDevices) => Record(Removed, removedDevices.Select(d => d.DeviceName));

            public void OnRenameDevices(IReadOnlyList<IDeviceDescriptor> renamedDevices, IReadOnlyList<string> originalNames, IReadOnlyList<string> newNames) =>
                Record(Renamed, originalNames.Zip(newNames, (from, to) => from + "->" + to));

            /// <summary>
            /// Updates are ignored because no test asserts on them.
            /// </summary>
            public void OnUpdateDevices(IReadOnlyList<IDeviceDescriptor> updatedDevices)
            {
            }

            private void Record(List<string> list, IEnumerable<string> names)
            {
                lock (_lock)
                {
                    list.AddRange(names);
                }
            }
        }
    }

    /// <summary>
    /// The tests that set the process-wide feature toggles run one at a time.
    /// </summary>
    [CollectionDefinition(Name)]
    public sealed class FeatureToggleCollection
    {
        /// <summary>
        /// The name that the Collection attribute on the tests refers to.
        /// </summary>
        public const string Name = "Feature toggles";
    }
}
