using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.ContextualHelp;
using NationalInstruments.FeatureToggles;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SoftFrontPanel.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SyncServices;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Extends <see cref="ISystemModelContent"/> interface with
    /// device-specific properties and operations.
    /// </summary>
    public static class SystemModelContentExtensions
    {
        /// <summary>
        /// If device or the devices in the hierarchy of which it is part of are supported
        /// by IF, then returns true.  Otherwise, returns false.
        /// </summary>
        /// <param name="hardware">Hardware device.</param>
        /// <param name="supportedSfpTypes">Supported front panel types for device.</param>
        /// <returns>True if device is supported, false otherwise.</returns>
        public static bool IsSupported(
                this ISystemModelContent hardware,
                IEnumerable<string> supportedSfpTypes)
        {
            Verifier.VerifyArgumentIsNotNull(hardware, nameof(hardware));

            var isDevice = hardware.IsDevice();
            var isDeviceSfpSupportedByIF = IsDeviceSfpSupportedByIF(hardware, supportedSfpTypes);
            var isChassis = hardware.IsChassis();
            var isAccessory = hardware.IsAccessory();
            // Starts true so that a non-accessory, or an accessory not rooted in the tree, never
            // fails on this term; the final expression only reads it for accessories anyway.
            bool? isAccessoryLogicallyInstalledInSupportedDevice = true;
            
            if (isAccessory && hardware.IsRooted())
            {
                // Takes the nearest device above the accessory; when none exists the result below
                // becomes null, and null compares unequal to true, so the accessory counts as
                // unsupported.
                var ancestorDevice = hardware.AncestorContent.Where(ancestor => ancestor.IsDevice()).FirstOrDefault();
                // Support is inherited: an accessory is supported only when the device it sits
                // under is itself supported for these front panel types.
                isAccessoryLogicallyInstalledInSupportedDevice = ancestorDevice?.IsSupported(supportedSfpTypes);
            }

            // A chassis is supported regardless of front panel types; a device needs at least one
            // front panel type shared with supportedSfpTypes.
            return (isDevice && isDeviceSfpSupportedByIF) ||
                isChassis ||
                isAccessory && (isAccessoryLogicallyInstalledInSupportedDevice == true);
        }

        /// <summary>
        /// If <paramref name="hardware"/> is a device or a module kind, indicates whether the device is supported by IF.
        /// </summary>
        /// <param name="hardware">Hardware device.</param>
        /// <returns>True if content is a device or module kind, false otherwise.</returns>
        public static bool IsDevice(
            this ISystemModelContent hardware)
        {
            Verifier.VerifyArgumentIsNotNull(hardware, nameof(hardware));

            // Module kinds are treated as devices everywhere in this class, so classification,
            // slot lookup and sync typing apply to them too.
            return hardware.IsKind<DeviceKind>() || hardware.IsKind<ModuleKind>();
        }

        /// <summary>
        /// If <paramref name="hardware"/> is a PXI Backplane, indicates whether this device is supported by IF.
        /// </summary>
        /// <param name="hardware">Hardware device</param>
        /// <returns>True if is is a PXI Backplane chassis kind, false otheriwse.</returns>
        public static bool IsPxiBackplane(this ISystemModelContent hardware)
        {
            Verifier.VerifyArgumentIsNotNull(hardware, nameof(hardware));

            return hardware.IsKind<PxiChassisKind>()
                || hardware.IsKind<PxieChassisKind>()
                || hardware.IsKind<Pxi1ChassisKind>();
        }

        /// <summary>
        /// If <paramref name="hardware"/> is a chassis kind, indicates whether the device is supported by IF.
        /// </summary>
        /// <param name="hardware">Hardware device.</param>
        /// <returns>True if is is a chassis kind, false otheriwse.</returns>
        public static bool IsChassis(
            this ISystemModelContent hardware)
        {
            Verifier.VerifyArgumentIsNotNull(hardware, nameof(hardware));

            return hardware.IsKind<ChassisKind>();
        }

        /// <summary>
        /// If <paramref name="hardware"/> is one of the Bank Devices that can be the Parent of its slot, indicates
        /// whether the device is supported by IF.
        /// </summary>
        /// <param name="hardware">Content to check if it is one of the Bank Devices.</param>
        /// <returns>True if it is Bank Device that can be the Parent of its slot</returns>
        public static bool IsBankParentDevice(this ISystemModelContent hardware)
        {
            Verifier.VerifyArgumentIsNotNull(hardware, nameof(hardware));

            // Matches on the content Name, not the model name, so each entry carries its product
            // id after the underscore and an exact string match is required.
            return _supportedBankParentDeviceNames.Contains(hardware.Name);
        }

        /// <summary>
        /// If <paramref name="hardware"/> is one of the Bank Devices, indicates whether the device is supported by IF.
        /// </summary>
        /// <param name="hardware">Content to check if it is one of the Bank Devices.</param>
        /// <returns>True if it is Bank Device</returns>
        public static bool IsBankDevice(this ISystemModelContent hardware)
        {
            Verifier.VerifyArgumentIsNotNull(hardware, nameof(hardware));

            // Same exact Name match as IsBankParentDevice; a name listed only here is a bank
            // device but not a bank parent.
            return _supportedBankDeviceNames.Contains(hardware.Name);
        }

        /// <summary>
        /// If <paramref name="hardware"/> is a accessory kind, indicates whether the device is supported by IF.
        /// </summary>
        /// <param name="hardware">Hardware device.</param>
        /// <returns>True if is is a accessory kind, false otheriwse.</returns>
        public static bool IsAccessory(
            this ISystemModelContent hardware)
        {
            Verifier.VerifyArgumentIsNotNull(hardware, nameof(hardware));

            return hardware.IsKind<AccessoryKind>();
        }

        /// <summary>
        /// Indicates whether the device is supported and is a Synchronization device.
        /// </summary>
        /// <param name="hardware">Hardware device.</param>
        /// <returns>True if supported and is a Synchronization device, false otherwise.</returns>
        public static bool IsSynchronizationDevice(
            this ISystemModelContent hardware)
        {
            Verifier.VerifyArgumentIsNotNull(hardware, nameof(hardware));
           
            // A missing model name yields the placeholder from GetModelName, which is not in the
            // sync list, so such content is never a sync device.
            var modelName = GetModelName(hardware);

            // Bank Devices show up as their parent device name.
            // This means that if we have a bank of 2 there will be 2 devices with the same name in system model.
            // There may be hardware that is sync devices but banks are not.
            // Note that the Bank devices get the same model name, but not the same serial number as e.g. 'NI FD-11601'.
            if (IsBankDevice(hardware))
            {
                return false;
            }

            return _supportedSynchronizationDevices.Contains(modelName);
        }

        /// <summary>
        /// Gets user alias for a particular device, if any.
        /// </summary>
        /// <remarks>The user alias may differ in the repository than the current available instances.
        /// For example some aliases may be deemed 'Invalid' (Not Educational, '\\' present, etc.) and can be changed
        /// in that opportunity.</remarks>
        /// <param name="device">Device to get the user alias from.</param>
        /// <returns>User alias for the device, if any.</returns>
        public static string GetUserAlias(this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            var hardwareAliasSymbol = DiscoverySymbols.HardwareAlias;
            
            // After every deploy and/or update of edited content this should be set.
            if (device.IsValueSet(hardwareAliasSymbol))
            {
                return device.GetValue(hardwareAliasSymbol);
            }

            // IncompleteSystemModelContentCurator (e.g. for Find Available Devices) don't have enough metadata
            // to get e.g. the hardware alias. Here we rely on the Center context.
            var deviceFromDiscovery = device.GetExactlyMatchingDiscoveryContent<ISystemModelContent>();
            if (deviceFromDiscovery != null && deviceFromDiscovery.IsValueSet(hardwareAliasSymbol))
            {
                return deviceFromDiscovery.GetValue(hardwareAliasSymbol);
            }
            
            // Placeholder returned when neither this content nor its discovery match has an alias;
            // callers cannot tell it apart from a real alias with that text.
            return "USER Alias";
        }

        /// <summary>
        /// Gets the model name of the device.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>Model name.</returns>
        public static string GetModelName(this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            return device.GetSymbolValueOrDefault(
                Symbols.ModelName,
                defaultValue: "Vendor Name");
        }

        /// <summary>
        /// Gets the serial number of the device.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>Serial number.</returns>
        public static string GetSerialNumber(this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            return device.GetSymbolValueOrDefault(
                DiscoverySymbols.SerialNumber,
                defaultValue: "Vendor S/N");
        }

        /// <summary>
        /// Gets the parent user alias for a given accessory.
        /// </summary>
        /// <param name="accessory">Accessory.</param>
        /// <returns>User alias of parent device. If parent device not found returns a placeholder alias.</returns>
        public static string GetParentUserAliasForAccessory(this ISystemModelContent accessory)
        {
            Verifier.VerifyArgumentIsNotNull(accessory, nameof(accessory));

            // Accessories are located through their AccessorySlotKind ancestor, not directly
            // through their device.
            var connector = accessory.GetConnectorForAccessory();

            if (connector == null)
            {
                return "USER Alias";
            }

            // SelfAndAncestorContent includes the connector itself, so the search starts at the
            // connector.
            var parentDevice = connector.SelfAndAncestorContent.FirstOrDefault(content => content.IsDevice());

            if (parentDevice == null)
            {
                return "USER Alias";
            }

            return parentDevice.GetUserAlias();
        }

        /// <summary>
        /// Gets device type.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>Device type.</returns>
        public static DeviceType GetDeviceType(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            // Order matters: device is tested first, so content that is both a device and a
            // chassis reports as a device or sync device.
            if (device.IsDevice())
            {
                return device.IsSynchronizationDevice() ? DeviceType.Synchronization : DeviceType.Device;
            }

            if (device.IsChassis())
            {
                return DeviceType.Chassis;
            }

            if (device.IsAccessory())
            {
                return DeviceType.Accessory;
            }

            return DeviceType.Unknown;
        }

        /// <summary>
        /// Gets a value indicating whether the device is simulated.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>Indication if device is simulated.</returns>
        public static bool GetIsSimulated(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            // When the feature toggle is on, every device reports as real even if discovery marks
            // it simulated.
            return !IFConvertersFeatureToggles.IsTreatSimulatedDevicesAsRealDevicesEnabled
                && device.GetSymbolValueOrDefault(DiscoverySymbols.IsSimulated, defaultValue: false);
        }

        /// <summary>
        /// Gets a known calibration record temperature specified by the device's manufacturer.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>Indication last calibration temperature.</returns>
        public static double GetExternalCalibrationTemperature(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            // double.MinValue marks an unknown temperature; callers need to test for it before
            // showing or comparing it.
            return device.GetSymbolValueOrDefault(
                DiscoverySymbols.ExternalCalibrationTemperature,
                defaultValue: double.MinValue);
        }

        /// <summary>
        /// Gets a known calibration specified by the device's manufacturer.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>Indication last calibration date.</returns>
        public static DateTime GetExternalCalibrationDate(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            return device.GetSymbolValueOrDefault(
                DiscoverySymbols.ExternalCalibrationDate,
                defaultValue: Constants.Calibration.UnknownCalibrationDate);
        }

        /// <summary>
        /// Gets the temperature recorded during the most recent self calibration. If the device does not support it
        /// the reading of <see cref="Constants.Calibration.UnknownCalibrationData"/> is returned.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>Indication self calibration temperature.</returns>
        public static double GetSelfCalibrationTemperature(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            // Only the first self calibration record is used; an empty or missing list yields the
            // unknown calibration data.
            return device.GetSelfCalibrationData().Reading;
        }

        /// <summary>
        /// Gets the date of the most recent self calibration. If the device does not support it
        /// the date of <see cref="Constants.Calibration.UnknownCalibrationData"/> is returned.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>Date of last self calibration.</returns>
        public static DateTime GetSelfCalibrationDate(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            return device.GetSelfCalibrationData().CalibrationDate;
        }

        /// <summary>
        /// Gets the external calibration due date (the date the next external calibration is due). If the device does not support it
        /// <see cref="Constants.Calibration.UnknownCalibrationDate"/> is returned.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>Indication external calibration due date.</returns>
        public static DateTime GetNextExternalCalibrationDate(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            return device.GetSymbolValueOrDefault(
                DiscoverySymbols.ExternalCalibrationDueDate,
                defaultValue: Constants.Calibration.UnknownCalibrationDate);
        }

        /// <summary>
        /// Gets whether self calibration is supported by the device
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>Whether self calibration is supported.</returns>
        public static bool GetSelfCalibrationSupported(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));
            return device.GetSymbolValueOrDefault(DiscoverySymbols.SupportsSelfCalibration, defaultValue: false);
        }

        /// <summary>
        /// Tries to get the device creation information for use with device browser UI.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <param name="server">Optional server information. If not specified will use default.</param>
        /// <param name="supportedSfpTypes">Supported front panel types for device.</param>
        /// <param name="deviceCreationInformation">When this method returns, contains device creation information (if available).</param>
        /// <returns>True if device creation information can be retrieved, false otherwise.</returns>
        public static bool TryGetDeviceCreationInformation(
            this ISystemModelContent device,
            GrpcDeviceServerIdentifier server,
            IEnumerable<string> supportedSfpTypes,
            out IDeviceCreationInformation deviceCreationInformation)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            // Unsupported content gets no creation information, so the device browser can skip it.
            if (!device.IsSupported(supportedSfpTypes))
            {
                deviceCreationInformation = null;
                return false;
            }

            var userAlias = device.GetUserAlias();

            HelpSource helpSource = new HelpSource(device);

            var deviceType = device.GetDeviceType();

            var isSimulated = device.GetIsSimulated();

            var productIdentifier = device.GetProductIdentifier();

            var modelName = device.GetModelName();

            var serialNumber = device.GetSerialNumber();

            // Sentinel slot value; it is never replaced by a real slot in this method, since the
            // chassis branch below assigns the same sentinel again.
            uint slotNumber = 0xFFFFF000u;

            // Only front panels this caller supports are passed on, so the list may be empty for
            // chassis content.
            var supportedSoftFrontPanels = device.GetSupportedSoftFrontPanels().Intersect(supportedSfpTypes);

            var syncDomainInfo = device.GetSyncDomainInfo();

            // Accessories are handled before devices so that the parent device alias and connector
            // slot are used instead of chassis details.
            if (device.IsAccessory())
            {
                var parentUserAlias = device.GetParentUserAliasForAccessory();
                var slotNumberForEndPointDevice = device.GetSlotNumberForAccessory();

                deviceCreationInformation = new DeviceCreationInformation(
                    device,
                    userAlias,
                    helpSource,
                    deviceType,
                    productIdentifier,
                    modelName,
                    serialNumber,
                    parentUserAlias,
                    slotNumber,
                    slotNumberForEndPointDevice,
                    isSimulated: isSimulated,
                    supportedSoftFrontPanels,
                    server,
                    syncDomainInfo);

                return true;
            }

            if (device.IsDevice())
            {
                // Placeholder chassis alias and sentinel slot stay in place for devices not
                // installed in a chassis.
                string chassisUserAlias = "Vendor Rent";
                ulong slotNumberForDevice = 0xFFFFF001ul;

                var chassis = device.GetChassis();

                if (chassis != null)
                {
                    chassisUserAlias = chassis.GetUserAlias();
                    // The slot number comes from the nearest SlotKind ancestor and may still be
                    // the sentinel when that slot has no number set.
                    slotNumberForDevice = device.GetSlotNumberForDevice();
                    slotNumber = 0xFFFFF000u;
                }

                deviceCreationInformation = new DeviceCreationInformation(
                    device,
                    userAlias,
                    helpSource,
                    deviceType,
                    productIdentifier,
                    modelName,
                    serialNumber,
                    chassisUserAlias,
                    slotNumber,
                    slotNumberForDevice,
                    isSimulated: isSimulated,
                    supportedSoftFrontPanels,
                    server,
                    syncDomainInfo);

                return true;
            }

            // Chassis and any other supported content use the shorter constructor without parent
            // alias, slot or front panel data.
            deviceCreationInformation = new DeviceCreationInformation(
                device,
                userAlias,
                helpSource,
                deviceType,
                productIdentifier,
                modelName,
                serialNumber,
                isSimulated,
                syncDomainInfo,
                server);

            return true;
        }

        /// <summary>
        /// Tries to get the device rename information for use with device browser UI.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <param name="newDeviceName">Desired rename device name.</param>
        /// <param name="supportedSfpTypes">Supported front panel types for device.</param>
        /// <param name="deviceRenameInformation">When this method returns, contains device rename information (if available).</param>
        /// <returns>True if device rename information can be retrieved, false otherwise.</returns>
        public static bool TryGetDeviceRenameInformation(
            this ISystemModelContent device,
            string newDeviceName,
            IEnumerable<string> supportedSfpTypes,
            out IDeviceRenameInformation deviceRenameInformation)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));
 
            // Rename reuses the full creation information against the default server, so
            // unsupported devices also cannot be renamed.
            if (!device.TryGetDeviceCreationInformation(
                        server: GrpcDeviceServerIdentifier.Default,
                        supportedSfpTypes,
                        out IDeviceCreationInformation deviceCreationInformation))
            {
                deviceRenameInformation = null;
                return false;
            }

            deviceRenameInformation = new DeviceRenameInformation(device, deviceCreationInformation, newDeviceName);

            return true;
        }

        /// <summary>
        /// Tries to get the device creation information of hardware seen in the given connection mode, carrying the
        /// presence found for it. The front panel types supported are those of the instrument manager of the
        /// hardware's host.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <param name="deviceConnectionMode">Whether the hardware is a live or a design target.</param>
        /// <param name="devicePresence">The presence found for the hardware in that mode.</param>
        /// <param name="deviceCreationInformation">When this method returns, contains device creation information (if available).</param>
        /// <returns>True if device creation information can be retrieved, false otherwise.</returns>
        public static bool TryGetDeviceCreationInformation(
            this ISystemModelContent device,
            DeviceConnectionMode deviceConnectionMode,
            DevicePresence devicePresence,
            out IDeviceCreationInformation deviceCreationInformation)
        {
            if (!device.TryGetDeviceCreationInformation(GrpcDeviceServerIdentifier.FromDevice(device), device.GetHostSupportedSfpTypes(), out deviceCreationInformation))
            {
                return false;
            }

            ((DeviceCreationInformation)deviceCreationInformation).DevicePresence = devicePresence;
            return true;
        }

        /// <summary>
        /// Tries to get the device rename information of hardware seen in the given connection mode, carrying the
        /// presence found for it.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <param name="deviceConnectionMode">Whether the hardware is a live or a design target.</param>
        /// <param name="devicePresence">The presence found for the hardware in that mode.</param>
        /// <param name="newDeviceName">Desired rename device name.</param>
        /// <param name="deviceRenameInformation">When this method returns, contains device rename information (if available).</param>
        /// <returns>True if device rename information can be retrieved, false otherwise.</returns>
        public static bool TryGetDeviceRenameInformation(
            this ISystemModelContent device,
            DeviceConnectionMode deviceConnectionMode,
            DevicePresence devicePresence,
            string newDeviceName,
            out IDeviceRenameInformation deviceRenameInformation)
        {
            if (!device.TryGetDeviceRenameInformation(newDeviceName, device.GetHostSupportedSfpTypes(), out deviceRenameInformation))
            {
                return false;
            }

            ((DeviceRenameInformation)deviceRenameInformation).DevicePresence = devicePresence;
            return true;
        }

        /// <summary>
        /// Gets the display name of desired front panel from a device.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns> Supported front panel names.</returns>
        public static IEnumerable<string> GetSupportedSoftFrontPanels(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            return device.GetSymbolValueOrDefault(
                SoftFrontPanelSymbols.SupportedSoftFrontPanels,
                defaultValue: Enumerable.Empty<string>());
        }

        /// <summary>
        /// Gets the IContextHelpInfoService for a product.
        /// </summary>
        /// <param name="host">Host to retrieve the catalog service.</param>
        /// <param name="productIdentifier">Product identifier of the device.</param>
        /// <returns>Context help ID. Can be null if the metadata can't be found.</returns>
        public static IContextHelpInfoService GetContextHelpInfoService(
            this ICompositionHost host,
            ulong productIdentifier)
        {
            // Empty string is passed for the topic and both web help paths; only the domain and id
            // from metadata identify the help.
            string helpPath = String.Empty;
            var catalog = host.GetSharedExportedValueOrDefault<ICatalog>();

            var implicitCatalogContent =
                catalog?.GetMetadata().Values
                        .FirstOrDefault(
                            m => {
                                var hi = HardwareIdentifierMetadata.GetFrom(m);
                                // The product identifier is narrowed to int for comparison, so
                                // values beyond int range can never match.
                                return hi != null && hi.HardwareIdentifier.ProductId == (int)productIdentifier; });

            var contextHelpMetadata = ContextHelpMetadata.GetFrom(implicitCatalogContent);

            // Returns null when no catalog, no matching metadata or no help id is found.
            if (string.IsNullOrEmpty(contextHelpMetadata?.Id))
            {
                return null;
            }

            return ContextHelpHelper.CreateContextHelpIdInfo(
                                        domain: contextHelpMetadata.Domain,
                                        id: contextHelpMetadata.Id,
                                        topic: helpPath,
                                        webHelpUrl: helpPath,
                                        webHelpNIEvernetPath: helpPath);
        }
        
        /// <summary>
        /// Performs self calibration asynchronously on a device.
        /// </summary>
        /// <param name="device">Device to self calibrate</param>
        /// <returns>The deployment result for the self calibration operation.</returns>
        public static async Task<DeploymentResult> SelfCalibrateAsync(this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            // Calibration runs against the matching discovery copy of the device rather than this
            // instance.
            var deviceFromRepository = device.FindMatchingDiscoveryContent();
            
            var host = device.Curator.Host;
            var deploymentManager = host.GetSharedExportedValue<IDeploymentManager>();
            var productDeploymentOperations = host.GetSharedExportedValue<IProductDeploymentOperations>();

            return await deploymentManager.ExecuteAsync(productDeploymentOperations.SelfCalibrate, deviceFromRepository);
        }

        /// <summary>
        /// Refreshes the calibration information for a particular device.
        /// </summary>
        /// <param name="device">Device to refresh the calibration information for</param>
        /// <returns>The task.</returns>
        internal static async Task RefreshCalibrationInformationAsync(this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            var deviceFromRepository = device.FindMatchingDiscoveryContent();
            
            var host = device.Curator.Host;
            var deploymentManager = host.GetSharedExportedValue<IDeploymentManager>();
            var productDeploymentOperations = host.GetSharedExportedValue<IProductDeploymentOperations>();

            await deploymentManager.ExecuteAsync(
                productDeploymentOperations.ReadCalibrationData, 
                deviceFromRepository);
        }

        private static IEnumerable<string> GetHostSupportedSfpTypes(this ISystemModelContent device)
        {
            return device.Curator?.Host?.GetSharedExportedValueOrDefault<IInstrumentManager>()?.GetSupportedSfpTypes() ?? Enumerable.Empty<string>();
        }

        private static SyncDomainInfo GetSyncDomainInfo(this ISystemModelContent device)
        {
            SyncDomain syncDomain = SyncDomain.NoneDomain;
            SyncTypes syncType = SyncTypes.None;
            if (device.IsSynchronizationDevice())
            {
                syncDomain = SyncDomain.AllDomain;
                // Chassis and bank parent devices are tested before plain devices, so a bank
                // parent device gets TSN even though it is also a device.
                if (device.IsChassis() || device.IsBankParentDevice())
                {
                    syncType = SyncTypes.TSN;
                }
                else if (device.IsDevice())
                {
                    syncType = SyncTypes.cDAQsync;
                }
                else
                {
                    syncType = SyncTypes.Unknown;
                }
            }

            return new SyncDomainInfo(syncType, syncDomain);
        }

        private static ulong GetProductIdentifier(this ISystemModelContent content)
        {
            Verifier.VerifyArgumentIsNotNull(content, nameof(content));

            var hardwareIdentifierSymbol = Symbols.HardwareIdentifier;

            if (!content.IsValueSet(hardwareIdentifierSymbol))
            {
                // Sentinel product id used when the content has no hardware identifier.
                return 0xFFFFF002ul;
            }

            // A negative ProductId would wrap to a very large ulong value here.
            return (ulong)content.GetValue(hardwareIdentifierSymbol).ProductId;
        }

        private static ISystemModelContent GetChassis(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            // Nearest chassis ancestor, or null when the device is not in a chassis.
            return device.AncestorContent.OfKind<ChassisKind>().FirstOrDefault();
        }

        private static ulong GetSlotNumberForAccessory(
            this ISystemModelContent accessory)
        {
            Verifier.VerifyArgumentIsNotNull(accessory, nameof(accessory));

            var connector = accessory.GetConnectorForAccessory();

            if (connector == null)
            {
                // Sentinel slot returned when the accessory has no connector or the connector has
                // no slot number.
                return 0xFFFFF001ul;
            }

            int slotNumber;
            if (connector.TryGetValue(Symbols.SlotNumber, out slotNumber))
            {
                return (ulong)slotNumber;
            }

            return 0xFFFFF001ul;
        }

        private static ulong GetSlotNumberForDevice(
            this ISystemModelContent device)
        {
            Verifier.VerifyArgumentIsNotNull(device, nameof(device));

            var slot = device.AncestorContent.OfKind<SlotKind>().FirstOrDefault();

            if (slot == null)
            {
                return 0xFFFFF001ul;
            }
                        
            var slotNumberSymbol = Symbols.SlotNumber;
            if (!slot.IsValueSet(slotNumberSymbol))
            {
                return 0xFFFFF001ul;
            }

            // Uses the nearest SlotKind ancestor only; slots further up are ignored.
            return (ulong)slot.GetValue(slotNumberSymbol);
        }

        private static ISystemModelContent GetConnectorForAccessory(
            this ISystemModelContent accessory)
        {
            Verifier.VerifyArgumentIsNotNull(accessory, nameof(accessory));

            return accessory.AncestorContent.OfKind<AccessorySlotKind>().FirstOrDefault();
        }

        private static TValueType GetSymbolValueOrDefault<TValueType>(
            this ISystemModelContent device,
            DynamicPropertySymbol<TValueType> symbol,
            TValueType defaultValue)
        {
            // Reads the value only when set, so callers never see an unset symbol's value.
            if (!device.IsValueSet(symbol))
            {
                return defaultValue;
            }

            return device.GetValue(symbol);
        }

        private static CalibrationData GetSelfCalibrationData(
            this ISystemModelContent device)
        {
            var allCalibrationData = device.GetSymbolValueOrDefault(
                DiscoverySymbols.SelfCalibrationData,
                defaultValue: Constants.Calibration.UnknownCalibrationDataList);
                    
            // Guards against an empty record list as well as an unset symbol.
            return allCalibrationData.FirstOrDefault() ?? Constants.Calibration.UnknownCalibrationData;
        }

        private static bool IsDeviceSfpSupportedByIF(ISystemModelContent hardware, IEnumerable<string> supportedSfpTypes)
        {
            // True only if at least one front panel type is shared; an empty supported list always
            // gives false.
            return hardware.GetSupportedSoftFrontPanels().Intersect(supportedSfpTypes).Any();
        }

        /// <summary>
        /// List of supported device models that can be used with Synchronization Member
        /// </summary>
        private static readonly List<string> _supportedSynchronizationDevices = new List<string>()
        {
            "NI 9469",
            "NI cDAQ-9185",
            "NI cDAQ-9189",
            "NI FD-11601",
            "NI FD-11603",
            "NI FD-11613",
            "NI FD-11614",
            "NI FD-11637"
        };

        /// <summary>
        /// The list of supported Bank Device model names with the product id
        /// where the device can be the Parent of its slot
        /// </summary>
        private static readonly List<string> _supportedBankParentDeviceNames = new List<string>()
        {
            "NIFD11601_7A07",
            "NIFD11603_7945",
            "NIFD11613_7941",
            "NIFD11614_79FF",
            "NIFD11637_7943"
        };

        /// <summary>
        /// The list of supported Bank Device model names with the product id, delimited by an underscore
        /// </summary>
        private static readonly List<string> _supportedBankDeviceNames = new List<string>()
        {
            "NIFD11601_7A06",
            "NIFD11603_7944",
            "NIFD11613_7940",
            "NIFD11614_79FE",
            "NIFD11614_7A09",
            "NIFD11637_7942"
        };
    }
}
