using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides a parameter object used to create <see cref="IInstrument"/> instances.
    /// </summary>
    public sealed class InstrumentManagerCreateParameters
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public InstrumentManagerCreateParameters(
            string instrumentName,
            string driverName,
            IEnumerable<IDeviceCreationInformation> deviceCreationInformations,
            IEnumerable<DeviceIdentifier> preferredDevices,
            string configuration,
            string deviceList,
            bool isStopped,
            ICreateInstrumentObserver observer,
            IWorkSequencer workSequencer,
            IQueryService instrumentServices,
            IPollTimer pollTimer,
            Definition definition = null)
        {
            // Values are stored exactly as passed; the enumerables are kept as given and not
            // copied, so a lazy sequence is enumerated each time a consumer reads it.
            InstrumentName = instrumentName;
            DriverName = driverName;
            // DeviceCreationInformations and PreferredDevices may be null or empty; this class
            // checks neither.
            DeviceCreationInformations = deviceCreationInformations;
            PreferredDevices = preferredDevices;
            Configuration = configuration;
            DeviceList = deviceList;
            IsStopped = isStopped;
            Observer = observer;
            WorkSequencer = workSequencer;
            InstrumentServices = instrumentServices;
            PollTimer = pollTimer;
            // Definition is optional and stays null when omitted, unlike
            // InstrumentConstructorParameters, which has no server field to default.
            Definition = definition;
        }

        /// <summary>
        /// Gets the name of the instrument to be created.
        /// </summary>
        public string InstrumentName { get; }

        /// <summary>
        /// Gets the name of the driver to be used.
        /// </summary>
        public string DriverName { get; }

        /// <summary>
        /// Gets an enumerator of device creation that could be used to instantiate channels.
        /// </summary>
        public IEnumerable<IDeviceCreationInformation> DeviceCreationInformations { get; }

        /// <summary>
        /// Gets the preferred devices to be used.
        /// </summary>
        public IEnumerable<DeviceIdentifier> PreferredDevices { get; }

        /// <summary>
        /// Gets the configuration of the instrument to be created.
        /// </summary>
        public string Configuration { get; }

        /// <summary>
        /// Gets the device list.
        /// </summary>
        public string DeviceList { get; }

        /// <summary>
        /// Gets a value indicating whether the instrument should be created in the stopped state.
        /// </summary>
        public bool IsStopped { get; }

        /// <summary>
        /// Gets the observer to call once the instrument ahs been created.
        /// </summary>
        public ICreateInstrumentObserver Observer { get; }

        /// <summary>
        /// Gets the <see cref="IWorkSequencer"/> that work should be scheduled on.
        /// </summary>
        public IWorkSequencer WorkSequencer { get; }

        /// <summary>
        /// Gets a service provider that provides access to query services related to the instrument. Currently,
        /// the only service available is <see cref="IInstrumentLoggingService"/>, which should be used
        /// to log information into the correct <see cref="TopLevelDiagnosticContext"/>.
        /// </summary>
        public IQueryService InstrumentServices { get; }

        /// <summary>
        /// Gets the poll timer that is used to track <see cref="IPollable"/>.
        /// </summary>
        public IPollTimer PollTimer { get; }

        /// <summary>
        /// Gets the top level context for this instrument.
        /// </summary>
        public Definition Definition { get; }
    }
}
