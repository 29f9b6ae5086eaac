/*
 * Composes InstrumentManager in a MEF host together with test plug-in factories and checks what
 * the manager hands to the instrument factory. TestInstrumentFactory keeps the parameters of its
 * most recent call in a static property, which the tests read after each CreateInstrument. The
 * driver factory variants add remote-device support, an extra experimental product ID or a demo
 * device. RecordingCreateObserver counts success and error reports, and CountingWorkSequencer
 * counts shutdowns, so the failure tests can confirm the sequencer was shut down. The xUnit
 * collection keeps these tests from running in parallel with the others that flip static toggles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// The host composes the instrument manager with the plug-ins' factories and creates an instrument.
    /// </summary>
    [Collection(FeatureToggleCollection.Name)]
    public class InstrumentManagerTests
    {
        /// <summary>
        /// These names must match the export attributes on the factories below, or the manager will
        /// not pair them.
        /// </summary>
        private const string InstrumentName = "Test Instrument";
        private const string DriverName = "Test Driver";

        [Fact]
        public void CreatesTheInstrumentWithTheDevicesOfItsDriverAndReportsIt()
        {
            var (manager, observer, sequencer) = Compose(typeof(TestInstrumentFactory), typeof(TestPluginDriverFactory));

            // No preferred device and no saved device list, so the device manager holds only the
            // live Dev1.
            manager.CreateInstrument(Parameters(new[] { TestDevices.Create("Dev1") }, Array.Empty<DeviceIdentifier>(), string.Empty, observer, sequencer));

            Assert.Equal(1, observer.Successes);
            Assert.Equal(0, observer.Errors);
            var created = TestInstrumentFactory.LastParameters;
            Assert.IsType<TestPluginDriverFactory>(created.DriverFactory);
            Assert.Equal(new[] { "Dev1" }, created.DeviceManager.LiveDevices.Select(d => d.Name));
            Assert.Equal(GrpcDeviceServerIdentifier.Default, created.Server);
            // A successful creation leaves the sequencer running.
            Assert.Equal(0, sequencer.Shutdowns);
        }

        [Fact]
        public void WithoutADriverFactoryTheCreationFailsAndTheSequencerShutsDown()
        {
            var (manager, observer, sequencer) = Compose(typeof(TestInstrumentFactory));

            // A missing driver factory ends in an exception rather than an observer report, yet
            // the sequencer is still shut down once.
            Assert.Throws<MissingDriverFactoryException>(() =>
                manager.CreateInstrument(Parameters(new[] { TestDevices.Create("Dev1") }, Array.Empty<DeviceIdentifier>(), string.Empty, observer, sequencer)));

            Assert.Equal(1, sequencer.Shutdowns);
            Assert.Equal(0, observer.Successes + observer.Errors);
        }

        [Fact]
        public void AFactoryThatMakesNoInstrumentIsReportedAsAnError()
        {
            var (manager, observer, sequencer) = Compose(typeof(TestInstrumentFactory), typeof(TestPluginDriverFactory));
            // The flag is static, so it is reset in finally to keep it from leaking into other
            // tests.
            TestInstrumentFactory.MakesNoInstrument = true;
            try
            {
                manager.CreateInstrument(Parameters(new[] { TestDevices.Create("Dev1") }, Array.Empty<DeviceIdentifier>(), string.Empty, observer, sequencer));
            }
            finally
            {
                TestInstrumentFactory.MakesNoInstrument = false;
            }

            // A null instrument is reported as an error without throwing, and the sequencer is
            // shut down.
            Assert.Equal(0, observer.Successes);
            Assert.Equal(1, observer.Errors);
            Assert.Equal(1, sequencer.Shutdowns);
        }

        [Fact]
        public void DevicesOfTheSavedDeviceListThatAreNotThereComeInAsMissing()
        {
            var (manager, observer, sequencer) = Compose(typeof(TestInstrumentFactory), typeof(TestPluginDriverFactory));
            // The saved list names Dev1 and Dev9, but only Dev1 is connected.
            string deviceList = SavedDeviceList(TestDevices.Create("Dev1"), TestDevices.Create("Dev9"));

            manager.CreateInstrument(Parameters(new[] { TestDevices.Create("Dev1") }, Array.Empty<DeviceIdentifier>(), deviceList, observer, sequencer));

            var deviceManager = TestInstrumentFactory.LastParameters.DeviceManager;
            // Dev9 is known to the device manager but is not live, and its presence reads as
            // Missing.
            Assert.Equal(new[] { "Dev1", "Dev9" }, deviceManager.Devices.Select(d => d.Name).OrderBy(n => n));
            Assert.Equal(new[] { "Dev1" }, deviceManager.LiveDevices.Select(d => d.Name));
            Assert.Equal(DevicePresence.Missing, deviceManager.GetDeviceInformation(new DeviceIdentificationInformation("Dev9", TestDevices.ProductId)).DevicePresence);
        }

        [Fact]
        public void ADemoDeviceIsMadeOnlyWhenThereIsNoDevice()
        {
            // This factory offers Demo1 as a demo device. With no devices connected, the
            // instrument gets it in DemoMode. With Dev1 connected, no demo device is added.
            var (manager, observer, sequencer) = Compose(typeof(TestInstrumentFactory), typeof(DemoPluginDriverFactory));

            manager.CreateInstrument(Parameters(Array.Empty<IDeviceCreationInformation>(), Array.Empty<DeviceIdentifier>(), string.Empty, observer, sequencer));
            var demoDevice = TestInstrumentFactory.LastParameters.DeviceManager.GetDeviceInformation(new DeviceIdentificationInformation("Demo1", TestDevices.ProductId));
            Assert.Equal(DevicePresence.DemoMode, demoDevice.DevicePresence);

            manager.CreateInstrument(Parameters(new[] { TestDevices.Create("Dev1") }, Array.Empty<DeviceIdentifier>(), string.Empty, observer, sequencer));
            Assert.Equal(new[] { "Dev1" }, TestInstrumentFactory.LastParameters.DeviceManager.Devices.Select(d => d.Name));
        }

        [Fact]
        public void ExperimentalDevicesAreLeftOutUnlessTheToggleAllowsThem()
        {
            var (manager, observer, sequencer) = Compose(typeof(TestInstrumentFactory), typeof(ExperimentalPluginDriverFactory));
            // Exp1 carries the product ID that only the experimental factory lists as its second
            // one.
            var devices = new[] { TestDevices.Create("Dev1"), TestDevices.Create("Exp1", productId: ExperimentalPluginDriverFactory.ExperimentalProductId) };

            manager.CreateInstrument(Parameters(devices, Array.Empty<DeviceIdentifier>(), string.Empty, observer, sequencer));
            Assert.Equal(new[] { "Dev1" }, TestInstrumentFactory.LastParameters.DeviceManager.Devices.Select(d => d.Name));

            // The toggle is static, and finally sets it back to false so later tests see devices
            // filtered again.
            IFConvertersFeatureToggles.IsAllowExperimentalDevicesEnabled = true;
            try
            {
                manager.CreateInstrument(Parameters(devices, Array.Empty<DeviceIdentifier>(), string.Empty, observer, sequencer));
            }
            finally
            {
                IFConvertersFeatureToggles.IsAllowExperimentalDevicesEnabled = false;
            }

            Assert.Equal(new[] { "Dev1", "Exp1" }, TestInstrumentFactory.LastParameters.DeviceManager.Devices.Select(d => d.Name).OrderBy(n => n));
        }

        [Fact]
        public void TheServerOfAPreferredDeviceComesBeforeTheServersOfTheDevices()
        {
            var (manager, observer, sequencer) = Compose(typeof(TestInstrumentFactory), typeof(TestPluginDriverFactory));
            // Dev1 is only preferred, not connected, yet its server A wins over server B of the
            // connected Dev2. Without a preferred device, server B is used.
            var serverA = new GrpcDeviceServerIdentifier("server-a", GrpcDeviceServerIdentifier.DefaultPort);
            var serverB = new GrpcDeviceServerIdentifier("server-b", GrpcDeviceServerIdentifier.DefaultPort);
            var devices = new[] { TestDevices.Create("Dev2", server: serverB) };

            manager.CreateInstrument(Parameters(devices, new[] { new DeviceIdentifier("Dev1", serverA) }, string.Empty, observer, sequencer));
            Assert.Equal(serverA, TestInstrumentFactory.LastParameters.Server);

            manager.CreateInstrument(Parameters(devices, Array.Empty<DeviceIdentifier>(), string.Empty, observer, sequencer));
            Assert.Equal(serverB, TestInstrumentFactory.LastParameters.Server);
        }

        private static (IInstrumentManager, RecordingCreateObserver, CountingWorkSequencer) Compose(params Type[] pluginTypes)
        {
            // The catalog holds the given plug-in types plus InstrumentManager. The discovery
            // manager is supplied as a ready-made value.
            var host = new CompositionHost(new TypeCatalog(pluginTypes.Append(typeof(InstrumentManager))));
            host.Container.ComposeExportedValue<IDiscoveryManager>(new DiscoveryCatalog());
            return (host.GetSharedExportedValue<IInstrumentManager>(), new RecordingCreateObserver(), new CountingWorkSequencer());
        }

        private static InstrumentManagerCreateParameters Parameters(IEnumerable<IDeviceCreationInformation> devices, IEnumerable<DeviceIdentifier> preferredDevices, string deviceList, ICreateInstrumentObserver observer, IWorkSequencer sequencer) =>
            new InstrumentManagerCreateParameters(InstrumentName, DriverName, devices, preferredDevices, string.Empty, deviceList, false, observer, sequencer, NullInstrumentServices.Instance, null);

        /// <summary>
        /// The device list an instrument saved, made as the instrument makes it.
        /// </summary>
        private static string SavedDeviceList(params DeviceCreationInformation[] devices)
        {
            // Built through a real DeviceManager and DeviceListInformation with offline devices
            // allowed, so the JSON has the same form the manager reads back.
            var deviceManager = new DeviceManager(new TestDriverFactory(), null);
            deviceManager.AddDevices(devices);
            var deviceList = new DeviceListInformation(deviceManager, string.Empty, supportsOfflineDevices: true);
            foreach (var device in devices)
            {
                deviceList.AddDevice(new DeviceIdentificationInformation(device));
            }

            return deviceList.JsonString;
        }

        [ExportInstrumentFactory(InstrumentName)]
        internal sealed class TestInstrumentFactory : IInstrumentFactory
        {
            /// <summary>
            /// Overwritten by every call, so a test must read it right after the CreateInstrument
            /// it cares about.
            /// </summary>
            public static InstrumentConstructorParameters LastParameters { get; private set; }

            public static bool MakesNoInstrument { get; set; }

            public IInstrument CreateInstrument(InstrumentConstructorParameters parameters)
            {
                LastParameters = parameters;
                return MakesNoInstrument ? null : new NullInstrument();
            }
        }

        [ExportDriverFactory(InstrumentName, DriverName, true)]
        internal sealed class TestPluginDriverFactory : TestDriverFactory
        {
            public TestPluginDriverFactory()
                : base(TestDevices.ProductId)
            {
            }

            /// <summary>
            /// Reports remote-device support. The server test uses this factory with devices on
            /// named servers.
            /// </summary>
            public override bool SupportsRemoteDevices => true;
        }

        [ExportDriverFactory(InstrumentName, DriverName, true)]
        internal sealed class ExperimentalPluginDriverFactory : TestDriverFactory
        {
            public const ulong ExperimentalProductId = 0x7B00;

            /// <summary>
            /// Lists the experimental product ID beside the common one.
            /// </summary>
            public ExperimentalPluginDriverFactory()
                : base(TestDevices.ProductId, ExperimentalProductId)
            {
            }
        }

        [ExportDriverFactory(InstrumentName, DriverName, true)]
        internal sealed class DemoPluginDriverFactory : TestDriverFactory
        {
            public DemoPluginDriverFactory()
                : base(TestDevices.ProductId)
            {
            }

            /// <summary>
            /// Always offers Demo1 with the common product ID.
            /// </summary>
            public override bool TryGetDemoModeDeviceInformation(out string deviceName, out ulong productId)
            {
                deviceName = "Demo1";
                productId = TestDevices.ProductId;
                return true;
            }
        }

        private sealed class RecordingCreateObserver : ICreateInstrumentObserver
        {
            public int Successes { get; private set; }

            public int Errors { get; private set; }

            public void OnCreateInstrumentSuccess(IInstrumentManager manager, IInstrument instrument, string instrumentName, string driverName, string configuration, string deviceList, bool isStopped) => Successes++;

            public void OnCreateInstrumentError(IInstrumentManager manager) => Errors++;
        }

        private sealed class CountingWorkSequencer : IWorkSequencer
        {
            public int Shutdowns { get; private set; }

            /// <summary>
            /// Throws on scheduling, so these tests rely on instrument creation never scheduling
            /// work through this sequencer.
            /// </summary>
            public IWorkSequenceToken ScheduleWorkItems(IReadOnlyList<WorkItem> workItems, IWorkObserver workObserver) => throw new NotSupportedException();

            public void FlushWorkQueue()
            {
            }

            public void Shutdown() => Shutdowns++;
        }
    }
}
