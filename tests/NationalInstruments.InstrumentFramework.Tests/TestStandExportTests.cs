/*
 * Tests writing instrument sessions to a configuration file. Each export test composes a
 * CompositionHost holding the JSON file writer, a faked application feature set and a pin-map
 * service, then hands TestStandConfigurationFileExporter fake providers whose Operations return
 * fixed sessions. Export waits for the completion callback and parses the written file with
 * Json.NET. A static feature toggle picks session-centric or pin-centric output; Dispose switches
 * it off again and deletes the temporary directory after every test. The nested-collection test
 * calls ConfigurationFileJsonOperations directly, without the exporter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using NationalInstruments.Composition;
using NationalInstruments.Core.IO;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework.TestStandIntegration;
using NationalInstruments.InstrumentFramework.TestStandIntegration.Internal;
using NationalInstruments.Semiconductor.Specifications;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public sealed class TestStandExportTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own fresh temporary
        /// directory.
        /// </summary>
        private readonly string _directory = Directory.CreateTempSubdirectory("teststand").FullName;

        public void Dispose()
        {
            // The toggle is static, so it is turned off here to keep one test's pin-centric
            // setting from reaching the tests that run after it.
            IFConvertersFeatureToggles.IsPinCentricTestStandExportEnabled = false;
            Directory.Delete(_directory, true);
        }

        [Fact]
        public void SessionCentricExportWritesTheExportableSessions()
        {
            // A session-centric export needs no pin map, so the null service is composed.
            using var host = CreateHost(NullPinMapService.Instance);
            // Only Dev1 can be exported; Dev2 should be left out of the file.
            var provider = new Provider(new Operations(
                new SessionInformation("Dev1", "NI-DMM", canExport: true),
                new SessionInformation("Dev2", "NI-DMM", canExport: false)));
            // The launcher points the export at the test directory; "Bench", ".instudio" and
            // "<task />" come back as the file name, extension and contents.
            var exporter = new TestStandConfigurationFileExporter(host, new Launcher(_directory), "Bench", _directory, ".instudio", "<task />", false, null);

            var file = Export(exporter, provider);
            // A second export replaces the sessions of the first one rather than adding to them.
            file = Export(exporter, provider);

            // In session-centric mode the file is named after "Bench" with an ".instudioTask"
            // extension; pin-centric mode uses ".measconfig" instead.
            Assert.Equal(Path.Combine(_directory, "Bench.instudioTask"), exporter.ConfigurationFileExportPath);
            // The plug-in identifier is what distinguishes a session-centric file from the
            // pin-centric one checked in the next test.
            Assert.Equal("{B6E2A126-04EB-4D58-998D-5C56B28D02F3}", (string)file["PluginIdentifier"]);
            // The count is written as a string, and it is 1 because Dev2 was filtered out.
            Assert.Equal("1", (string)file["PotentialSessionsCount"]);
            var session = file["PotentialSessions"].Single();
            Assert.Equal("Dev1", (string)session["ResourceName"]);
            Assert.Equal("NI-DMM", (string)session["DriverName"]);
            Assert.Equal("False", (string)session["IsCustomPanel"]);
            // The channels come from the session's Sources, resource name plus "/0".
            Assert.Equal(new[] { "Dev1/0" }, session["SessionChannels"].Select(channel => (string)channel));
            Assert.Equal("Bench", (string)file["FileName"]);
            Assert.Equal(".instudio", (string)file["FileExtension"]);
            Assert.Equal("<task />", (string)file["File"]);
            // The application name is the one placed in the fake feature set by CreateHost.
            Assert.Equal("Studio", (string)file["VersionInformation"]["ApplicationName"]);
            Assert.Equal("1.1.0.0", (string)file["VersionInformation"]["Version"]);
        }

        [Fact]
        public void PinCentricExportWritesTheDriverConfigurationsOfTheMappedPins()
        {
            // The pin map is written to disk and loaded back, so the test runs the real loader.
            var pinMapPath = PinMapTests.WritePinMap(_directory, "Board.pinmap", PinMapTests.PinMapXml);
            using var host = CreateHost(new PinMapService(new PinMapLoader().LoadPinMap(pinMapPath)));
            // Both instruments report the same driver name, so they belong to one plug-in.
            var providers = new[]
            {
                new Provider(new Operations(new SessionInformation("SMU1", "NI-DCPower", canExport: true))),
                new Provider(new Operations(new SessionInformation("Digital1", "NI-DCPower", canExport: true))),
            };
            // The toggle has to be on before the exporter is built and run; Dispose turns it off
            // again.
            IFConvertersFeatureToggles.IsPinCentricTestStandExportEnabled = true;
            var exporter = new TestStandConfigurationFileExporter(host, new Launcher(_directory), "Bench", _directory, ".instudio", "<task />", false, null);

            var file = Export(exporter, providers);

            Assert.Equal(Path.Combine(_directory, "Bench.measconfig"), exporter.ConfigurationFileExportPath);
            Assert.Equal("{0F5FF741-996D-4375-B943-7E751C9F058C}", (string)file["PluginIdentifier"]);
            Assert.Equal("1.0.0.0", (string)file["VersionInformation"]["Version"]);
            Assert.Equal("<task />", (string)file["File"]);
            // The configurations of both instruments of the one plug-in are merged into one entry.
            var driverConfiguration = file["DriverConfigurations"].Single();
            Assert.Equal("NI-DCPower", (string)driverConfiguration["PluginIdentifier"]);
            // Pins come out in provider order, each as "resource/channel:pin", and only pins whose
            // channel matches a session source are kept.
            Assert.Equal(new[] { "SMU1/0:VDD", "Digital1/0:DATA" }, driverConfiguration["Configurations"].Select(pin => (string)pin));
        }

        [Fact]
        public void NestedCollectionsAreRejectedWithoutTouchingTheFile()
        {
            var path = Path.Combine(_directory, "Nested.instudioTask");
            // The existing "{}" content is what proves a rejected write leaves the file untouched.
            File.WriteAllText(path, "{}");
            // A collection placed inside another collection is the shape the writer refuses.
            var inner = new ConfigurationCollectionValue(new[] { new ConfigurationSingleValue("x") });
            var definition = new Definition(
                new ConfigurationElement("Items", new ConfigurationCollectionValue(new IConfigurationType[] { new ConfigurationSingleValue("a"), inner })));

            Assert.Throws<LogicException>(() => new ConfigurationFileJsonOperations().WriteFile(definition, path));
            // The file still holds "{}", so the rejection happens before anything is written.
            Assert.Equal("{}", File.ReadAllText(path));

            // A container in a collection is allowed.
            var container = new ConfigurationContainerValue(new IConfigurationElement[] { new ConfigurationElement("Name", new ConfigurationSingleValue("b")) });
            new ConfigurationFileJsonOperations().WriteFile(new Definition(new ConfigurationElement("Items", new ConfigurationCollectionValue(new[] { container }))), path);
            // The container's Name element is written as a property of the first array entry.
            Assert.Equal("b", (string)JObject.Parse(File.ReadAllText(path))["Items"][0]["Name"]);
        }

        private static JObject Export(TestStandConfigurationFileExporter exporter, params ITestStandIntegrationOperationsProvider[] providers)
        {
            // The exporter signals completion through finished.Set, which may arrive on another
            // thread.
            using var finished = new ManualResetEventSlim();
            // The true result only confirms that the export started; the file is read only after
            // the callback fires.
            Assert.True(exporter.ExportConfigurationFile(providers, null, finished.Set));
            // The ten-second limit makes a hung export fail the test instead of blocking it.
            Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
            return JObject.Parse(File.ReadAllText(exporter.ConfigurationFileExportPath));
        }

        // The host's part: the composition host with the framework's file writer and the application's exports.
        private static CompositionHost CreateHost(IPinMapService pinMapService)
        {
            // The catalog holds only the JSON file writer, so that is the one writer the exporter
            // can compose.
            var host = new CompositionHost(new TypeCatalog(typeof(ConfigurationFileJsonOperations)));
            // The fake feature set supplies the application name and version the exporter reads.
            host.Container.ComposeExportedValue(Fake<IApplicationFeatureSet>.Create(("ApplicationNameIdentifier", "Studio"), ("ApplicationVersion", new Version(1, 2))));
            host.Container.ComposeExportedValue(pinMapService);
            return host;
        }

        /// <summary>
        /// Reports the application as not installed but supporting integration, and throws if a
        /// launch is attempted, so any launch fails the test.
        /// </summary>
        private sealed class Launcher : ITestStandApplicationLauncher
        {
            private readonly string _directory;

            public Launcher(string directory) => _directory = directory;

            public bool IsApplicationInstalled => false;

            public bool ActiveVersionSupportsIntegration() => true;

            public string GetExportDirectoryPath() => _directory;

            public void LaunchApplication(string configurationFileName) => throw new InvalidOperationException();
        }

        /// <summary>
        /// Re-listing IPinMapService makes interface calls reach this class's FileIsValid and
        /// Connections instead of the null base's.
        /// </summary>
        private sealed class PinMapService : NullPinMapService, IPinMapService
        {
            /// <summary>
            /// The connections of the loaded pin map become the ones the pin-centric export sees.
            /// </summary>
            public PinMapService(IPinMap pinMap) => Connections = pinMap.GetPinConnections;

            bool IPinMapService.FileIsValid => true;

            public new IEnumerable<IConnection> Connections { get; }
        }

        private sealed class SessionInformation : ITestStandSessionExportInformation
        {
            public SessionInformation(string resourceName, string driverName, bool canExport)
            {
                ResourceName = resourceName;
                DriverName = driverName;
                CanExport = canExport;
            }

            public bool CanExport { get; }
            public string Description => ResourceName;
            public string ChannelString => "0";
            public string DriverName { get; }
            /// <summary>
            /// Only a session that cannot be exported carries an error message.
            /// </summary>
            public string ExportErrorMessage => CanExport ? string.Empty : "busy";
            public string Location => string.Empty;
            public string ModelName => "Model";
            public string ResourceName { get; }
            /// <summary>
            /// The single source matches ChannelString "0", and pin-centric filtering compares
            /// against these strings.
            /// </summary>
            public IEnumerable<string> Sources => new[] { ResourceName + "/0" };
            public bool IsDemoMode => false;
        }

        // The plug-in's part: its sessions, potential sessions and pin-centric driver configurations.
        private sealed class Operations : ITestStandIntegrationOperations
        {
            private readonly ITestStandSessionExportInformation[] _sessions;

            public Operations(params ITestStandSessionExportInformation[] sessions) => _sessions = sessions;

            public bool IsIntegrationSupported => true;

            public IEnumerable<ITestStandSessionExportInformation> CollectTestStandSessionExportInformation() => _sessions;

            /// <summary>
            /// Builds one instrument-panel potential session per session, with both channel lists
            /// taken from the session's Sources.
            /// </summary>
            public IEnumerable<ITestStandPotentialSession> CollectPotentialSessions(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation) =>
                sessionExportInformation.Select(session => new TestStandPotentialSession(
                    PanelType.InstrumentPanel, "DMM", 1, "1.0", string.Empty, session.ChannelString, session.Sources, session.Sources,
                    string.Empty, Array.Empty<byte>(), Enumerable.Empty<IConfigurationElement>(), session, false)).ToList();

            public IEnumerable<TestStandDriverConfiguration> CollectDriverConfigurations(TestStandPinCentricExportParameters parameters)
            {
                // Collects the sources of every session so each pin can be checked against them.
                var sources = parameters.SessionExportInformation.SelectMany(session => session.Sources).ToHashSet();
                // Formats each connection as "resource/channel:pin"; the part before ':' is then
                // looked up in the sources.
                var pins = parameters.PinMapService.Connections
                    .Select(connection => connection.Instrument.GetResourceName() + "/" + connection.Channel + ":" + connection.Pin.Name)
                    .Where(pin => sources.Contains(pin.Split(':')[0]));
                // Returns a single configuration named after the first session's driver; First
                // throws when there are no sessions.
                return new[] { new TestStandDriverConfiguration(parameters.SessionExportInformation.First().DriverName, pins.Select(pin => new ConfigurationSingleValue(pin))) };
            }

            public IReadOnlyDictionary<string, IEnumerable<string>> GetPinsToExportByChannelSource(TestStandPinCentricExportParameters parameters) =>
                new Dictionary<string, IEnumerable<string>>();

            public IEnumerable<ITestStandActiveSessionInformation> CollectActiveSessionInformation() =>
                Enumerable.Empty<ITestStandActiveSessionInformation>();
        }

        private sealed class Provider : ITestStandIntegrationOperationsProvider
        {
            public Provider(ITestStandIntegrationOperations operations) => TestStandIntegrationOperations = operations;

            public ITestStandIntegrationOperations TestStandIntegrationOperations { get; }
            public bool TestStandEditModeInProgress { get; set; }
            /// <summary>
            /// The provider serves as its own synchronization object.
            /// </summary>
            public object SynchronizationOperationsObject => this;

            /// <summary>
            /// Ignores the active sessions and returns the sessions fixed in Operations.
            /// </summary>
            public IEnumerable<ITestStandSessionExportInformation> CollectTestStandSessionExportInformation(IEnumerable<ITestStandActiveSessionInformation> activeSessionInformations) =>
                TestStandIntegrationOperations.CollectTestStandSessionExportInformation();

            public IReadOnlyCollection<IAttributeDisplayInformation> CollectAttributesForTestStandExport(IEnumerable<string> sourceNames) =>
                Array.Empty<IAttributeDisplayInformation>();
        }

        private sealed class Definition : IConfigurationFileDefinition
        {
            /// <summary>
            /// Wraps the given elements as the whole file definition.
            /// </summary>
            public Definition(params IConfigurationElement[] elements) => TestStandConfigurationElementList = elements;

            public IEnumerable<IConfigurationElement> TestStandConfigurationElementList { get; }
        }
    }
}
