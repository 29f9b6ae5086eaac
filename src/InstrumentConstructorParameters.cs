using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the parameters required to initialize an instrument.
    /// </summary>
    public sealed class InstrumentConstructorParameters
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public InstrumentConstructorParameters(
            IDriverFactory driverFactory,
            IDeviceManager deviceManager,
            IWorkSequencer workSequencer,
            IPollTimer pollTimer,
            string configuration,
            DeviceListInformation deviceListInformation,
            bool isStopped,
            IQueryService instrumentServices,
            bool shouldCreateHigherPrioritySessions,
            ICompositionHost host,
            Definition definition = null,
            GrpcDeviceServerIdentifier server = null)
        {
            // The constructor stores each argument without validation, so any reference, including
            // DriverFactory or Host, may be null here; only Server gets a fallback.
            DriverFactory = driverFactory;
            DeviceManager = deviceManager;
            WorkSequencer = workSequencer;
            PollTimer = pollTimer;
            Configuration = configuration;
            DeviceListInformation = deviceListInformation;
            IsStopped = isStopped;
            // Assignment order here differs from the parameter order, which puts
            // instrumentServices before shouldCreateHigherPrioritySessions; keep names matched
            // when adding parameters.
            ShouldCreateHigherPrioritySessions = shouldCreateHigherPrioritySessions;
            InstrumentServices = instrumentServices;
            Host = host;
            // Definition stays null when the caller omits it, so consumers must handle a missing
            // top-level context.
            Definition = definition;
            // When no server is given, GrpcDeviceServerIdentifier.Default is used, so Server is
            // never null even though the parameter defaults to null.
            Server = server ?? GrpcDeviceServerIdentifier.Default;
        }

        /// <summary>
        /// Gets a driver factory to be used to create the driver MEF components that back all instrument attributes.
        /// </summary>
        public IDriverFactory DriverFactory { get; }

        /// <summary>
        /// Gets the device manager to use when the instrument parses the device list information.
        /// </summary>
        public IDeviceManager DeviceManager { get; }

        /// <summary>
        /// Gets the work sequencer the instrument should use for creating work items.
        /// </summary>
        public IWorkSequencer WorkSequencer { get; }

        /// <summary>
        /// Gets the poll timer the instrument should be added from when creating <see cref="IPollableInstrument{T}"/>.
        /// </summary>
        public IPollTimer PollTimer { get; }

        /// <summary>
        /// Gets the configuration that represents the internal values for the instrument.
        /// </summary>
        public string Configuration { get; }

        /// <summary>
        /// Gets the device list information to be registered with the instrument memento.
        /// </summary>
        public DeviceListInformation DeviceListInformation { get; }

        /// <summary>
        /// Gets a value indicating if the instrument should be created in a stopped state.
        /// </summary>
        public bool IsStopped { get; }

        /// <summary>
        /// Gets a value indicating if the driver sessions should be higher priority.
        /// </summary>
        /// <remarks>
        /// Higher priority driver sessions will have threads that run at time critical priority, a fixed (non-dynamic) stack
        /// size, and no working set trimming.
        /// When there are multiple driver sessions in this state, it can be difficult on the thread scheduler to provide
        /// enough time to all threads. In this case, the last driver session created will have it's thread start at lowest priority
        /// and will have increasingly higher priority as the thread continues to run.
        /// </remarks>
        public bool ShouldCreateHigherPrioritySessions { get; }

        /// <summary>
        /// Gets a service provider that provides access to query services related to the instrument. Currently,
        /// the only service available is <see cref="IInstrumentLoggingService"/>, which should be used
        /// to log information into the correct <see cref="TopLevelDiagnosticContext"/>.
        /// </summary>
        public IQueryService InstrumentServices { get; }

        /// <summary>
        /// Gets the current <see cref="ICompositionHost"/> to be used by the instrument.
        /// </summary>
        public ICompositionHost Host { get; }

        /// <summary>
        /// Gets the top-level context for this instrument.
        /// </summary>
        public Definition Definition { get; }

        /// <summary>
        /// The grpc device server that the instrument will be connected to.
        /// </summary>
        public GrpcDeviceServerIdentifier Server { get; }
    }
}
