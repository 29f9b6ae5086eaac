/*
 * Tests the producer that tells a consumer which hardware a panel's target has, as the project
 * changes. Each test builds a panel envoy owned by a target whose system model tree holds
 * hardware. It then creates a producer, and changes the tree, the discovery catalog or the
 * diagram. The recording consumer turns every add, rename and remove into a short string, so a
 * test can compare the events against expected strings. For a design target the producer adapts
 * the project's system model and reports hardware as Missing unless discovery matches it. For the
 * development system the discovery catalog itself produces live hardware.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using NationalInstruments.SystemModel.Envoys;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// The design view: the host hands in the envoy of a panel on a target, and the device information producer
    /// tells its consumer of the target's hardware as the project changes.
    /// </summary>
    public sealed class DesignViewTests : IDisposable
    {
        private readonly DiscoveryCatalog _discovery = new DiscoveryCatalog();
        private readonly CompositionHost _host = new CompositionHost(new TypeCatalog());
        private readonly SystemDiagram _diagram = new SystemDiagram();
        private readonly RecordingConsumer _consumer = new RecordingConsumer();
        /// <summary>
        /// Hardware content is given this curator so that it reaches the composition host and,
        /// through it, the discovery catalog.
        /// </summary>
        private readonly ISystemModelContentCurator _curator;
        /// <summary>
        /// Set by PanelEnvoy, so each test must call PanelEnvoy before adding hardware to the tree.
        /// </summary>
        private Tree _tree;

        public DesignViewTests()
        {
            // Registering the catalog as an export lets code that resolves IDiscoveryCatalog from
            // the host find this instance.
            _host.Container.ComposeExportedValue<IDiscoveryCatalog>(_discovery);
            _curator = Fake<ISystemModelContentCurator>.Create(("Host", _host));
        }

        public void Dispose() => _host.Dispose();

        [Fact]
        public void DesignHardwareOnTheTargetReachesTheConsumerThroughTheHostsEnvoy()
        {
            var envoy = PanelEnvoy(isDevSystem: false);
            _tree.Add(Hardware("Chassis1"));

            var producer = CreateProducer(envoy);

            // Hardware present at creation comes back in DeviceCreationInformations rather than as
            // events. Only the later addition reaches the consumer.
            Assert.IsType<DesignViewSystemModelContentAdapter>(producer);
            Assert.Equal(new[] { "Chassis1 Missing" }, producer.DeviceCreationInformations.Select(Describe));
            _tree.Add(Hardware("Chassis2"));
            Assert.Equal(new[] { "+Chassis2 Missing" }, _consumer.Events);
        }

        [Fact]
        public void OnTheLiveTargetTheDiscoveryCatalogIsTheProducer()
        {
            // On the development system the producer is the discovery catalog, which reports
            // hardware as Live and from another thread, hence the wait and the finalize call.
            var producer = CreateProducer(PanelEnvoy(isDevSystem: true));

            Assert.IsType<BatchDiscoveryCatalog>(producer);
            _discovery.Add(Hardware("Chassis1"));
            Wait.For(() => _consumer.Events.Contains("+Chassis1 Live"));
            producer.FinalizeDeviceInformationProducer();
        }

        [Fact]
        public void ADuplicateAliasIsHeldBackUntilARenameFreesIt()
        {
            var envoy = PanelEnvoy(isDevSystem: false);
            var first = Hardware("Dev");
            var second = Hardware("Dev");
            _tree.Add(first);
            _tree.Add(second);
            var producer = CreateProducer(envoy);
            // Two pieces of hardware share the alias Dev, and only one of them is offered.
            Assert.Equal(new[] { "Dev Missing" }, producer.DeviceCreationInformations.Select(Describe));

            // Renaming the held-back one to Other adds it. Renaming the first to Main is a plain
            // rename. Moving the first onto Other, now taken, ends in a removal event for Other.
            second.SetValue(DiscoverySymbols.HardwareAlias, "Other");
            first.SetValue(DiscoverySymbols.HardwareAlias, "Main");
            first.SetValue(DiscoverySymbols.HardwareAlias, "Other");

            Assert.Equal(new[] { "+Other Missing", "~Main", "-Other Missing" }, _consumer.Events);
        }

        [Fact]
        public void RemovingHardwareFreesItsAliasForAnother()
        {
            var envoy = PanelEnvoy(isDevSystem: false);
            var first = Hardware("Dev");
            _tree.Add(first);
            _tree.Add(Hardware("Dev"));
            CreateProducer(envoy);

            // With the first Dev gone, the one that was held back is added in its place.
            _tree.Remove(first);

            Assert.Equal(new[] { "-Dev Missing", "+Dev Missing" }, _consumer.Events);
        }

        [Fact]
        public void AMatchChangeReplacesTheDeviceWithItsNewPresence()
        {
            var envoy = PanelEnvoy(isDevSystem: false);
            _tree.Add(Hardware("Dev"));
            CreateProducer(envoy);

            _discovery.Add(Hardware("Dev"));
            // Raising the match change makes the producer look again. The hardware now found by
            // discovery is replaced by a Live entry, removed then added.
            _diagram.RaiseHardwareMatchesChanged();

            Assert.Equal(new[] { "-Dev Missing", "+Dev Live" }, _consumer.Events);
        }

        [Fact]
        public void AnAliasChangeThatDisagreesWithTheHardwareIsRejected()
        {
            var envoy = PanelEnvoy(isDevSystem: false);
            var hardware = Hardware("Dev");
            _tree.Add(hardware);
            // The adapter is built directly so the test can feed it a property change by hand.
            var adapter = new DesignViewSystemModelContentAdapter(new EnvoyAdapter(new Lazy<Envoy>(() => envoy)), new Validator());

            // The hardware still holds the alias Dev, so a change that carries Else disagrees with
            // it, and the adapter must throw.
            var change = new DynamicPropertyTransactionItem(new SymbolValueChange(DiscoverySymbols.HardwareAlias, "Dev", "Else"));

            Assert.Throws<InstrumentFrameworkException>(() =>
                adapter.ModelPropertyChanged(hardware, DiscoverySymbols.HardwareAlias.Name.ToString(), change));
        }

        [Fact]
        public void LiveHardwareContentLeavesOutHardwareOfRemoteSystems()
        {
            var envoy = PanelEnvoy(isDevSystem: true);
            var remoteSystem = new SystemModelContent("Remote", new RemoteSystemKind());
            _discovery.Add(Hardware("Local"));
            // Far is hosted by a remote system, so it must not count as hardware of this target.
            _discovery.Add(new SystemModelContent("Far", new ChassisKind(), remoteSystem));

            Assert.Equal(new[] { "Local" }, SourceModelEnvoyExtensions.GetHardwareContent(envoy).Select(hardware => hardware.Name));
        }

        [Fact]
        public void HardwareContentOfADesignTargetIsItsDirectlyHostedHardwareAndTheAdapterAddsTheIndirectlyHosted()
        {
            var envoy = PanelEnvoy(isDevSystem: false);
            var chassis = Hardware("Chassis");
            _tree.Add(chassis);
            // The module is hosted by the chassis, not by the target directly.
            _tree.Add(new SystemModelContent("Module", new DeviceKind(), chassis));

            Assert.Equal(new[] { "Chassis" }, SourceModelEnvoyExtensions.GetHardwareContent(envoy).Select(hardware => hardware.Name));
            // The adapter also walks into hosted hardware, so the module appears after its
            // chassis.
            Assert.Equal(new[] { "Chassis", "Module" }, new EnvoyAdapter(new Lazy<Envoy>(() => envoy)).DesignHardwareOnTarget.Select(hardware => hardware.Name));
        }

        /// <summary>
        /// Every producer in these tests reports to the same recording consumer, with design
        /// targets enabled.
        /// </summary>
        private IDeviceInformationProducer CreateProducer(Envoy envoy)
        {
            var pollTimer = PollTimer.CreateAsynchronousPollTimer(WorkSequencer.CreateAsynchronousWorkSequencer(), true);
            return DeviceInformationProducerUtilities.CreateDeviceInformationProducer(
                new EnvoyAdapter(new Lazy<Envoy>(() => envoy)), pollTimer, new Validator(), _consumer, designTargetsEnabled: true);
        }

        /// <summary>
        /// The envoy of a panel in a project, owned by a target whose system model holds the target's hardware.
        /// </summary>
        private Envoy PanelEnvoy(bool isDevSystem)
        {
            // The target carries the scope flag and the system model. The panel envoy shares the
            // project whose system diagram raises match changes.
            var target = new Envoy { Host = _host };
            var systemModel = new SystemModelFacade();
            target.Services.Add(new TargetScopeService(target, isDevSystem));
            target.Services.Add(systemModel);
            _tree = (Tree)systemModel.RootTree;
            return new Envoy { Owner = target, Host = _host, Project = new Project { SystemDiagramDefinition = _diagram } };
        }

        private SystemModelContent Hardware(string alias)
        {
            // The alias symbol is what the producer reports as the device name, as the expected
            // event strings show.
            var hardware = new SystemModelContent(alias, new ChassisKind()) { Curator = _curator };
            hardware.SetValue(DiscoverySymbols.HardwareAlias, alias);
            return hardware;
        }

        /// <summary>
        /// Gives the same text as the consumer's events after their leading sign, such as "Chassis1
        /// Missing".
        /// </summary>
        private static string Describe(IDeviceCreationInformation information) => information.DeviceName + " " + information.DevicePresence;

        /// <summary>
        /// Lets a test raise the HardwareMatchesChanged notification that the producer listens for.
        /// </summary>
        private sealed class SystemDiagram : Element
        {
            public void RaiseHardwareMatchesChanged() => NotifyPropertyChanged("HardwareMatchesChanged", new TransactionItem());
        }

        /// <summary>
        /// Accepts every name except null or empty.
        /// </summary>
        private sealed class Validator : INameValidator
        {
            public NameValidationResult ValidateName(string name, NameValidationType nameValidationType) =>
                string.IsNullOrEmpty(name) ? NameValidationResult.Invalid : NameValidationResult.Success;
        }

        /// <summary>
        /// Events can arrive from the live producer's thread, so the list is locked. Events returns
        /// a copy, so a caller can read it while new events come in.
        /// </summary>
        private sealed class RecordingConsumer : IDeviceInformationConsumer
        {
            private readonly List<string> _events = new List<string>();

            public IReadOnlyList<string> Events
            {
                get
                {
                    lock (_events)
                    {
                        return _events.ToList();
                    }
                }
            }

            /// <summary>
            /// Additions are recorded as "+", renames as "~" with the new name, and removals as
            /// "-".
            /// </summary>
            public void OnDevicesAdded(IList<IDeviceCreationInformation> addedDevices) => Record(addedDevices.Select(d => "+" + Describe(d)));

            public void OnDevicesRenamed(IList<IDeviceRenameInformation> renamedDevices) => Record(renamedDevices.Select(d => "~" + d.NewDeviceName));

            public void OnDevicesRemoved(IList<IDeviceCreationInformation> removedDevices) => Record(removedDevices.Select(d => "-" + Describe(d)));

            private void Record(IEnumerable<string> events)
            {
                lock (_events)
                {
                    _events.AddRange(events);
                }
            }
        }
    }
}
