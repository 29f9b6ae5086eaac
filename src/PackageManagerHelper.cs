using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;

using InstrumentFrameworkStrings = NationalInstruments.InstrumentFramework.Resources.Strings;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Helper class for launching NI Package Manager.
    /// </summary>
    public static class PackageManagerHelper
    {
        #region Constants
        private const string RegistryPath = @"Software\National Instruments\NI Package Manager\CurrentVersion";
        private const string RegistryPathKey = "Path";
        private const string RegistryExeKey = "GUIExecutableName";
        internal const string RegistryVersionKey = "Version";
        internal const string DriverRegistryPath = @"Software\National Instruments\{0}";
        private const string NiDotComDriversUrl = @"downloads.example/drivers";
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true if the driver corresponding to the given information is on the minimum version listed and exists in the registry path specified.
        /// </summary>
        /// <param name="host">The DI composition host this call is originating in.</param>
        /// <param name="minimumVersion">The driver minimum version of interest.</param>
        /// <param name="registryLocationsForVersion">The driver installation registry path information needed to query version (mandatory).</param>
        /// <returns>True if the driver was registered. </returns>
        public static bool IsMinimumDriverInstalled(ICompositionHost host,
            string minimumVersion,
            IEnumerable<string> registryLocationsForVersion)
        {
            // The registry is taken from the composition host so it can be replaced, for example
            // in tests.
            var registry = host.GetSharedExportedValue<IRegistry>();
            return IsMinimumDriverInstalledUsingRegistry(minimumVersion, registryLocationsForVersion, registry);
        }

        /// <summary>
        /// If NIPM exists and is launchable with online initial search filter matching the "searchOptions" that are typed in as 
        /// specific drivers list, launches NIPM with this initial filter set.  Return false if NIPM does not exists and cannot 
        /// be launched.
        /// </summary>
        /// <param name="searchOptions">The driver to filter when opening NIPM (optional).</param>
        /// <returns>True if NIPM was launched successfully.</returns>
        public static bool TryLaunchPackageManager(string searchOptions = null)
        {
            string path, nipmExe;
            if (TryGetPackageManagerPath(out path, out nipmExe))
            {
                // Double quotes are removed from the filter text, so it cannot break out of the
                // quoted --filter argument.
                var searchOptionsArgument = string.IsNullOrEmpty(searchOptions) ? string.Empty : $"--filter=\"{searchOptions.Replace("\"", string.Empty)}\" --initial-view=Browse";
                var psi = new System.Diagnostics.ProcessStartInfo(LongPath.Combine(path, nipmExe), searchOptionsArgument)
                { UseShellExecute = true };

                try
                {
                    // Start failures that are meant to be caught are logged and reported as false
                    // rather than thrown.
                    System.Diagnostics.Process.Start(psi);
                }
                catch (Exception ex) when (ExceptionHelper.ShouldExceptionBeCaught(ex))
                {
                    InstrumentFramework.EventTracing.InstrumentFrameworkEventSource.Log.ExceptionOccurred(
                        ex, nameof(TryLaunchPackageManager));
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        ///   Indicates if NI Package Manager is installed.
        /// </summary>
        /// <returns>true if NI Package Manager is installed, false otherwise.</returns>
        public static bool IsPackageManagerInstalled()
        {
            string pathName, exeName;
            return TryGetPackageManagerPath(out pathName, out exeName);
        }

        /// <summary>
        /// Returns the appropriate string that can be used by the consumer to customize button or link names regarding NIPM interactions.
        /// </summary>
        /// <returns>Returns either the link to NI Package Manager website or search&amp;install NIPM drivers.</returns>
        public static string GetLaunchPackageManagerString()
        {
            if (!IsPackageManagerInstalled())
            {
                return InstrumentFrameworkStrings.DownloadNiDotComDrivers;
            }

            return InstrumentFrameworkStrings.LaunchPackageManager;
        }

        /// <summary>
        /// Returns the appropriate command to invoke back in Hyperlink.
        /// </summary>
        /// <param name="host">The DI composition host instance to insure we are not disposed when we invoke this command.</param>
        /// <param name="searchString">The initial search string this command will pre-configure during NIPM launch.</param>
        /// <returns>ICommand instance.</returns>
        public static ICommand GetLaunchPackageManagerCommand(ICompositionHost host, string searchString)
        {
            // The command is disabled once the host has been disposed, or when there is no host.
            bool CanExecuteLaunchPackageManagerCommand(object o) => host != null && !host.IsDisposed;

            // The choice between the package manager and the download page is made once, when the
            // command is created, and is not checked again later.
            return IsPackageManagerInstalled() ?
                new RelayCommand(o => LaunchPackageManager(searchString), CanExecuteLaunchPackageManagerCommand) // NIPM is installed, redirect to they app.
                : new RelayCommand(o => LaunchNiDotComDrivers(), CanExecuteLaunchPackageManagerCommand); // No NIPM, redirect to the driver download page.
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Launches the package manager with specified search.  Throws a message box that NIPM could not be started if fails.
        /// </summary>
        /// <param name="searchString">The search string in NIPM.</param>
        private static void LaunchPackageManager(string searchString)
        {
            if (!TryLaunchPackageManager(searchString))
            {
                NIMessageBox.Show(InstrumentFrameworkStrings.UnableToLaunchPackageManager);
            }
        }

        /// <summary>
        /// Open the driver download page.
        /// </summary>
        private static void LaunchNiDotComDrivers()
        {
            LaunchWebBrowserHelpers.LaunchWebBrowser(NiDotComDriversUrl);
        }

        private static bool TryGetPackageManagerPath(out string path, out string exe)
        {
            path = null;
            exe = null;
            try
            {
                using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(RegistryPath))
                {
                    path = registryKey?.GetValue(RegistryPathKey) as string;
                    exe = registryKey?.GetValue(RegistryExeKey) as string;
                }
            }
            catch (Exception ex) when (ExceptionHelper.ShouldExceptionBeCaught(ex))
            {
            }

            // Both the install path and the executable name must be present.
            return path != null && exe != null;
        }

        private static bool IsMinimumDriverInstalledUsingRegistry(
            string minimumVersion,
            IEnumerable<string> registryLocations,
            IRegistry registry)
        {
            // With no locations, or none readable, the result is false. At least one location must
            // meet the minimum.
            bool found = false;  // starting with false to ensure we are checking the nulls in the test input.
            foreach (var relativeDriverRegistryLocation in registryLocations)
            {
                try
                {
                    string driverVersion;
                    if (!TryReadFromRegistries(registry, relativeDriverRegistryLocation, out driverVersion))
                    {
                        // Skipping this location due to invalid value.
                        continue;
                    }

                    // An unreadable version string throws and is caught below, so that location is
                    // skipped.
                    Version version = new Version(driverVersion);
                    // A bad minimum version throws for every location, so the result is false.
                    Version minVersion = new Version(minimumVersion);

                    // If version is less than the minimum we required we don't need to continue.
                    if (version < minVersion)
                    {
                        // A single driver below the minimum fails the whole check, even if other
                        // locations passed.
                        return false;
                    }

                    // At least one driver was found.
                    found = true;
                }
                catch (Exception ex) when (ExceptionHelper.ShouldExceptionBeCaught(ex))
                {
                    // Not a valid driver location, move to next
                }
            }

            return found;
        }

        /// <summary>
        /// Checks the registry locations for a driver version.  This check the 64bit before checking the 32bit.
        /// This may mimic the same logic NIPM uses to determine if a driver is installed.
        /// </summary>
        /// <param name="registry">The registry to read from</param>
        /// <param name="relativeDriverRegistryLocation">The registry location to query</param>
        /// <param name="value">The string value that was queried from the registry</param>
        private static bool TryReadFromRegistries(IRegistry registry, string relativeDriverRegistryLocation, out string value)
        {
            // The relative location is placed inside the base path. For example, "Foo" becomes
            // "Software\National Instruments\Foo".
            var driverRegistryLocation = string.Format(DriverRegistryPath, relativeDriverRegistryLocation);
            bool foundValue = registry.TryReadStringValue(RegistryHive.LocalMachine, RegistryView.Default,
                driverRegistryLocation, PackageManagerHelper.RegistryVersionKey, out value);
            // If the default registry view has no value, the 32-bit view is tried next.
            if (!foundValue)
            {
                // Check 32bit registry for this 64bit driver if allowed.
                foundValue = registry.TryReadStringValue(RegistryHive.LocalMachine, RegistryView.Registry32,
                    driverRegistryLocation, PackageManagerHelper.RegistryVersionKey, out value);
            }

            return foundValue;
        }
        #endregion
    }
}
