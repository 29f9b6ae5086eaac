/*
 * Checks helpers that a driver plug-in uses before it runs: comparing a required driver version
 * with what a remote server or the local registry reports, throwing when the local driver is too
 * old, and building a file path for exported configuration. TestServerManager answers connections
 * with a fixed software list and status. TestRegistry serves version strings keyed by registry
 * view and key path. TestDriverOperations exposes the protected GetExportConfigurationFilePath.
 * The registry reaches PackageManagerHelper and CheckDriverRequirements only through a
 * CompositionHost whose container exports it as IRegistry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Microsoft.Win32;
using NationalInstruments.Composition;
using NationalInstruments.Grpc.Device;
using NationalInstruments.InstrumentFramework.Internal;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// The driver plug-in base: the minimum driver version checks and the export-file path.
    /// </summary>
    public class DriverPluginBaseTests
    {
        private const string PackageName = "TestDriverPackage";

        /// <summary>
        /// The remote server passed to the version check; GetAllServers returns it as well.
        /// </summary>
        private static readonly GrpcDeviceServerIdentifier RemoteServer = new GrpcDeviceServerIdentifier("server-a", GrpcDeviceServerIdentifier.DefaultPort);

        [Fact]
        public async Task VersionsWithoutABuildPartRankLowerAndUnreadableVersionsFail()
        {
            // Installed 20.5 against required 20.5.0: the version without a build part is expected
            // to rank lower, so the requirement is not met.
            Assert.False(await RemoteSoftwareUtilities.AreDriverRequirementsMetOnRemoteServerAsync(new TestServerManager(StatusCode.OK, (PackageName, "20.5")), RemoteServer, PackageName, "20.5.0"));
            // An installed version that does not parse as a version, here release, gives false
            // rather than an exception.
            Assert.False(await RemoteSoftwareUtilities.AreDriverRequirementsMetOnRemoteServerAsync(new TestServerManager(StatusCode.OK, (PackageName, "release")), RemoteServer, PackageName, "20.5"));
        }

        [Fact]
        public void TheLocalDriverVersionIsReadFromTheRegistryOfTheHost()
        {
            var registry = new TestRegistry();
            // Driver A is stored only in the default view and Driver B only in the 32-bit view, so
            // a true result for Driver B shows that the 32-bit view is read too.
            registry.Values[(RegistryView.Default, @"Software\National Instruments\Driver A")] = "21.0";
            registry.Values[(RegistryView.Registry32, @"Software\National Instruments\Driver B")] = "20.1";
            var host = new CompositionHost(new TypeCatalog());
            host.Container.ComposeExportedValue<IRegistry>(registry);

            Assert.True(PackageManagerHelper.IsMinimumDriverInstalled(host, "20.0", new[] { "Driver A" }));
            // Unknown has no entry and is passed over, and Driver B at 20.1 meets 20.0.
            Assert.True(PackageManagerHelper.IsMinimumDriverInstalled(host, "20.0", new[] { "Unknown", "Driver B" }));
            // Driver B at 20.1 is below 21.0, and the call returns false even though Driver A at
            // 21.0 is listed too.
            Assert.False(PackageManagerHelper.IsMinimumDriverInstalled(host, "21.0", new[] { "Driver A", "Driver B" }));
            // No readable entry, or an empty list of names, gives false.
            Assert.False(PackageManagerHelper.IsMinimumDriverInstalled(host, "20.0", new[] { "Unknown" }));
            Assert.False(PackageManagerHelper.IsMinimumDriverInstalled(host, "20.0", Array.Empty<string>()));
        }

        [Fact]
        public void CheckDriverRequirementsThrowsWhenTheDriverIsTooOld()
        {
            var registry = new TestRegistry();
            registry.Values[(RegistryView.Default, @"Software\National Instruments\Driver A")] = "21.0";
            var host = new CompositionHost(new TypeCatalog());
            host.Container.ComposeExportedValue<IRegistry>(registry);
            var factory = new TestDriverFactory();

            // A null minimum raises nothing, and 21.0 against an installed 21.0 also passes, so an
            // equal version is enough.
            factory.CheckDriverRequirements(host, "Driver A", PackageName, null, new[] { "Driver A" }, GrpcDeviceServerIdentifier.Default);
            factory.CheckDriverRequirements(host, "Driver A", PackageName, "21.0", new[] { "Driver A" }, GrpcDeviceServerIdentifier.Default);
            var exception = Assert.Throws<MinimumDriverVersionException>(() =>
                factory.CheckDriverRequirements(host, "Driver A", PackageName, "22.0", new[] { "Driver A" }, GrpcDeviceServerIdentifier.Default));
            // The exception names the driver passed as the second argument.
            Assert.Equal("Driver A", exception.DriverName);
        }

        [Fact]
        public void TheExportFilePathIsShortenedAndMadeUnique()
        {
            // A new random directory for each run keeps files from other runs out of the
            // uniqueness checks; the finally block deletes it.
            string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                // When no file is in the way, the path is just the directory, the name and the
                // extension.
                Assert.Equal(Path.Combine(directory, "config.ixml"), TestDriverOperations.ExportFilePath(directory, "config", ".ixml"));

                File.WriteAllText(Path.Combine(directory, "config.ixml"), string.Empty);
                // Once config.ixml exists, a different path comes back, still in the same
                // directory and with the same extension.
                string unique = TestDriverOperations.ExportFilePath(directory, "config", ".ixml");
                Assert.Equal(directory, Path.GetDirectoryName(unique));
                Assert.EndsWith(".ixml", unique);
                Assert.False(File.Exists(unique));

                string longName = new string('a', 250);
                string shortened = TestDriverOperations.ExportFilePath(directory, longName, ".ixml");
                // A 250-character name plus the 5-character extension would make 255 characters;
                // the test expects the file name cut to 248 characters, extension included.
                Assert.Equal(248, Path.GetFileName(shortened).Length);

                File.WriteAllText(shortened, string.Empty);
                // Uniqueness must also hold at the length cap: the new name differs from the first
                // but stays within 248 characters.
                string shortenedUnique = TestDriverOperations.ExportFilePath(directory, longName, ".ixml");
                Assert.NotEqual(shortened, shortenedUnique);
                Assert.True(Path.GetFileName(shortenedUnique).Length <= 248);
                Assert.False(File.Exists(shortenedUnique));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void ShorteningNeverSplitsASurrogatePair()
        {
            string directory = Path.GetTempPath();
            // Each emoji is a surrogate pair, so 130 of them take 260 UTF-16 chars, and the
            // shortened name must be cut between pairs.
            string name = string.Concat(Enumerable.Repeat("\U0001F600", 130));

            string fileName = Path.GetFileName(TestDriverOperations.ExportFilePath(directory, name, ".ixml"));

            string baseName = fileName.Substring(0, fileName.Length - ".ixml".Length);
            // A high surrogate as the last char would mean a pair was split.
            Assert.False(char.IsHighSurrogate(baseName[baseName.Length - 1]));
            Assert.True(fileName.Length <= 248);
        }

        private sealed class TestServerManager : IGrpcDeviceServerManager
        {
            private readonly StatusCode _status;
            /// <summary>
            /// Package and version pairs that the server reports as installed software.
            /// </summary>
            private readonly (string Package, string Version)[] _software;

            public TestServerManager(StatusCode status, params (string Package, string Version)[] software)
            {
                _status = status;
                _software = software;
            }

            public GrpcDeviceServerIdentifier DefaultServer { get; set; } = GrpcDeviceServerIdentifier.Default;

            public Task<string> ResolveHostnameAsync(string hostname) => Task.FromResult(hostname);

            /// <summary>
            /// Returns the same information as GetAlreadyConnectedServerInfo, already completed.
            /// </summary>
            public Task<GrpcDeviceServerInfo> ConnectAsync(GrpcDeviceServerIdentifier server)
            {
                return Task.FromResult(GetAlreadyConnectedServerInfo(server));
            }

            /// <summary>
            /// No device properties or descriptors, the configured software list, and a status with
            /// the configured code and an empty message.
            /// </summary>
            public GrpcDeviceServerInfo GetAlreadyConnectedServerInfo(GrpcDeviceServerIdentifier server) =>
                new GrpcDeviceServerInfo(server, null, null, Enumerable.Empty<DeviceProperties>(), Enumerable.Empty<IDeviceDescriptor>(),
                    _software.Select(s => new SoftwareProperties { PackageId = s.Package, PackageVersion = s.Version }).ToList(),
                    new Status(_status, string.Empty));

            public bool IsServerConnected(GrpcDeviceServerIdentifier server) => true;

            public IEnumerable<GrpcDeviceServerIdentifier> GetAllServers() => new[] { RemoteServer };

            public Task RemoveServerAsync(GrpcDeviceServerIdentifier server) => Task.CompletedTask;
        }

        private sealed class TestRegistry : IRegistry
        {
            public Dictionary<(RegistryView, string), string> Values { get; } = new Dictionary<(RegistryView, string), string>();

            public bool TryReadStringValue(RegistryHive hive, RegistryView view, string keyPath, string valueName, out string result)
            {
                result = null;
                // Answers only for the LocalMachine hive and a value named Version; anything else
                // reports not found with a null result.
                return hive == RegistryHive.LocalMachine && valueName == "Version" && Values.TryGetValue((view, keyPath), out result);
            }
        }

        /// <summary>
        /// Exists only to reach the protected static GetExportConfigurationFilePath; every instance
        /// member throws NotSupportedException.
        /// </summary>
        private sealed class TestDriverOperations : BaseDriverOperations
        {
            public static string ExportFilePath(string path, string fileName, string extension) => GetExportConfigurationFilePath(path, fileName, extension);

            public override IDeviceManager DeviceManager => throw new NotSupportedException();
            public override ISessionParameters SessionParameters => throw new NotSupportedException();
            public override void Initialize(string taskName, bool reset) => throw new NotSupportedException();
            public override void Start() => throw new NotSupportedException();
            public override void Stop() => throw new NotSupportedException();
            public override void ClearConfiguration(string taskName) => throw new NotSupportedException();
            public override void ValidateConfiguration() => throw new NotSupportedException();
            public override void Close() => throw new NotSupportedException();
            public override void Abort() => throw new NotSupportedException();
            public override void ImportConfiguration(string configuration) => throw new NotSupportedException();
            public override void ExportConfiguration(string name, out string configuration, out string configurationFormat) => throw new NotSupportedException();
            public override void ExportConfigurationFile(string directoryName, string filePrefix) => throw new NotSupportedException();
        }
    }
}
