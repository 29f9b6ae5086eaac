/*
 * Holds the plug-in parts that the framework's composition finds through their export attributes.
 * DemoInstrumentFactory builds DemoInstrument, which makes a DemoMemento and a DemoOperations.
 * DemoDriverFactory makes a DemoDriverOperations session and a DemoDeviceCapabilities for each
 * device. The constants in Demo tie these parts together. The instrument and driver names key both
 * exports and the create call in Program. The product id decides which devices are supported and
 * is also the one the demo device carries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Example
{
    /// <summary>
    /// The plug-in author's part, kept to the least the framework's base classes allow: one instrument, one driver,
    /// one product, one analog input a device, and a demo device when there is none.
    /// </summary>
    internal static class Demo
    {
        /// <summary>
        /// One string keys the instrument export, the driver export, the memento and Program's
        /// create call, so changing it here changes all of them together.
        /// </summary>
        public const string InstrumentName = "Demo Instrument";
        public const string DriverName = "Demo Driver";
        /// <summary>
        /// DemoDeviceCapabilities reports a device as supported only when its product identifier
        /// equals this value; the demo device below is given it.
        /// </summary>
        public const ulong ProductId = 0x7A12;
    }

    /// <summary>
    /// The driver: supports the demo product and offers a demo device.
    /// </summary>
    [ExportDriverFactory(Demo.InstrumentName, Demo.DriverName)]
    internal sealed class DemoDriverFactory : BaseDriverFactory
    {
        public override IDriverUtility DriverUtility { get; } = new NullDriverUtility();

        /// <summary>
        /// The notification collection and the priority flag are ignored; each call returns a new
        /// session holding only the device manager.
        /// </summary>
        public override IDriverOperations CreateDriverOperations(IDeviceManager deviceManager, IInstrumentNotificationCollection notificationCollection, bool shouldCreateHigherPrioritySessions) =>
            new DemoDriverOperations(deviceManager);

        /// <summary>
        /// Always offers a demo device named "Demo1" with Demo.ProductId, so that device passes
        /// IsDeviceSupported.
        /// </summary>
        public override bool TryGetDemoModeDeviceInformation(out string deviceName, out ulong productId)
        {
            deviceName = "Demo1";
            productId = Demo.ProductId;
            return true;
        }

        /// <summary>
        /// Each device gets its own capabilities object, built from that device's creation
        /// information.
        /// </summary>
        protected override IDeviceCapabilities CreateDeviceCapabilities(IDeviceManager deviceManager, IDeviceCreationInformation deviceCreationInformation) =>
            new DemoDeviceCapabilities(deviceCreationInformation);
    }

    /// <summary>
    /// The driver's session: prints what it is asked to do.
    /// </summary>
    internal sealed class DemoDriverOperations : BaseDriverOperations
    {
        public DemoDriverOperations(IDeviceManager deviceManager)
        {
            DeviceManager = deviceManager;
        }

        public override IDeviceManager DeviceManager { get; }

        public override ISessionParameters SessionParameters => null;

        /// <summary>
        /// Only prints; taskName is the memento name that DemoOperations.Initialize passes in.
        /// </summary>
        public override void Initialize(string taskName, bool reset) => Console.WriteLine($"  driver: initialize {taskName}");

        public override void Start() => Console.WriteLine("  driver: start");

        public override void Stop() => Console.WriteLine("  driver: stop");

        public override void ClearConfiguration(string taskName)
        {
        }

        public override void ValidateConfiguration()
        {
        }

        public override void Close() => Console.WriteLine("  driver: close");

        public override void Abort()
        {
        }

        public override void ImportConfiguration(string configuration)
        {
        }

        /// <summary>
        /// Out parameters must be assigned, so both come back as empty strings: no configuration
        /// and no format.
        /// </summary>
        public override void ExportConfiguration(string name, out string configuration, out string configurationFormat)
        {
            configuration = string.Empty;
            configurationFormat = string.Empty;
        }

        public override void ExportConfigurationFile(string directoryName, string filePrefix)
        {
        }
    }

    /// <summary>
    /// A device of the demo product: one analog input.
    /// </summary>
    internal sealed class DemoDeviceCapabilities : IDeviceCapabilities
    {
        /// <summary>
        /// Kept so that serial number, product, type, slot and server are read from the creation
        /// information on each access.
        /// </summary>
        private readonly IDeviceCreationInformation _creationInformation;

        public DemoDeviceCapabilities(IDeviceCreationInformation creationInformation)
        {
            _creationInformation = creationInformation;
            // Name, chassis name and chassis number are copied into settable properties because
            // the Update methods below replace them.
            DeviceName = creationInformation.DeviceName;
            ChassisOrParentName = creationInformation.ChassisOrParentName;
            ChassisNumber = creationInformation.ChassisNumber;
        }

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
        /// Rebuilt on each read from the current name, so device "Dev1" gives "Dev1/ai0", and after
        /// UpdateName("Dev2") it gives "Dev2/ai0".
        /// </summary>
        public IEnumerable<string> Sources => new[] { DeviceName + "/ai0" };
        /// <summary>
        /// One entry per source, each carrying the product identifier and the server from the
        /// creation information.
        /// </summary>
        public IEnumerable<SourceIdentificationInformation> SourceIdentificationInformations =>
            Sources.Select(source => new SourceIdentificationInformation(source, ProductIdentifier, _creationInformation.Server));
        public bool IsDeviceSupported => ProductIdentifier == Demo.ProductId;
        /// <summary>
        /// Sources always holds exactly one element, so First never finds an empty sequence.
        /// </summary>
        public string DefaultSource => Sources.First();
        public ISourceCapabilities CapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation) => null;
        public IHelpSource GetPinoutHelpSourceForChannelSource(SourceIdentificationInformation sourceIdentificationInformation) => null;
        public void UpdateName(string newName) => DeviceName = newName;
        public void UpdateChassisOrParentName(string newChassisOrParentName) => ChassisOrParentName = newChassisOrParentName;
        public void UpdateChassisNumber(ulong newNumber) => ChassisNumber = newNumber;
        /// <summary>
        /// Reports every device as compatible, whatever its name.
        /// </summary>
        public bool IsDeviceCompatible(string otherDevice) => true;
        /// <summary>
        /// Ignores the active sources and the flag and always offers the single ai0 source.
        /// </summary>
        public IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<SourceIdentificationInformation> activeSourceIdentificationInformations, bool returnAllSourcesForSingleChannel) => Sources;
        public void GetModelNamesForSource(SourceIdentificationInformation sourceIdentificationInformation, out string deviceModelName, out string accessoryModelName)
        {
            deviceModelName = ProductName;
            accessoryModelName = string.Empty;
        }
        public bool SupportsMultipleChannels(SourceIdentificationInformation sourceIdentificationInformation) => false;
        public bool CanExpandAcrossChassis(IDeviceInformation otherDevice) => false;
    }

    /// <summary>
    /// The instrument factory.
    /// </summary>
    [ExportInstrumentFactory(Demo.InstrumentName)]
    internal sealed class DemoInstrumentFactory : IInstrumentFactory
    {
        /// <summary>
        /// Each call builds a new instrument from the parameters the framework passes.
        /// </summary>
        public IInstrument CreateInstrument(InstrumentConstructorParameters parameters) => new DemoInstrument(parameters);
    }

    /// <summary>
    /// The instrument: the framework's instrument with the demo memento and operations.
    /// </summary>
    internal sealed class DemoInstrument : Instrument<DemoMemento, IDriverOperations>
    {
        public DemoInstrument(InstrumentConstructorParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// isDriverMemento is not looked at, so driver and instrument mementos are built alike; the
        /// instrument passes itself as the query service.
        /// </summary>
        protected override DemoMemento CreateMemento(IDriverAttributeFactory driverAttributeFactory, INameValidator nameValidator, bool isDriverMemento) =>
            new DemoMemento(ChannelQueueManager, driverAttributeFactory, nameValidator, this, DeviceManager);

        /// <summary>
        /// The driver factory argument is unused; the session and notification collection go to
        /// DemoOperations.
        /// </summary>
        protected override IInstrumentOperations<DemoMemento, IDriverOperations> CreateInstrumentOperations(
            IDriverFactory driverFactory, IDriverOperations driverOperations, IInstrumentNotificationCollection notificationCollection) =>
            new DemoOperations(driverOperations, notificationCollection);

        protected override IConfigurationLexicon CreateConfigurationLexicon() => null;
    }
}
