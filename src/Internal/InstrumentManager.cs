/*
 * Builds an instrument from composed instrument and driver factories. CreateInstrument picks the
 * instrument factory by name and the driver factory that matches both the instrument and driver
 * names. It then fills a DeviceManager, chooses a gRPC device server and checks the driver
 * version, and adds Missing devices for listed ones that cannot be used live. It also removes
 * experimental devices, adds a demo-mode device when needed, and hands it all to the instrument
 * factory. The steps run in a fixed order because each later step reads the devices the earlier
 * ones left in the manager. The failure exits after the driver lookup shut down the caller's work
 * sequencer before throwing or reporting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.FeatureToggles;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// The instrument manager. Attempts to create an instrument on the current thread
    /// given an instrument creation token and a driver factory.
    /// </summary>
    [Export(typeof(IInstrumentManager)), PartCreationPolicy(CreationPolicy.NonShared)]
    internal sealed class InstrumentManager : IInstrumentManager
    {
        /// <summary>
        /// Gets or sets the instrument factories to search for a creation token.
        /// </summary>
        [ImportMany]
        public IEnumerable<Lazy<IInstrumentFactory, IInstrumentFactoryInformation>> InstrumentFactories { get; set; }

        /// <summary>
        /// Gets or sets the driver factories to use.
        /// </summary>
        [ImportMany]
        public IEnumerable<Lazy<IDriverFactory, IDriverFactoryInformation>> DriverFactories { get; set; }

        /// <summary>
        /// Gets or sets the CompositionHost to use when creating the instrument.
        /// The instrument and driver factories may use this.
        /// </summary>
        [Import]
        public ICompositionHost Host { get; set; }

        /// <summary>
        /// Gets the instrument factory for the named instrument.
        /// </summary>
        public IInstrumentFactory FactoryForInstrument(string instrumentName) =>
            InstrumentFactories
                .Single(factory => factory.Metadata.InstrumentName.Equals(instrumentName))
                .Value;

        /// <summary>
        /// Creates an instrument.
        /// </summary>
        public void CreateInstrument(InstrumentManagerCreateParameters parameters)
        {
            // First throws InvalidOperationException when no factory has this name, and returns
            // the earliest match when several do; FactoryForInstrument uses Single instead and
            // also throws on duplicates.
            var instrumentFactory = InstrumentFactories.First(factory => factory.Metadata.InstrumentName.Equals(parameters.InstrumentName));
            // Both names must match with case-sensitive string equality; a null result means no
            // driver factory was exported for this instrument and driver pair.
            var driverCreationToken = DriverFactories.FirstOrDefault(factory =>
                factory.Metadata.InstrumentName.Equals(parameters.InstrumentName) && factory.Metadata.DriverName.Equals(parameters.DriverName));

            if (driverCreationToken is null)
            {
                // Shuts the sequencer down before throwing, as the later failure exits also do, so
                // no instrument work keeps running for a creation that failed.
                parameters.WorkSequencer.Shutdown();
                throw new MissingDriverFactoryException();
            }

            // Make a device manager with any devices in the list that are associated with this driver factory present in host, or demo mode
            var deviceManager = CreateDeviceManagerWithDevices(parameters.DeviceCreationInformations, parameters.PreferredDevices, driverCreationToken, DriverFactories);

            // Pairs the requested device list with the manager and with the driver's offline
            // support, so that later steps can read product identifiers and presence for each
            // listed device.
            var deviceListInformation = new DeviceListInformation(
                deviceManager,
                parameters.DeviceList,
                driverCreationToken.Metadata.SupportsOfflineDevices);

            // Throws, after shutting the sequencer down, when the version check fails and checks
            // are not disabled by the feature toggle. Otherwise any failure comes back as
            // minimumDriverVersionError and is dealt with after construction.
            var (grpcDeviceServerIdentifier, minimumDriverVersionError) = GetServerAndCheckDriverRequirements(parameters.PreferredDevices, deviceListInformation, deviceManager, Host, driverCreationToken, parameters.WorkSequencer);

            // Add missing devices
            var missingDevices = GetOfflineDevicesIfRequired(deviceManager, deviceListInformation);

            // Runs after the Missing list is computed but before it is added. That list was built
            // from DeviceListInformation, not from DeviceCreationInformations, so its entries are
            // never removed here. An experimental live device is therefore dropped here and comes
            // back through missingDevices as a Missing entry.
            ApplyDeviceToggles(deviceManager, parameters.DeviceCreationInformations);

            if (missingDevices.Any())
            {
                deviceManager.AddDevices(missingDevices);
            }

            // Runs last among the device steps because ShouldCreateDemoDevice inspects the final
            // device set, including the Missing entries just added.
            CreateDemoModeDeviceIfSupported(deviceManager, driverCreationToken.Value, deviceListInformation, grpcDeviceServerIdentifier);

            var instrumentConstructionParameters = new InstrumentConstructorParameters(
                driverCreationToken.Value,
                deviceManager,
                parameters.WorkSequencer,
                parameters.PollTimer,
                parameters.Configuration,
                deviceListInformation,
                parameters.IsStopped,
                parameters.InstrumentServices,
                IFConvertersFeatureToggles.IsOpenHighPrioritySessionsEnabled,
                Host,
                parameters.Definition,
                grpcDeviceServerIdentifier);

            // The factory may return null, which is handled as a creation error below.
            var instrument = instrumentFactory.Value.CreateInstrument(instrumentConstructionParameters);

            if (instrument != null)
            {
                // The device manager is initialized with the instrument before the notification is
                // recorded or the observer is told of success.
                deviceManager.Initialize(instrument);
                if (minimumDriverVersionError != null)
                {
                    // A version error can only reach this point when driver version checks are
                    // disabled, so it is shown as a warning instead of stopping creation.
                    RecordExceptionAsNotification(minimumDriverVersionError, instrument);
                }

                parameters.Observer?.OnCreateInstrumentSuccess(
                    this,
                    instrument,
                    parameters.InstrumentName,
                    parameters.DriverName,
                    parameters.Configuration,
                    parameters.DeviceList,
                    parameters.IsStopped);
            }
            else
            {
                parameters.WorkSequencer.Shutdown();
                if (minimumDriverVersionError != null)
                {
                    // The version error is rethrown as the more specific cause, so
                    // OnCreateInstrumentError is not called in this case.
                    throw minimumDriverVersionError;
                }

                parameters.Observer?.OnCreateInstrumentError(this);
            }
        }

        /// <summary>
        /// Gets the server to use and checks driver version requirements.
        /// </summary>
        private static (GrpcDeviceServerIdentifier serverIdentifier, MinimumDriverVersionException versionException) GetServerAndCheckDriverRequirements(
            IEnumerable<DeviceIdentifier> preferredDevices,
            DeviceListInformation deviceListInformation,
            DeviceManager deviceManger,
            ICompositionHost host,
            Lazy<IDriverFactory, IDriverFactoryInformation> driverFactory,
            IWorkSequencer workSequencer)
        {
            // Picks the server by precedence: the first preferred device's server, then the one
            // server shared by the listed devices, then the first device in the manager.
            // SingleOrDefault throws InvalidOperationException when the list spans more than one
            // server, so a list on servers S1 and S2 with no preferred device fails here.
            GrpcDeviceServerIdentifier grpcDeviceServerIdentifier = preferredDevices.FirstOrDefault()?.Server ?? deviceListInformation.GetServersForDevices().SingleOrDefault() ?? deviceManger.Devices.FirstOrDefault()?.Server;

            MinimumDriverVersionException minimumDriverVersionError;
            if (grpcDeviceServerIdentifier == null)
            {
                // With no server known from the devices, the check runs against the default
                // identifier first.
                grpcDeviceServerIdentifier = GrpcDeviceServerIdentifier.Default;
                minimumDriverVersionError =
                    CheckDriverRequirements(host, driverFactory, grpcDeviceServerIdentifier);

                if (minimumDriverVersionError != null)
                {
                    // Falls back to the manager's DefaultServer, but only when it is remote, the
                    // driver supports remote devices, the server is connected, and the driver
                    // passes the check there. Any failing condition keeps Default and its error.
                    var grpcDeviceServerManager = host.GetSharedExportedValue<IGrpcDeviceServerManager>();
                    var localDeviceServerIdentifier = grpcDeviceServerManager.DefaultServer;
                    if (localDeviceServerIdentifier.IsRemote && driverFactory.Value.SupportsRemoteDevices && grpcDeviceServerManager.IsServerConnected(localDeviceServerIdentifier)
                        &&  CheckDriverRequirements(host, driverFactory, localDeviceServerIdentifier) == null)
                    {
                        grpcDeviceServerIdentifier = localDeviceServerIdentifier;
                        minimumDriverVersionError = null;
                    }
                }
            }
            else
            {
                // A server chosen from the devices is checked as is, with no fallback.
                minimumDriverVersionError = CheckDriverRequirements(host, driverFactory, grpcDeviceServerIdentifier);
            }

            // When the disable toggle is on, the error is returned to the caller instead of
            // thrown.
            if (minimumDriverVersionError != null && !IFConvertersFeatureToggles.IsDisableDriverVersionChecksEnabled)
            {
                workSequencer.Shutdown();
                throw minimumDriverVersionError;
            }

            return (grpcDeviceServerIdentifier, minimumDriverVersionError);
        }

        /// <summary>
        /// Turns a MinimumDriverVersionException into a return value, so a failure on one server
        /// can be compared with another without unwinding. Other exceptions propagate to the
        /// caller. Null means the requirements were met.
        /// </summary>
        private static MinimumDriverVersionException CheckDriverRequirements(ICompositionHost host, Lazy<IDriverFactory, IDriverFactoryInformation> driverFactory, GrpcDeviceServerIdentifier server)
        {
            try
            {
                driverFactory.Value.CheckDriverRequirements(
                    host,
                    driverFactory.Metadata.DriverName,
                    driverFactory.Metadata.PackageName,
                    driverFactory.Metadata.MinimumVersion,
                    driverFactory.Metadata.RegistryLocationsForVersion,
                    server);
            }
            catch (MinimumDriverVersionException ex)
            {
                return ex;
            }
           
            return null;
        }

        private static DeviceManager CreateDeviceManagerWithDevices(
            IEnumerable<IDeviceCreationInformation> deviceCreationList,
            IEnumerable<DeviceIdentifier> preferredDevices,
            Lazy<IDriverFactory, IDriverFactoryInformation> driverFactory,
            IEnumerable<Lazy<IDriverFactory, IDriverFactoryInformation>> driverFactories)
        {
            // Grab the preferred devices first so we use the device information associated with the instrument's device ordering
            var orderedDeviceCreationList = new List<IDeviceCreationInformation>();
            // Matches each preferred device by both name and server, so the ordering follows the
            // preferred list. For example, preferred [B, A] with creation entries [A, B, C] gives
            // the ordered list [B, A].
            foreach (var preferredDevice in preferredDevices)
            {
                var devices = deviceCreationList.Where(di => di.DeviceName == preferredDevice.Name && di.Server == preferredDevice.Server);
                orderedDeviceCreationList.AddRange(devices);
            }

            // Only the preferred entries are passed as the ordering list; C from the example is
            // absent from it.
            var dm = new DeviceManager(driverFactory.Value, driverFactories.Select(x => x.Value), orderedDeviceCreationList);
            // Every creation entry is then added, including the non-preferred ones.
            dm.AddDevices(deviceCreationList);
            return dm;
        }

        /// <summary>
        /// Records a suppressed version failure as an announced warning on the instrument's own
        /// notification collection, naming the driver and the required minimum version.
        /// </summary>
        private void RecordExceptionAsNotification(MinimumDriverVersionException error, IInstrument instrument)
        {
            Notification notification = new Notification(
                "Incompatible driver version error ignored",
                $"Driver {error.DriverName} failed minimum version check of {error.MinimumRequiredVersion}.",
                NotificationType.Warning,
                NotificationAnnouncementType.Announce,
                instrument.NotificationCollection);

            instrument.NotificationCollection.Add(notification);
        }

        /// <summary>
        /// Gets whether or not the CreateInstrument() method should be called for the given instrument
        /// onthis InstrumentManager.
        /// </summary>
        public bool IsInstrument(string instrumentName) =>
            InstrumentFactories.Any(factory => factory.Metadata.InstrumentName.Equals(instrumentName));

        /// <summary>
        /// Returns the listed devices that must appear as Missing. A device counts as Missing when
        /// it is not live, when it is live but the manager has no information for it, or when it is
        /// experimental while experimental devices are disallowed. Missing entries keep the
        /// device's name, product identifier and server.
        /// </summary>
        private IList<IDeviceCreationInformation> GetOfflineDevicesIfRequired(IDeviceManager deviceManager, DeviceListInformation deviceListInformation)
        {
            var offlineDeviceCreationInformations = new List<IDeviceCreationInformation>();

            // As soon as we are in demo mode, all devices are superseded.
            if (deviceListInformation.AnyDevicesInDemoMode)
            {
                // Demo mode replaces the real devices, so no Missing entries are produced.
                return offlineDeviceCreationInformations;
            }

            foreach (var deviceIdForList in deviceListInformation.DeviceIdentifiers)
            {
                var productIdentifier = deviceListInformation.GetProductIdentifierForDevice(deviceIdForList);
                if (deviceManager.LiveDevices.Contains(deviceIdForList))
                {
                    var deviceIdentificationInformation = new DeviceIdentificationInformation(deviceIdForList, productIdentifier);
                    if (!deviceManager.TryGetDeviceInformation(deviceIdentificationInformation, out var deviceInformation))
                    {
                        var offlineDeviceCreationInformation = new OfflineDeviceCreationInformation(
                            deviceIdForList.Name,
                            productIdentifier,
                            DeviceType.Device,
                            DevicePresence.Missing,
                            deviceIdForList.Server);

                        offlineDeviceCreationInformations.Add(offlineDeviceCreationInformation);
                    }
                    else
                    {
                        // The device is live and known, but it is treated as Missing because the
                        // experimental toggle is off.
                        if (!IFConvertersFeatureToggles.IsAllowExperimentalDevicesEnabled && deviceInformation.IsExperimental)
                        {
                            var offlineDeviceCreationInformation = new OfflineDeviceCreationInformation(
                            deviceIdForList.Name,
                            productIdentifier,
                            DeviceType.Device,
                            DevicePresence.Missing,
                            deviceIdForList.Server);

                            offlineDeviceCreationInformations.Add(offlineDeviceCreationInformation);
                        }
                    }
                }
                else
                {
                    var offlineDeviceCreationInformation = new OfflineDeviceCreationInformation(
                        deviceIdForList.Name,
                        productIdentifier,
                        DeviceType.Device,
                        DevicePresence.Missing,
                        deviceIdForList.Server);

                    offlineDeviceCreationInformations.Add(offlineDeviceCreationInformation);
                }
            }

            return offlineDeviceCreationInformations;
        }

        /// <summary>
        /// Removes, only while experimental devices are disallowed, each creation entry whose
        /// device information marks it experimental. Entries without device information stay.
        /// </summary>
        private void ApplyDeviceToggles(IDeviceManager deviceManager, IEnumerable<IDeviceCreationInformation> deviceCreationInformations)
        {
            var experimentalDevicesToRemove = new List<IDeviceCreationInformation>();
            if(!IFConvertersFeatureToggles.IsAllowExperimentalDevicesEnabled)
            {
                foreach (var deviceCreationInformation in deviceCreationInformations)
                {
                    var deviceIdentificationInformation = new DeviceIdentificationInformation(deviceCreationInformation);
                    if (deviceManager.TryGetDeviceInformation(deviceIdentificationInformation, out var deviceInformation) &&
                        deviceInformation.IsExperimental)
                    {
                        experimentalDevicesToRemove.Add(deviceCreationInformation);
                    }
                }

                if (experimentalDevicesToRemove.Any())
                {
                    deviceManager.RemoveDevices(experimentalDevicesToRemove);
                }
            }
        }

        /// <summary>
        /// Devices without device information are skipped. With none left, All returns true, so an
        /// empty manager counts as all experimental.
        /// </summary>
        private bool AreAllDevicesExperimental(IDeviceManager deviceManager)
        {
            var deviceInformations = new List<IDeviceInformation>();
            foreach (var deviceIdentificationInformation in deviceManager.DeviceIdentificationInformations)
            {
                if (deviceManager.TryGetDeviceInformation(deviceIdentificationInformation, out var deviceInformation))
                {
                    deviceInformations.Add(deviceInformation);
                }
            }

            return deviceInformations.All(deviceInformation => deviceInformation.IsExperimental);
        }

        /// <summary>
        /// Adds a demo-mode device for each listed device whose presence is DemoMode. If there are
        /// none, it asks the driver factory for a single default demo device when
        /// ShouldCreateDemoDevice allows it. Every device added here uses the server chosen
        /// earlier.
        /// </summary>
        private void CreateDemoModeDeviceIfSupported(IDeviceManager deviceManager, IDriverFactory driverFactory, DeviceListInformation deviceListInformation, GrpcDeviceServerIdentifier server)
        {
            var demoModeDeviceCreationInformations = new List<IDeviceCreationInformation>();
            foreach (var deviceIdForList in deviceListInformation.DeviceIdentifiers)
            {
                var productIdentifier = deviceListInformation.GetProductIdentifierForDevice(deviceIdForList);

                // Listed demo entries keep their name and product identifier from the list, with
                // the presence set to DemoMode.
                if (deviceListInformation.GetDevicePresenceForDevice(deviceIdForList) == DevicePresence.DemoMode)
                {
                    var offlineDeviceCreationInformation = new OfflineDeviceCreationInformation(
                        deviceIdForList.Name,
                        productIdentifier,
                        DeviceType.Device,
                        DevicePresence.DemoMode,
                        server);
                    demoModeDeviceCreationInformations.Add(offlineDeviceCreationInformation);
                }
            }

            // Should there be a demo mode device specified in the list. Make the correct device types based on the demo device information. 
            if (demoModeDeviceCreationInformations.Any())
            {
                // Listed demo devices take precedence, so the driver's default demo device is not
                // also created.
                deviceManager.AddDevices(demoModeDeviceCreationInformations);
            }
            else
            {
                // If any of the devices in the device manager or list are connected, dont create a demo mode device. 
                // If the device list contains a demo mode device (demo:<product id>, we would have already created it) 
                if (ShouldCreateDemoDevice(deviceManager, deviceListInformation) &&
                    driverFactory.TryGetDemoModeDeviceInformation(out var deviceName, out var productIdNumber))
                {
                    // Make a custom demo mode device name with product ID that isn't converted to text.
                    var deviceCreationInformation = new OfflineDeviceCreationInformation(
                        deviceName, 
                        productIdNumber, 
                        DeviceType.Device, 
                        DevicePresence.DemoMode, 
                        server);
                    // The driver supplies the name and a numeric product ID, which is passed
                    // through unchanged.
                    demoModeDeviceCreationInformations.Add(deviceCreationInformation);
                    deviceManager.AddDevices(demoModeDeviceCreationInformations);
                }
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, any one of three cases is enough. The first is
        /// an empty manager. The second is forced demo mode. The third needs the experimental
        /// toggle off, every known device experimental, and no identification entries in the device
        /// list.
        /// </summary>
        private bool ShouldCreateDemoDevice(IDeviceManager deviceManager, DeviceListInformation deviceListInformation)
        {
            return !deviceManager.Devices.Any() || // No valid devices in device manager
                   IFConvertersFeatureToggles.IsForceDemoModeEnabled || // Force demo mode FT
                   !IFConvertersFeatureToggles.IsAllowExperimentalDevicesEnabled && // Experimental FT is off
                   AreAllDevicesExperimental(deviceManager) && // All devices are experimental
                   !deviceListInformation.DeviceIdentificationInformations.Any(); // There are no supported devices in list
        }
    }
}
