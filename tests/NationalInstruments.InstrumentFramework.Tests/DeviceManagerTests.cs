/*
 * Exercises DeviceManager through the device records a host hands it: adding, renaming and
 * removing devices, routing each device to the factory that supports its product id, ordering
 * preferred devices, filtering discovery observers, and keeping a device-list entry as Missing
 * while its device is removed. TestDevices builds the DeviceCreationInformation records.
 * TestDriverFactory turns each record into a TestDeviceCapabilities that decides support by
 * product id and exposes two sources named after the device. Each test builds its own
 * DeviceManager, so no state passes between tests. The device-list test fills the list and hands
 * it over through Initialize before it removes the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SourceModel;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// The per-instrument device registry, fed by a driver plug-in built on BaseDriverFactory.
    /// </summary>
    public class DeviceManagerTests
    {
        /// <summary>
        /// Sources come from TestDeviceCapabilities, which names them after the device, so the
        /// assertions follow the name: Dev1 gives Dev1/ai0 and Dev1/ai1, and after the rename to
        /// Dev3 only Dev3/ai0 and Dev3/ai1 are expected.
        /// </summary>
        [Fact]
        public void AddsRenamesAndRemovesDevicesWithTheirSources()
        {
            // The second argument takes the preferred order that the PreferredDevices test checks;
            // null is accepted here.
            var deviceManager = new DeviceManager(new TestDriverFactory(), null);
            var dev1 = TestDevices.Create("Dev1");
            var dev2 = TestDevices.Create("Dev2");

            deviceManager.AddDevices(new[] { dev1, dev2 });
            // The test does not rely on the order of Devices, so the names are sorted before
            // comparing.
            Assert.Equal(new[] { "Dev1", "Dev2" }, deviceManager.Devices.Select(d => d.Name).OrderBy(n => n));
            Assert.Contains("Dev1/ai0", deviceManager.Sources);
            // A source string alone finds its device: Dev2/ai1 with the shared test product id
            // resolves to Dev2.
            Assert.Equal("Dev2", deviceManager.GetDeviceInformationForSource(new SourceIdentificationInformation("Dev2/ai1", TestDevices.ProductId)).Name);

            // The rename is keyed by the creation record dev1, not by a name string.
            deviceManager.RenameDevices(new[] { new DeviceRenameInformation(dev1, "Dev3") });
            Assert.Equal(new[] { "Dev2", "Dev3" }, deviceManager.Devices.Select(d => d.Name).OrderBy(n => n));
            Assert.Contains("Dev3/ai0", deviceManager.Sources);
            // The old source names must be gone, not kept beside the new ones.
            Assert.DoesNotContain("Dev1/ai0", deviceManager.Sources);
            Assert.Equal("Dev3", deviceManager.GetDeviceInformationForSource(new SourceIdentificationInformation("Dev3/ai0", TestDevices.ProductId)).Name);

            deviceManager.RemoveDevices(new[] { dev2 });
            Assert.Equal(new[] { "Dev3" }, deviceManager.Devices.Select(d => d.Name));
            // Looking up a source of a removed device throws InstrumentFrameworkException rather
            // than returning a result.
            Assert.Throws<InstrumentFrameworkException>(() => deviceManager.GetDeviceInformationForSource(new SourceIdentificationInformation("Dev2/ai1", TestDevices.ProductId)));
        }

        [Fact]
        public void DevicesTheDriverRejectsGoToTheOtherFactoriesAndStayOutOfTheDeviceList()
        {
            var mainFactory = new TestDriverFactory(supportedProductId: TestDevices.ProductId);
            var otherFactory = new TestDriverFactory(supportedProductId: 0x1234);
            // mainFactory is given both as the main factory and in the list of all factories, yet
            // Dev1 is expected only in Devices and not in OtherDeviceInformationCollection.
            var deviceManager = new DeviceManager(mainFactory, new IDriverFactory[] { mainFactory, otherFactory }, null);

            // Three product ids: the main factory's, the other factory's, and one that neither
            // factory supports.
            deviceManager.AddDevices(new[] { TestDevices.Create("Dev1"), TestDevices.Create("Other1", productId: 0x1234), TestDevices.Create("Nobody1", productId: 0x9999) });

            Assert.Equal(new[] { "Dev1" }, deviceManager.Devices.Select(d => d.Name));
            // Nobody1 appears in neither list, so a device that no factory supports is dropped.
            Assert.Equal(new[] { "Other1" }, deviceManager.OtherDeviceInformationCollection.Select(d => d.Name));
        }

        [Fact]
        public void PreferredDevicesFollowThePreferredOrderAndSkipAbsentDevices()
        {
            var dev1 = TestDevices.Create("Dev1");
            var dev2 = TestDevices.Create("Dev2");
            // Dev9 is listed as preferred but is never added.
            var absent = TestDevices.Create("Dev9");
            var deviceManager = new DeviceManager(new TestDriverFactory(), new[] { dev2, absent, dev1 });

            deviceManager.AddDevices(new[] { dev1, dev2 });

            // The result keeps the preferred order Dev2, Dev1 rather than the add order, and Dev9
            // is skipped because the manager does not hold it.
            Assert.Equal(new[] { "Dev2", "Dev1" }, deviceManager.PreferredDevices.Select(d => d.Name));
        }

        [Fact]
        public void OnlyInstrumentMementosPassTheObserverFilter()
        {
            var deviceManager = new DeviceManager(new TestDriverFactory(), null);
            var alwaysNotified = new RecordingObserver(DeviceDiscoveryNotificationFilter.AlwaysNotifyAlwaysUpdateImmediately);
            var neverNotified = new RecordingObserver(DeviceDiscoveryNotificationFilter.NeverNotifyNeverUpdate);
            deviceManager.AddDeviceDiscoveryObserver(alwaysNotified);
            deviceManager.AddDeviceDiscoveryObserver(neverNotified);
            var devices = new[] { new DeviceIdentifier("Dev1", GrpcDeviceServerIdentifier.Default) };

            // RecordingObserver implements only IDeviceDiscoveryObserver, and the test expects no
            // observer to be chosen, not even the one whose filter always notifies.
            Assert.False(DeviceManager.TryGetObserversRequiringNotification(new IDeviceDiscoveryObserver[] { alwaysNotified, neverNotified }, devices, out _));
            // Adding a device afterwards must reach neither observer.
            deviceManager.AddDevices(new[] { TestDevices.Create("Dev1") });

            Assert.Empty(alwaysNotified.Events);
            Assert.Empty(neverNotified.Events);
        }

        [Fact]
        public void RelinkingADeviceThatIsNotInTheListFails()
        {
            var deviceManager = new DeviceManager(new TestDriverFactory(), null);
            deviceManager.AddDevices(new[] { TestDevices.Create("Dev1") });
            // Dev9 was never added to the manager; only Dev1 was.
            var pair = (new DeviceIdentifier("Dev9", GrpcDeviceServerIdentifier.Default), new DeviceIdentifier("Dev1", GrpcDeviceServerIdentifier.Default));

            Assert.Throws<InvalidOperationException>(() => deviceManager.RelinkDevices(new[] { pair }));
        }

        [Fact]
        public void ADeviceOfTheDeviceListThatGoesAwayStaysAsMissingAndComesBackLive()
        {
            var dev1 = TestDevices.Create("Dev1");
            var deviceManager = new DeviceManager(new TestDriverFactory(), null);
            deviceManager.AddDevices(new[] { dev1 });
            // The list is built with supportsOfflineDevices set, and the test expects the removed
            // device's entry to stay with Missing presence.
            var deviceList = new DeviceListInformation(deviceManager, "{}", supportsOfflineDevices: true);
            var dev1Identity = new DeviceIdentificationInformation(dev1);
            deviceList.AddDevice(dev1Identity);
            // Initialize hands the list to the manager through the instrument, and the checks
            // below read presence from both the manager and the list.
            deviceManager.Initialize(new NullInstrument { DeviceListInformation = deviceList });

            deviceManager.RemoveDevices(new[] { dev1 });

            // After removal the device is still found by its identity, now Missing, and it no
            // longer counts as live.
            Assert.Equal(DevicePresence.Missing, deviceManager.GetDeviceInformation(dev1Identity).DevicePresence);
            Assert.Empty(deviceManager.LiveDevices);
            Assert.Equal(DevicePresence.Missing, deviceList.GetDevicePresenceForDevice(dev1Identity));

            // Re-adding the same record switches it back to Live, and Assert.Single shows that no
            // second entry is created.
            deviceManager.AddDevices(new[] { dev1 });

            Assert.Equal(DevicePresence.Live, deviceManager.GetDeviceInformation(dev1Identity).DevicePresence);
            Assert.Single(deviceManager.Devices);
            Assert.Equal(DevicePresence.Live, deviceList.GetDevicePresenceForDevice(dev1Identity));
        }

        /// <summary>
        /// Records each callback as a short string so a test can check which events arrived; the
        /// filter is whatever the test passes in.
        /// </summary>
        private sealed class RecordingObserver : IDeviceDiscoveryObserver
        {
            public RecordingObserver(IDeviceDiscoveryNotificationFilter filter)
            {
                NotificationFilter = filter;
            }

            public List<string> Events { get; } = new List<string>();

            public IDeviceDiscoveryNotificationFilter NotificationFilter { get; }

            public void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation addedDeviceInformation) => Events.Add("add " + addedDeviceInformation.Name);

            public void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation) => Events.Add("remove " + removedDeviceInformation.Name);

            public void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation, string oldName, string newName) => Events.Add("rename " + newName);

            public void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation) => Events.Add("update " + updatedDeviceInformation.Name);
        }
    }

    /// <summary>
    /// Devices as the host's discovery hands them to the framework.
    /// </summary>
    internal static class TestDevices
    {
        /// <summary>
        /// Default product id, so a device created without an explicit id matches a
        /// TestDriverFactory built with its defaults.
        /// </summary>
        public const ulong ProductId = 0x7A12;

        /// <summary>
        /// Builds a creation record whose serial number is SN- plus the name, for example SN-Dev1,
        /// and whose server falls back to GrpcDeviceServerIdentifier.Default when none is given.
        /// </summary>
        public static DeviceCreationInformation Create(string name, ulong productId = ProductId, GrpcDeviceServerIdentifier server = null) =>
            new DeviceCreationInformation(new SystemModelContent("Test content", null), name, null, DeviceType.Device, productId, "Test Module", "SN-" + name,
                string.Empty, 0, 0, false, Array.Empty<string>(), server ?? GrpcDeviceServerIdentifier.Default, new SyncDomainInfo(SyncTypes.None, SyncDomain.NoneDomain));
    }

    /// <summary>
    /// A driver plug-in's factory: it supports one product and gives each device two analog inputs.
    /// </summary>
    internal class TestDriverFactory : BaseDriverFactory
    {
        private readonly ulong _supportedProductId;
        private readonly ulong _experimentalProductId;

        /// <summary>
        /// experimentalProductId defaults to 0, so a device whose product id is 0 counts as both
        /// supported and experimental unless another value is passed.
        /// </summary>
        public TestDriverFactory(ulong supportedProductId = TestDevices.ProductId, ulong experimentalProductId = 0)
        {
            _supportedProductId = supportedProductId;
            _experimentalProductId = experimentalProductId;
        }

        public override IDriverUtility DriverUtility { get; } = new NullDriverUtility();

        /// <summary>
        /// Throws NotSupportedException, so any path that asks this factory for driver operations
        /// fails.
        /// </summary>
        public override IDriverOperations CreateDriverOperations(IDeviceManager deviceManager, IInstrumentNotificationCollection notificationCollection, bool shouldCreateHigherPrioritySessions) =>
            throw new NotSupportedException();

        /// <summary>
        /// Support depends only on product id: a match with either the supported or the
        /// experimental id counts as supported, and only the experimental id sets the experimental
        /// flag.
        /// </summary>
        protected override IDeviceCapabilities CreateDeviceCapabilities(IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation) =>
            new TestDeviceCapabilities(
                deviceCreationInformation,
                deviceCreationInformation.ProductIdentifier == _supportedProductId || deviceCreationInformation.ProductIdentifier == _experimentalProductId,
                deviceCreationInformation.ProductIdentifier == _experimentalProductId);
    }

    /// <summary>
    /// Answers DeviceManager's capability queries from the creation record. Name, chassis name and
    /// chassis number are copied so the Update methods can change them; the other values are read
    /// through the record on every call.
    /// </summary>
    internal sealed class TestDeviceCapabilities : IDeviceCapabilities, IDeviceToggles
    {
        private readonly IDeviceCreationInformation _creationInformation;

        public TestDeviceCapabilities(IDeviceCreationInformation creationInformation, bool isSupported, bool isExperimental)
        {
            _creationInformation = creationInformation;
            DeviceName = creationInformation.DeviceName;
            ChassisOrParentName = creationInformation.ChassisOrParentName;
            ChassisNumber = creationInformation.ChassisNumber;
            IsDeviceSupported = isSupported;
            IsExperimentalDevice = isExperimental;
        }

        public bool IsExperimentalDevice { get; }

        public string DeviceName { get; private set; }
        public string SerialNumber => _creationInformation.SerialNumber;
        public string ProductName => _creationInformation.ProductName;
        public DeviceType DeviceType => _creationInformation.DeviceType;
        public ulong ProductIdentifier => _creationInformation.ProductIdentifier;
        public string RuntimeRegistryKeyLocation => string.Empty;
        public string ChassisOrParentName { get; private set; }
        public ulong ChassisOrParentSlot => _creationInformation.ChassisOrParentSlot;
        public ulong ChassisNumber { get; private set; }
        public ulong ProductCategory => 0;
        public BusType BusType => BusType.None;
        /// <summary>
        /// Built from DeviceName on every read, so after UpdateName both inputs carry the new name:
        /// Dev3 gives Dev3/ai0 and Dev3/ai1.
        /// </summary>
        public IEnumerable<string> Sources => new[] { DeviceName + "/ai0", DeviceName + "/ai1" };
        public IEnumerable<SourceIdentificationInformation> SourceIdentificationInformations =>
            Sources.Select(source => new SourceIdentificationInformation(source, ProductIdentifier, _creationInformation.Server));
        public bool IsDeviceSupported { get; }
        /// <summary>
        /// The first source, for example Dev1/ai0.
        /// </summary>
        public string DefaultSource => Sources.First();
        public ISourceCapabilities CapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation) =>
            new TestSourceCapabilities(DeviceName, sourceIdentificationInformation.Source);
        public IHelpSource GetPinoutHelpSourceForChannelSource(SourceIdentificationInformation sourceIdentificationInformation) => null;
        public void UpdateName(string newName) => DeviceName = newName;
        public void UpdateChassisOrParentName(string newChassisOrParentName) => ChassisOrParentName = newChassisOrParentName;
        public void UpdateChassisNumber(ulong newNumber) => ChassisNumber = newNumber;
        /// <summary>
        /// Every other device is reported compatible, and no device can be expanded across chassis.
        /// </summary>
        public bool IsDeviceCompatible(string otherDevice) => true;
        /// <summary>
        /// Ignores the active sources and the flag and returns both sources.
        /// </summary>
        public IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<SourceIdentificationInformation> activeSourceIdentificationInformations, bool returnAllSourcesForSingleChannel) => Sources;
        public void GetModelNamesForSource(SourceIdentificationInformation sourceIdentificationInformation, out string deviceModelName, out string accessoryModelName)
        {
            deviceModelName = ProductName;
            accessoryModelName = string.Empty;
        }
        public bool SupportsMultipleChannels(SourceIdentificationInformation sourceIdentificationInformation) => true;
        public bool CanExpandAcrossChassis(IDeviceInformation otherDevice) => false;

        /// <summary>
        /// Per-source capabilities with a single Voltage function; the source name can be updated,
        /// but the device name stays fixed.
        /// </summary>
        private sealed class TestSourceCapabilities : ISourceCapabilities
        {
            public TestSourceCapabilities(string deviceName, string source)
            {
                DeviceName = deviceName;
                Source = source;
            }

            public string DeviceName { get; }
            public string Source { get; private set; }
            public uint SlotNumber => 0;
            public IEnumerable<string> SupportedFunctions => new[] { "Voltage" };
            public IEnumerable<IKeyedEnumValueInformation> SupportedUIInformation => Enumerable.Empty<IKeyedEnumValueInformation>();
            public bool IsSourceInUse => false;
            public void UpdateSource(string source) => Source = source;
        }
    }
}
