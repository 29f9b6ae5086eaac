using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SystemManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Encapsulates data and code to generate <see cref="IDriverFactory">IDriverFactory</see> specificly required by tool frameworks,
    /// and required for discovery and lifetime management of tool frameworks.
    /// </summary>
    public abstract class BaseDriverFactory : IDriverFactory
    {
        internal const string DemoModeProductIdPreference = "DemoModeProductIdentifier";

        [ImportMany]
        private IEnumerable<Lazy<IErrorInformationProvider, IErrorInformationProviderMetaData>> ErrorInformationProviders { get; set; }

        [Import]
        private IDiscoveryManager DiscoveryManager { get; set; }

        /// <summary>
        /// Initializes a new instance of BaseDriverFactory
        /// </summary>
        protected BaseDriverFactory()
        {
        }

        /// <summary>
        /// When implemented by a derived class, gets the driver utility object that will 
        /// be used to recall specialized panels.
        /// </summary>
        /// <returns>The driver utility object.</returns>
        public abstract IDriverUtility DriverUtility { get; }

        /// <summary>
        /// When implemented by a derived class, creates driver operations using 
        /// the name of the device on which to create the operations and given 
        /// a device manager that holds cross-session information.
        /// </summary>
        /// <param name="deviceManager">
        ///     Used to signal that the session requires a higher priority.
        ///     Cannot be null.
        /// </param>
        /// <param name="notificationCollection">
        ///     Used to send notifications to the user.
        ///     Cannot be null.
        /// </param>
        /// <param name="shouldCreateHigherPrioritySessions">
        ///     <c>true</c> if the driver operations created should register as a higher priority sessions.
        ///     <c>false</c> if the sessions should not be higher priority.
        /// </param>
        /// <returns>Return an instance of <see cref="IDriverOperations">IDriverOperations</see>.</returns>
        public abstract IDriverOperations CreateDriverOperations(IDeviceManager deviceManager, IInstrumentNotificationCollection notificationCollection, bool shouldCreateHigherPrioritySessions);

        /// <summary>
        /// When implemented by a derived class, creates the capabilities of the device
        /// described by the given creation information.
        /// </summary>
        /// <param name="deviceManager">The device manager for the device.</param>
        /// <param name="deviceCreationInformation">The source information for the device.</param>
        /// <returns>The device capabilities.</returns>
        protected abstract IDeviceCapabilities CreateDeviceCapabilities(IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation);

        /// <summary>
        /// When implemented by a derived class, gets the driver's hierarchical specialized panel information.
        /// </summary>
        /// <param name="deviceInformation">
        ///     The device information for the device to use for specialized panel information.
        ///     Cannot be <c>null</c>.
        /// </param>
        /// <param name="specializedModelInfo">
        ///     <c>true</c> if there is an optional hierarchical specialized panel implemented and supported
        ///     <c>false</c> otherwise.
        /// </param>
        /// <returns>
        ///     Returns <c>true</c> if there is an optional hierarchical specialized panel implemented and supported
        ///	    otherwise returns <c>false</c>.
        /// </returns>
        public virtual bool TryGetSpecializedPanelType(IDeviceInformation deviceInformation, out SpecializedModelInformation specializedModelInfo)
        {
            // The base factory offers no specialized panel, so callers must treat the out value as
            // unset when false is returned.
            specializedModelInfo = default(SpecializedModelInformation);
            return false;
        }

        /// <summary>
        /// When implemented by a derived class, creates device information 
        /// using the name of the device on which the device information exists.
        /// </summary>
        /// <param name="deviceManager">
        ///     The device manager for the device on which the device information exists.
        ///     Cannot be <c>null</c>.
        /// </param>
        /// <param name="deviceCreationInformation">
        ///     The source information for the new device.
        /// </param>
        /// <param name="deviceInformation">
        ///     When the method successfully validates the device, receives a valid instance of an object that implements
        ///     <see cref="IDeviceInformation">IDeviceInformation</see>; otherwise <c>null</c>.
        /// </param>
        /// <returns>
        ///     If the device is valid the device information is valid; otherwise <c>false</c>.
        /// </returns>
        public bool TryCreateDeviceInformation(IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation, out IDeviceInformation deviceInformation)
        {
            // Any exception while building capabilities or sources counts as an unsupported
            // device, so the method returns false instead of throwing to the caller.
            try
            {
                // A device without a name is rejected before any capabilities are built.
                if (string.IsNullOrEmpty(deviceCreationInformation.DeviceName))
                {
                    deviceInformation = null;
                    return false;
                }

                IDeviceCapabilities deviceCapabilities;
                // Accessories skip the derived factory's capabilities as well as the supported and
                // remote checks, so an accessory is accepted on a remote server even when
                // SupportsRemoteDevices is false.
                if (deviceCreationInformation.DeviceType == DeviceType.Accessory)
                {
                    deviceCapabilities = new AccessoryDeviceCapabilities(deviceCreationInformation);
                }
                else
                {
                    deviceCapabilities = CreateDeviceCapabilities(deviceManager, deviceCreationInformation);
                    // A remote device is accepted only when this factory opts in through
                    // SupportsRemoteDevices, even if the driver itself reports the device as
                    // supported.
                    if (!deviceCapabilities.IsDeviceSupported || !IsRemoteDeviceSupported(deviceCreationInformation))
                    {
                        deviceInformation = null;
                        return false;
                    }
                }

                var sources = new List<ISourceInformation>();

                // One source information entry is built for each source the capabilities report,
                // in that same order.
                foreach (var source in deviceCapabilities.Sources)
                {
                    var sourceInfo = CreateSourceInformation(source, deviceCapabilities);
                    sources.Add(sourceInfo);
                }

                deviceInformation = new DeviceInformation(
                  deviceCreationInformation.DeviceName,
                  sources,
                  deviceCapabilities,
                  deviceCreationInformation,
                  deviceCreationInformation.Server);
                return true;
            }
            catch
            {
                deviceInformation = null;
                return false;
            }
        }

        /// <summary>
        /// Creates a name validator. The default implementation returns <c>null</c>.
        /// </summary>
        /// <returns>the name validator.</returns>
        public virtual INameValidator CreateNameValidator()
        {
            return null;
        }

        /// <summary>
        /// Inspects the metadata of all available error information files and
        /// returns the appropriate exception translator.
        /// </summary>
        /// <returns>the exception translator.</returns>
        public virtual IExceptionTranslator CreateDriverExceptionTranslator()
        {
            // Providers registered for this driver's name are kept apart from global ones, which
            // are those with an empty DriverName, so the translator gets both sets.
            var matchingProvidersForDriver = ErrorInformationProviders.Where(provider => provider.Metadata.DriverName == IDriverFactoryExtensions.GetDriverName(this));
            var globalProviders = ErrorInformationProviders.Where(provider => provider.Metadata.DriverName == string.Empty);
            return new DefaultDriverExceptionTranslator(matchingProvidersForDriver, globalProviders);
        }

        /// <summary>
        /// Creates a driver attribute factory.
        /// </summary>
        /// <returns>Driver specific attribute factory. Default is generic attribute factory.</returns>
        public virtual IDriverAttributeFactory CreateDriverAttributeFactory()
        {
            return new EmptyDriverAttributeFactory();
        }

        /// <summary>
        /// Gets a valid device name and product identifier when this driver supports
        /// an optional demo mode; otherwise, returns <c>false</c>.
        /// </summary>
        /// <param name="deviceName">
        ///     When the driver supports an optional demo mode, receives a valid demo device name;
        ///     otherwise <c>null</c>.
        /// </param>
        /// <param name="productId">
        ///     When the driver supports an optional demo mode, receives a valid demo product identifier;
        ///     otherwise, behavior is undefined.
        /// </param>
        /// <returns>
        ///     True if the driver supports an optional demo mode otherwise returns false.
        /// </returns>
        public virtual bool TryGetDemoModeDeviceInformation(out string deviceName, out ulong productId)
        {
            deviceName = string.Empty;
            // The demo product identifier is only a placeholder here, because the method returns
            // false and the doc comment leaves productId undefined in that case.
            productId = 4294963202;
            return false;
        }

        /// <summary>
        /// Checks whether the driver requirements are satisfied for driverName with minimum version minimumVersion.
        /// </summary>
        /// <param name="host">The host to retrieve NI_DeviceTypes_RootPath on remote system.</param>
        /// <param name="driverName">The driver name.</param>
        /// <param name="packageName">The package name.</param>
        /// <param name="minimumVersion">The minimum supported version of the the driver.</param>
        /// <param name="registryLocationsForVersion">Additional registry locations that contain the package version.</param>
        /// <param name="server">The device server the driver is being checked against. This may be a remote server.</param>
        /// <exception cref="MinimumDriverVersionException">Thrown when driver version is not satisfied.</exception>
        public virtual void CheckDriverRequirements(ICompositionHost host, string driverName, string packageName, string minimumVersion, IEnumerable<string> registryLocationsForVersion, GrpcDeviceServerIdentifier server)
        {
            // An empty or null minimum version means there is no requirement, so no check is run
            // and nothing is thrown.
            if (string.IsNullOrEmpty(minimumVersion) ||
                AreDriverRequirementsMet(host, server, packageName, minimumVersion, registryLocationsForVersion))
            {
                return;
            }
            throw new MinimumDriverVersionException(driverName, minimumVersion, server);
        }

        /// <summary>
        /// Gets a value that indicates whether the driver supports the interactive
        /// use of remote hardware.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the interactive use of remote hardware is supported
        /// otherwise returns <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Your factory may return false to exclude remote hardware from your driver even if
        /// remote devices can be discovered. If this is false GetDriverDevices will not return
        /// hardware from remote devices for your driver.
        /// </remarks>
        public virtual bool SupportsRemoteDevices
        {
            // By default remote hardware is allowed only while the feature toggle is on, and
            // derived factories may override this.
            get { return IFConvertersFeatureToggles.IsShowUnsupportedRemoteHardwareEnabled; }
        }

        /// <summary>
        /// Creates an instance of a <see cref="ISourceInformation"/> object based on the passed in parameters.
        /// </summary>
        /// <param name="source">Represents the source.</param>
        /// <param name="deviceCapabilities">Device capabilities object describing the device and its sources.</param>
        /// <returns>The source information for the given source.</returns>
        protected ISourceInformation CreateSourceInformation(string source, IDeviceCapabilities deviceCapabilities)
        {
            return new SourceInformation
            {
                Source = source,
                SourceCapabilities = deviceCapabilities.CapabilitiesForSource(new SourceIdentificationInformation(source, deviceCapabilities.ProductIdentifier))
            };
        }

        /// <summary>
        /// Gets the stored demo mode product identifier preference for the current driver.
        /// </summary>
        /// <param name="qualifier">The type that is the qualifier for accessing preferences for the driver.</param>
        /// <param name="defaultProductId">The default product id to use if none is found in preferences.</param>
        /// <returns>Returns the stored demo mode product id from preferences.</returns>
        protected ulong GetProductIdentifierPreferenceForDemoMode(Type qualifier, ulong defaultProductId)
        {
            // Writing the value back stores the default the first time, so later reads return the
            // same product id even if the default passed in changes.
            var productIdentifier = PreferencesHelper.GetPreference<ulong>(qualifier, DemoModeProductIdPreference, defaultProductId);
            PreferencesHelper.SetPreference(qualifier, DemoModeProductIdPreference, productIdentifier);
            return productIdentifier;
        }

        /// <summary>
        /// Determines whether the driver requirements are met for the given driver name with given
        /// driver version.
        /// </summary>
        /// <param name="host">The host to retrieve NI_DeviceTypes_RootPath on remote system.</param>
        /// <param name="server">The device server the driver is being validated against. This may be a remote server.</param>
        /// <param name="packageName">The package name.</param>
        /// <param name="minimumVersion">The minimum supported version of the the driver.</param>
        /// <param name="registryLocations">Additional registry locations that contain the package version.</param>
        /// <returns>
        /// true if driver requirements are met for the given driver name with given driver version.
        /// </returns>
        protected virtual bool AreDriverRequirementsMet(ICompositionHost host, GrpcDeviceServerIdentifier server, string packageName, string minimumVersion, IEnumerable<string> registryLocations)
        {
            // A connected remote server that has the package is enough. Otherwise the
            // installed-package check through the registry locations decides.
            return AreDriverRequirementsMetOnRemoteServer(host, server, packageName,  minimumVersion) ||
              PackageManagerHelper.IsMinimumDriverInstalled(host, minimumVersion, registryLocations);
        }

        private bool AreDriverRequirementsMetOnRemoteServer(ICompositionHost host, GrpcDeviceServerIdentifier server, string packageName, string minimumVersion)
        {
            // Local servers are never checked here and fall through to the installed-package
            // check.
            if (!server.IsRemote)
            {
                return false;
            }
            // This blocks the caller until the background activity finishes, because
            // CheckDriverRequirements is synchronous and throws on failure.
            return AsyncHelpers.SynchronouslyWait(
                host.GetSharedExportedValue<IScheduledActivityManager>()
                    .RunBackgroundActivityAsync(
                        "Check server for package",
                        async () =>
                        {
                            IGrpcDeviceServerManager serverManager = host.GetSharedExportedValue<IGrpcDeviceServerManager>();
                            if (!serverManager.IsServerConnected(server))
                            {
                                // Server support will be checked again when the server is connected
                                return true;
                            }
                            return await RemoteSoftwareUtilities.AreDriverRequirementsMetOnRemoteServerAsync(serverManager, server, packageName, minimumVersion);
                        }
                    )
            );
        }

        private bool IsRemoteDeviceSupported(IDeviceCreationInformation deviceCreationInformation)
        {
            // Local devices always pass. Remote devices pass only when SupportsRemoteDevices is
            // true.
            return !deviceCreationInformation.Server.IsRemote || SupportsRemoteDevices;
        }
    }

    /// <summary>
    /// A base implementation for drivers to inherit from to create driver operations
    /// that need to perform operations not provided through VISA. This 
    /// class provides default implementations for all operations.
    /// </summary>
    public abstract class BaseDriverOperations : IDriverOperations
    {
        /// <summary>
        /// This limit applies to the file name plus its extension and is checked again for every
        /// unique-name candidate below.
        /// </summary>
        private const int MaxExportFileNameLength = 248;

        /// <summary>
        /// When implemented by a derived class, gets the device manager for 
        /// a set of driver operations shared session.
        /// </summary>
        public abstract IDeviceManager DeviceManager { get; }

        /// <summary>
        /// When implemented by a derived class, gets the session 
        /// parameters for a session.
        /// </summary>
        public abstract ISessionParameters SessionParameters { get; }

        /// <summary>
        /// When implemented by a derived class, initializes a session to 
        /// communicate with the device.
        /// </summary>
        /// <param name="taskName">
        ///     The task name equals the initial user selection from the chassis browsing control.
        ///     The driver optionally uses this to store a task within the session.
        ///     The driver also requires this to save, clone, import, or export configurations.
        /// </param>
        /// <param name="reset">
        ///     <c>true</c> if the device needs to be reset.
        ///     <c>false</c> otherwise.
        /// </param>
        public abstract void Initialize(string taskName, bool reset);

        /// <summary>
        /// When implemented by a derived class, starts an session.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// When implemented by a derived class, stops an session.
        /// </summary>
        public abstract void Stop();

        /// <summary>
        /// When implemented by a derived class, clears a configuration of an existing task.
        /// </summary>
        /// <param name="taskName">
        ///     The task name equals the initial user selection from the chassis browsing control.
        ///     The driver optionally uses this to store a task within the session.
        ///     The driver also requires this to save, clone, import, or export configurations.
        /// </param>
        public abstract void ClearConfiguration(string taskName);

        /// <summary>
        /// When implemented by a derived class, validates the current hardware configuration of the driver against
        /// the current configuration.
        /// </summary>
        public abstract void ValidateConfiguration();

        /// <summary>
        /// When implemented by a derived class, closes an session and 
        /// releases any relevant resources.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// When implemented by a derived class, aborts an existing session.
        /// </summary>
        public abstract void Abort();

        /// <summary>
        /// When implemented by a derived class, imports a configuration to an existing task in a session.
        /// </summary>
        /// <param name="configuration">The configuration to import.</param>
        public abstract void ImportConfiguration(string configuration);

        /// <summary>
        /// When implemented by a derived class, exports a configuration from an existing session.
        /// </summary>
        /// <param name="name">The name of the configuration to export.</param>
        /// <param name="configuration">The exported configuration.</param>
        /// <param name="configurationFormat">The configuration format.</param>
        public abstract void ExportConfiguration(string name, out string configuration, out string configurationFormat);

        /// <summary>
        /// When implemented by a derived class, exports a configuration to an ixml file.
        /// </summary>
        /// <param name="directoryName">The ixml file directory name.</param>
        /// <param name="filePrefix">The ixml file prefix.</param>
        public abstract void ExportConfigurationFile(string directoryName, string filePrefix);

        /// <summary>
        /// Gets the file path to be used when saving the current configuration to an ixml configuration file.
        /// Ensures that the file name is not too long and makes the path long path compatible for use with
        /// the Windows file operations API.
        /// </summary>
        /// <param name="path">The path to the file including the directory name.</param>
        /// <param name="fileName">The base name of the file.</param>
        /// <param name="extension">The file extension to use.</param>
        /// <returns>The long path compatible and appropriate file name sized full path to the new ixml file.</returns>
        protected static string GetExportConfigurationFilePath(string path, string fileName, string extension)
        {
            // Only the file name is limited, not the directory. With 248 as the limit and a
            // 5-character extension ".ixml", a 250-character name is cut to 243 characters.
            if (fileName.Length + extension.Length > MaxExportFileNameLength)
            {
                fileName = Truncate(fileName, MaxExportFileNameLength - extension.Length);
            }
            string exportFilePath = LongPath.Combine(path, fileName + extension);
            string uniqueFilePath = exportFilePath.GetUniqueFilePath();
            // Keep looping until GetUniqueFilePath proposes a path equal to the current one, so
            // the result is a path that is free on disk and within the length limit.
            while (exportFilePath != uniqueFilePath)
            {
                // A proposal that differs only in a way PathNameEquals treats as the same path is
                // accepted, and the loop ends on the next pass when both strings match.
                if (LongPath.PathNameEquals(uniqueFilePath, exportFilePath))
                {
                    exportFilePath = uniqueFilePath;
                }
                else if (LongPath.GetFileName(uniqueFilePath).Length <= MaxExportFileNameLength)
                {
                    exportFilePath = uniqueFilePath;
                }
                else
                {
                    // Otherwise one character is dropped from the base name and uniqueness is
                    // checked again, so the loop keeps shrinking until the suffixed name fits.
                    fileName = Truncate(fileName, fileName.Length - 1);
                    // fileName is too long but is now shorter so recalculate exportFilePath and uniqueFilePath
                    exportFilePath = LongPath.Combine(path, fileName + extension);
                    uniqueFilePath = exportFilePath.GetUniqueFilePath();
                }
            }
            // The long-path form is added only after the name is fixed, so the length checks above
            // measure the plain file name.
            return exportFilePath.EnsureLongPathCompatible();
        }

        private static string Truncate(string str, int truncationIndex)
        {
            // If the cut would fall on the low half of a surrogate pair, it moves back one place
            // so no lone high surrogate is left at the end of the name.
            if (char.IsLowSurrogate(str, truncationIndex))
            {
                truncationIndex--;
            }
            // Remove keeps the characters before truncationIndex, for example Truncate("abcdef",
            // 4) returns "abcd".
            return str.Remove(truncationIndex);
        }

        /// <summary>
        /// Gets an instance of the driver TestStand driver operations API object.
        /// </summary>
        public virtual TestStandIntegration.ITestStandDriverOperations TestStandDriverOperations { get; } = new TestStandIntegration.Internal.NullTestStandDriverOperations();
    }
}
