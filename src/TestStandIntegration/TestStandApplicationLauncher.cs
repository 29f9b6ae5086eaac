using Microsoft.Win32;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Provides a TestStand-specific implementation for <see cref="ITestStandApplicationLauncher"/>.
    /// </summary>
    [Export(typeof(ITestStandApplicationLauncher))]
    public sealed class TestStandApplicationLauncher : ITestStandApplicationLauncher
    {
        #region Fields
        /// <summary>
        /// This is the directory path where a <see cref="TestStandConfigurationFileWriter"/> will export the Configuration File to be imported by TestStand Configuration Application.
        /// </summary>
        private const string ExportDirectoryPath = @"National Instruments\TestStand\Shared\IO Configurations";

        private const string TestStandApplicationName = "seqedit.exe";
        private const string TestStandEnvironmentVariable = "TestStandBin64";
        private const string TestStandUseExistingArgument = "/useExisting";
        private const string TestStandActivateConfigurationArgument = "/goto IOConfigurationName:";
        private const string TestStandRegistryPath = @"Software\National Instruments\TestStand";
        private const string TestStandActiveVersionPathRegistryPath = @"SOFTWARE\Classes\CLSID\{B2794EF6-C0B6-11D0-939C-0020AF68E893}\InprocServer32";
        private const string RegistryVersionKey = "Version";
        private const string PathKey = "Path";

        /// <summary>
        /// This is the minimum version of TestStand to support the instrument configuration framework plugin.
        /// Note - exporting may still be possible on versions of TestStand prior to 20.0.
        /// Any time this value is changed to increase the minimum version, the code must be examined for new TestStand APIs to determine if additional issues will arise and if callers supporting TestStand versions earlier than 20.0 need to be updated.
        /// Not every TestStand API call will be checked, but pay special attention to APIs like TestStand.Sequence.SwitchInstruments which first appeared in TestStand 20.0.
        /// </summary>
        private static readonly Version _testStandIntegrationMinimumVersion = new Version(20, 0);
        /// <summary>
        /// An empty version (0.0) means the version is unknown. It is never accepted as a supported
        /// version.
        /// </summary>
        private static readonly Version _nullVersion = new Version();
        #endregion

        public TestStandApplicationLauncher()
        {
            IsApplicationInstalled = IsTestStandInstalled();
        }

        public bool IsApplicationInstalled { get; }

        /// <summary>
        /// TestStand counts as installed only when its registry key exists and has at least one
        /// subkey. Registry access errors the helper allows to be caught report not installed.
        /// </summary>
        public static bool IsTestStandInstalled()
        {
            try
            {
                using (var testStandRegistryKey = Registry.LocalMachine.OpenSubKey(TestStandRegistryPath))
                {
                    return testStandRegistryKey?.NIGetSubKeyNames().Any() ?? false;
                }
            }
            catch (Exception e) when (ExceptionHelper.ShouldExceptionBeCaught(e))
            {
                return false;
            }
        }

        public static bool IsTestStandVersionSupported(Version version)
        {
            return version != null && version != _nullVersion && version >= _testStandIntegrationMinimumVersion;
        }

        /// <summary>
        /// The active install is the one whose registered Path is a prefix of the COM server path,
        /// compared without regard to case. Any failure or missing match gives 0.0.
        /// </summary>
        public static Version GetTestStandActiveVersion()
        {
            try
            {
                string activeTestStandPath;
                using (var registryKey = Registry.LocalMachine.OpenSubKey(TestStandActiveVersionPathRegistryPath))
                {
                    // A key with no default value makes this throw; the catch below then returns
                    // the unknown version.
                    activeTestStandPath = registryKey?.GetValue(null).ToString();
                }
                if (activeTestStandPath == null)
                {
                    return _nullVersion;
                }
                using (var testStandRegistryKey = Registry.LocalMachine.OpenSubKey(TestStandRegistryPath))
                {
                    var installedVersions = testStandRegistryKey?.NIGetSubKeyNames() ?? Enumerable.Empty<string>();
                    foreach (var version in installedVersions)
                    {
                        var versionFullPath = LongPath.Combine(TestStandRegistryPath, version);
                        using (var key = Registry.LocalMachine.OpenSubKey(versionFullPath))
                        {
                            var installedPath = key?.GetValue(PathKey)?.ToString() ?? string.Empty;
                            if (!string.IsNullOrEmpty(installedPath) &&
                                activeTestStandPath.StartsWith(installedPath, true, CultureInfo.InvariantCulture))
                            {
                                // A missing or malformed Version value throws here and also ends
                                // up as the unknown version.
                                return new Version(key?.GetValue(RegistryVersionKey) as string);
                            }
                        }
                    }
                }
            }
            catch (Exception e) when (ExceptionHelper.ShouldExceptionBeCaught(e))
            {
            }

            return _nullVersion;
        }

        /// <summary>
        /// The directory is created when missing, so callers can write to the returned path at
        /// once.
        /// </summary>
        public string GetExportDirectoryPath()
        {
            var appDataPath = LongPath.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), ExportDirectoryPath);
            if (!LongPathDirectory.Exists(appDataPath))
            {
                LongPathDirectory.CreateDirectory(appDataPath);
            }

            return appDataPath;
        }

        public bool ActiveVersionSupportsIntegration()
        {
            return IsTestStandVersionSupported(GetTestStandActiveVersion());
        }

        /// <summary>
        /// The executable is found through an environment variable, not the registry. If that
        /// variable is unset, only the file name is left and the start depends on the search path.
        /// </summary>
        public void LaunchApplication(string configurationFileName)
        {
            var tsPath = Environment.GetEnvironmentVariable(TestStandEnvironmentVariable);
            var process = new Process { StartInfo = { FileName = LongPath.Combine(tsPath, TestStandApplicationName), Arguments = CreateCommandLineArguments(configurationFileName) } };
            process.Start();
        }

        private static string CreateCommandLineArguments(string configurationFileName)
        {
            // The file name is quoted so names with spaces stay one argument, e.g. /useExisting
            // /goto IOConfigurationName:"My Config.json".
            return $"{TestStandUseExistingArgument} {TestStandActivateConfigurationArgument}\"{configurationFileName}\"";
        }
    }
}
