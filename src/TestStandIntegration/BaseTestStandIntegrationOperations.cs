using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// This abstract class encapsulates the behavior required for driver memento and driver
    /// operations to perform test stand integration which includes sequential model and
    /// pin-centric model.
    /// </summary>
    public abstract class BaseTestStandIntegrationOperations<TMementoType, TDriverOperationsType> : ITestStandIntegrationOperations
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        /// <summary>
        /// Creates a new BaseTestStandIntegrationOperations with the given memento and driver operations object.
        /// </summary>
        /// <param name="memento">The memento object for the driver to facilitate test stand integration.</param>
        /// <param name="driverOperations">The driver operations object</param>
        protected BaseTestStandIntegrationOperations(TMementoType memento, TDriverOperationsType driverOperations)
        {
            Memento = memento;
            DriverOperations = driverOperations;
        }

        /// <summary>
        /// The memento object.
        /// </summary>
        protected TMementoType Memento { get; }

        /// <summary>
        /// The driver operations object.
        /// </summary>
        protected TDriverOperationsType DriverOperations { get; }

        /// <summary>
        /// The device manager object that are shared between driver operations
        /// and test stand integration operations.
        /// </summary>
        protected IDeviceManager DeviceManager => DriverOperations.DeviceManager;

        /// <summary>
        /// Driver specific collection of session export information.
        /// </summary>
        /// <param name="canExport">Indicates whether the current state of the instrument allows the export.</param>
        /// <param name="exportErrorMessage">The message describing why the export is not possible, or an empty string.</param>
        /// <returns>The collection of session export information.</returns>
        protected abstract IEnumerable<ITestStandSessionExportInformation> OnCollectTestStandSessionExportInformation(bool canExport, string exportErrorMessage);

        #region ITestStandIntegrationOperations Members

        /// <summary>
        /// Indicates whether the instrument is supported test stand integration. The sub class of
        /// this class should override this property if the driver can decide
        /// whether it supports test stand integration by checking certain configuration values of the instrument.
        /// </summary>
        public virtual bool IsIntegrationSupported => true;

        /// <summary>
        /// Gets the list of session export information - similar to TestStandSessionExportInformation.
        /// </summary>
        public IEnumerable<ITestStandSessionExportInformation> CollectTestStandSessionExportInformation()
        {
            // Every public entry point locks on the memento so that monitor mode, debug status and
            // channel settings are read as one consistent snapshot; derived classes that also lock
            // on the memento share this same lock.
            lock (Memento)
            {
                var monitorMode = Memento.MonitorMode.CurrentValue;
                var debugStatus = Memento.DebugStatus.CurrentValue;
                // Export is refused both while monitoring and while waiting for sessions; either
                // condition alone is enough to block it.
                var currentMonitorModeDoesNotSupportExport = monitorMode.IsMonitorMode(debugStatus) || monitorMode.IsWaitingForSessions(debugStatus);
                var exportErrorMessage = currentMonitorModeDoesNotSupportExport ? Strings.TestStandExportErrorForMonitorMode : string.Empty;
                // The flag passed on is the negation, so true means export is allowed, and the
                // message is empty exactly when the flag is true.
                return OnCollectTestStandSessionExportInformation(!currentMonitorModeDoesNotSupportExport, exportErrorMessage);
            }
        }

        /// <summary>
        /// Collects the driver configuration for export of a test stand connections configuration file, based on pin-centric parameters
        /// </summary>
        /// <param name="parameters">Pin centric parameters for the export</param>
        /// <return>A collection of TestStandDriverConfiguration objects</return>
        public IEnumerable<TestStandDriverConfiguration> CollectDriverConfigurations(TestStandPinCentricExportParameters parameters)
        {
            lock (Memento)
            {
                // The pin map is built under the same lock before the driver-specific collection
                // runs, so both see the same channel state; the lock is re-entrant, so the nested
                // lock in the called method does not deadlock.
                IReadOnlyDictionary<string, IEnumerable<string>> pinsToExportByChannelSource = GetPinsToExportByChannelSource(parameters);
                return OnCollectDriverConfigurations(parameters, pinsToExportByChannelSource);
            }
        }

        /// <summary>
        /// Collects potential sessions information to be included in a second pass scan list and in the system configuration script.
        /// </summary>
        /// <param name="sessionExportInformation">
        /// The list of export information for which to get the potential sessions.
        /// Typically comes from <see cref="CollectTestStandSessionExportInformation"/>.
        /// </param>
        /// <returns>A collection of TestStandPotentialSessions</returns>
        public IEnumerable<ITestStandPotentialSession> CollectPotentialSessions(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation)
        {
            lock (Memento)
            {
                // Order matters: the driver collects the sessions first, then the attribute
                // display information is filled in on those same session objects.
                IEnumerable<ITestStandPotentialSession> potentialSessions = OnCollectPotentialSessionsWithoutAttributeDisplayInformation(sessionExportInformation);
                // This assigns to the session objects in place, so the sequence from the driver
                // must hold the same instances on each enumeration, or the assignments are lost.
                PopulateAttributeDisplayInformationForPotentialSessions(potentialSessions);
                return potentialSessions;
            }
        }

        /// <summary>
        /// Gets mapping of pins to export, per channel source.
        /// </summary>
        /// <param name="parameters">Pin centric parameters for the export</param>
        /// <returns>Mapping of pins to export, per channel source.</returns>
        public IReadOnlyDictionary<string, IEnumerable<string>> GetPinsToExportByChannelSource(TestStandPinCentricExportParameters parameters)
        {
            lock (Memento)
            {
                // A set of every source across all export entries; an empty collection gives an
                // empty set, so no channel passes and the result is empty.
                var sources = parameters.SessionExportInformation.SelectMany(info => info.Sources).ToHashSet();
                var results = new Dictionary<string, IEnumerable<string>>();

                // Consider only channels related to sources that appear in session export information
                var channels = PinMappedChannelsForExport
                    // ensure that channels are both selected in the filter box and for use
                    .Where(ch => parameters.Filter(ch) && ch.PinSiteConfiguration.IsPinSelected.CurrentValue);
                foreach (var channel in channels)
                {
                    // Channels whose source is in no exported session are skipped even when they
                    // are selected and pin-mapped.
                    if (!sources.Contains(channel.Source.CurrentValue))
                    {
                        continue;
                    }
                    // The site value is cast to an index into the mapped connections, so the site
                    // must lie within that collection's range.
                    var mappedConnections = channel.PinSiteConfiguration.MappedConnections[(int)channel.PinSiteConfiguration.Site.CurrentValue];
                    // If two channels share a source, the later one overwrites the earlier entry.
                    // The pin names are a deferred query, evaluated only when read, which may be
                    // after the lock is released.
                    results[channel.Source.CurrentValue] = mappedConnections.Select(connection => connection.Pin.Name);
                }
                return results;
            }
        }

        /// <summary>
        /// Driver specific collection of potential sessions.
        /// </summary>
        /// <param name="sessionExportInformation">
        /// The list of export information for which to get the potential sessions.
        /// Typically comes from <see cref="OnCollectTestStandSessionExportInformation(bool, string)"/>.
        /// </param>
        /// <returns>The collection of potential sessions requested.</returns>
        protected virtual IEnumerable<ITestStandPotentialSession> OnCollectPotentialSessionsWithoutAttributeDisplayInformation(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation)
        {
            return DriverOperations.TestStandDriverOperations.CollectPotentialSessions(sessionExportInformation);
        }

        /// <summary>
        /// Driver specific collection of TestStand driver configurations for export.
        /// </summary>
        /// <param name="parameters">Pin centric parameters for the export</param>
        /// <param name="pinsToExportByChannelSource">Mapping of pins to export, per channel source.</param>
        protected virtual IEnumerable<TestStandDriverConfiguration> OnCollectDriverConfigurations(TestStandPinCentricExportParameters parameters, IReadOnlyDictionary<string, IEnumerable<string>> pinsToExportByChannelSource)
        {
            return DriverOperations.TestStandDriverOperations.CollectDriverConfigurations(parameters, pinsToExportByChannelSource);
        }

        /// <summary>
        /// Collects the active instrument sessions from the driver operations.
        /// </summary>
        public IEnumerable<ITestStandActiveSessionInformation> CollectActiveSessionInformation()
        {
            return DriverOperations.TestStandDriverOperations.CollectActiveSessionInformation();
        }

        #endregion

        /// <summary>
        /// Gets the attributes that are to be collected for the export operations.
        /// </summary>
        /// <returns> The list of attributes to be collected for the export operation.</returns>
        protected virtual IEnumerable<IAttributeDisplayInformation> CollectSessionAttributesForTestStandExport()
        {
           return Enumerable.Empty<IAttributeDisplayInformation>();
        }

        /// <summary>
        /// Gets pin mapped channels that should export
        /// </summary>
        protected virtual IEnumerable<IChannel> PinMappedChannelsForExport
        {
            get
            {
                // Only channels with a non-empty pin name count as pin-mapped; channels with a
                // null or empty pin are never exported.
                return Memento.HardwareChannels.Where(channel => !string.IsNullOrEmpty(channel.PinSiteConfiguration.Pin.CurrentValue));
            }
        }

        private void PopulateAttributeDisplayInformationForPotentialSessions(IEnumerable<ITestStandPotentialSession> potentialSessions)
        {
            foreach (var session in potentialSessions)
            {
                // Collect the source names of the channels in each session.
                var sourceNamesForAttributeCollection = new List<string>();
                if (session.SessionChannels.Any())
                {
                    // Only the first channel is checked: when it is fully qualified, all names are
                    // used as they are; otherwise each name is combined with the resource name to
                    // form a source name. Mixed forms in one session are not handled separately.
                    sourceNamesForAttributeCollection.AddRange(session.SessionChannels.FirstOrDefault().IsChannelNameFullyQualified()
                        ? session.SessionChannels
                        : session.SessionChannels.Select(channel => session.ResourceName.GetSourceNameForDeviceNameAndChannelName(channel)));
                }

                // A session without channels still gets the session-level and non-channel
                // attributes, because only the channel filter depends on the source names.
                session.AttributeDisplayInformation = CollectAttributesForTestStandExport(sourceNamesForAttributeCollection);
            }
        }

        private IReadOnlyCollection<IAttributeDisplayInformation> CollectAttributesForTestStandExport(IEnumerable<string> sourceNames)
        {
            var textLine = new List<IAttributeDisplayInformation>();
            // Order of the result: session attributes first, then non-channel sources, then the
            // hardware channels that belong to this session.
            textLine.AddRange(CollectSessionAttributesForTestStandExport());

            // Collect all the attributes from the attribute sources
            var attributeSources = Memento.AttributeSources.OfType<ITestStandAttributeDisplayInformationSource>();
            // Channel sources are left out here so that channel attributes are added only for
            // channels in the session, in the loop below.
            foreach (var source in attributeSources.NotOfType<IChannel, ITestStandAttributeDisplayInformationSource>())
            {
                textLine.AddRange(source.CollectAttributesForTestStandExport());
            }
            // Collect all the attributes from channels that belong to the task
            foreach (var source in attributeSources.OfType<IHardwareChannel>().Where(source => sourceNames.Contains(source.Source.CurrentValue)))
            {
                textLine.AddRange(source.CollectAttributesForTestStandExport());
            }
            return textLine;
        }
    }
}
