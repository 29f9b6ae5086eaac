using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Implements the ITestStandIntegrationOperations interface.
    /// </summary>
    public sealed class TestStandIntegrationOperations : ITestStandIntegrationOperations
    {
        private readonly CollectPotentialSessionsDelegate _collectPotentialSessionsDelegate;
        private readonly GetPinAttributesForExportToTestStandDelegate _getPinAttributesForExportToTestStandDelegate;
        private readonly GetSessionAttributesForExportToTestStandDelegate _getSessionAttributesForExportToTestStandDelegate;
        private readonly CollectActiveSessionInformationDelegate _collectActiveSessionInformationDelegate;
        private readonly GetDeviceChannelListDelegate _getDeviceChannelListDelegate;
        private readonly IsCxpSessionDelegate _isCxpSessionDelegate;

        /// <summary>Function for collecting driver configuration.</summary>
        /// <param name="host">A host for composition.</param>
        /// <param name="sessionExportInformation">The information about sessions to be exported. Obtained by <see cref="ITestStandIntegrationOperations.CollectActiveSessionInformation">CollectActiveSessionInformation</see> and <see cref="ITestStandIntegrationOperationsProvider.CollectTestStandSessionExportInformation">CollectTestStandSessionExportInformation</see>.</param>
        /// <returns>Collection of TestStand driver configurations.</returns>
        public delegate IEnumerable<TestStandDriverConfiguration> CollectDriverConfigurationsDelegate(ICompositionHost host, IEnumerable<ITestStandSessionExportInformation> sessionExportInformation);

        /// <summary>Function for collecting the information about the potential sessions.</summary>
        /// <param name="sessionExportInformation">The information about the sessions to be exported. Obtained by <see cref="ITestStandIntegrationOperations.CollectActiveSessionInformation"/> and <see cref="ITestStandIntegrationOperationsProvider.CollectTestStandSessionExportInformation"/>.</param>
        /// <returns>Collection of the information about the potential sessions.</returns>
        public delegate IEnumerable<ITestStandPotentialSession> CollectPotentialSessionsDelegate(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation);

        /// <summary>Function for collecting the information about the active sessions.</summary>
        /// <returns>Collection of the information about the active sessions.</returns>
        public delegate IEnumerable<ITestStandActiveSessionInformation> CollectActiveSessionInformationDelegate();

        /// <summary>Function for getting session's device channel list.</summary>
        /// <param name="sessionSources">The collection of session's sources.</param>
        /// <returns>Collection of session's device channels.</returns>
        public delegate IEnumerable<string> GetDeviceChannelListDelegate(IEnumerable<string> sessionSources);

        /// <summary>Function for getting pin's attribute list.</summary>
        /// <param name="pinName">The name of the pin.</param>
        /// <param name="site">The site number.</param>
        /// <param name="sessionInformation">The exported session information.</param>
        /// <returns>List of attributes for the pin of the exported session.</returns>
        public delegate IList<TestStandAttribute> GetPinAttributesForExportToTestStandDelegate(string pinName, int site, ITestStandSessionExportInformation sessionInformation);

        /// <summary>Function for getting session's attribute list.</summary>
        /// <param name="sessionInformation">The exported session information.</param>
        /// <returns>List of attributes of the exported session.</returns>
        public delegate IList<TestStandAttribute> GetSessionAttributesForExportToTestStandDelegate(ITestStandSessionExportInformation sessionInformation);

        /// <summary>Function for determining if the driver session is a CXP session or not.</summary>
        /// <param name="sessionSources">A list of IVI session sources.</param>
        /// <returns>Boolean if session is CXP or not.</returns>
        public delegate bool IsCxpSessionDelegate(IEnumerable<string> sessionSources);

        /// <summary>
        /// Initializes a new instance of the <see cref="TestStandIntegrationOperations" /> class.
        /// </summary>
        /// <param name="isIntegrationSupported">True if export to TestStand is supported.</param>
        /// <param name="instrumentType">Type of the instrument.</param>
        /// <param name="driverName">Name of the driver.</param>
        /// <param name="driverVersion">Version of the driver.</param>
        /// <param name="collectPotentialSessionsDelegate">Delegate providing information about potential sessions.</param>
        /// <param name="getPinAttributesForExportToTestStandDelegate">Delegate providing pin attribute list for TestStand export.</param>
        /// <param name="getSessionAttributesForExportToTestStandDelegate">Delegate providing session attribute list for TestStand export.</param>
        /// <param name="getDeviceChannelListDelegate">Delegate providing device channel list from session sources.</param>
        /// <param name="collectActiveSessionInformationDelegate">Optional delegate collecting active session information.
        /// It is used only when driver has .NET API.</param>
        /// <param name="isCxpSessionDelegate">Optional delegate providing CXP session information.</param>
        public TestStandIntegrationOperations(
            bool isIntegrationSupported,
            string instrumentType,
            string driverName,
            string driverVersion,
            CollectPotentialSessionsDelegate collectPotentialSessionsDelegate,
            GetPinAttributesForExportToTestStandDelegate getPinAttributesForExportToTestStandDelegate,
            GetSessionAttributesForExportToTestStandDelegate getSessionAttributesForExportToTestStandDelegate,
            GetDeviceChannelListDelegate getDeviceChannelListDelegate,
            CollectActiveSessionInformationDelegate collectActiveSessionInformationDelegate = null,
            IsCxpSessionDelegate isCxpSessionDelegate = null)
        {
            Verifier.VerifyArgumentIsNotNull(instrumentType, nameof(instrumentType));
            Verifier.VerifyArgumentIsNotNull(driverName, nameof(driverName));

            // No method to validate driverName and driverVersion since InstrumentFramework does not have a complete list of driver informatiom and driver versions
            Verifier.VerifyArgumentIsNotNull(driverVersion, nameof(driverVersion));

            IsIntegrationSupported = isIntegrationSupported;
            InstrumentType = instrumentType;
            DriverName = driverName;
            DriverVersion = driverVersion;
            // Missing delegates are replaced by ones returning empty results, so later calls never
            // need a null check.
            _collectPotentialSessionsDelegate = collectPotentialSessionsDelegate ?? CreateEmptyPotentialSessions;
            _getPinAttributesForExportToTestStandDelegate = getPinAttributesForExportToTestStandDelegate ?? CreateEmptyPinAttributes;
            _getSessionAttributesForExportToTestStandDelegate = getSessionAttributesForExportToTestStandDelegate ?? CreateEmptySessionAttributes;
            _collectActiveSessionInformationDelegate = collectActiveSessionInformationDelegate ?? CollectActiveSessionInformationNoOp;
            _getDeviceChannelListDelegate = getDeviceChannelListDelegate ?? CreateEmptyDeviceChannelList;
            // With no CXP delegate every session is treated as non-CXP, so its resource name is
            // used as the instrument name.
            _isCxpSessionDelegate = isCxpSessionDelegate ?? (sessionSources => false);
        }

        /// <summary>
        /// Gets true if integration with TestStand is supported otherwise false.
        /// </summary>
        public bool IsIntegrationSupported
        {
            get;
        }

        /// <summary>
        /// Gets the name of the instrument type.
        /// </summary>
        public string InstrumentType
        {
            get;
        }

        /// <summary>
        /// Gets the driver name.
        /// </summary>
        public string DriverName
        {
            get;
        }

        /// <summary>
        /// Gets the driver version.
        /// </summary>
        public string DriverVersion
        {
            get;
        }

        /// <summary>
        /// Collect active session information without doing any work (Used in cases where session is not from .NET IVI driver).
        /// </summary>
        /// <returns>Empty collection.</returns>
        public static IEnumerable<ITestStandActiveSessionInformation> CollectActiveSessionInformationNoOp()
        {
            return CreateEmptyActiveSessionInformations();
        }

        /// <inheritdoc/>
        public IEnumerable<ITestStandPotentialSession> CollectPotentialSessions(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation)
        {
            return _collectPotentialSessionsDelegate(sessionExportInformation);
        }

        /// <inheritdoc/>
        public IEnumerable<TestStandDriverConfiguration> CollectDriverConfigurations(ICompositionHost host, IEnumerable<ITestStandSessionExportInformation> sessionExportInformation)
        {
            var pinConfigurations = new List<TestStandPinConfiguration>();
            var sessionConfigurations = new List<TestStandSessionConfiguration>();
            var sessionIndex = 0;
            // Sessions are numbered in enumeration order; the same index links a session's pin
            // entries to its session entry.
            foreach (var sessionInformation in sessionExportInformation)
            {
                bool isCxp = _isCxpSessionDelegate(sessionInformation.Sources);
                // A CXP session has no single instrument; the name is taken from each channel
                // instead, and stays null until one is parsed.
                string instrumentName = isCxp ? null : sessionInformation.ResourceName;
                foreach (var channelName in _getDeviceChannelListDelegate(sessionInformation.Sources))
                {
                    // Channel format is InstrumentName/ChannelString or ChannelString
                    string channel = ParseFullyQualifiedChannel(channelName, out var instrument);
                    if (isCxp)
                    {
                        // For CXP the instrument comes from the channel prefix, so an unqualified
                        // channel sets it to null and then matches only pins with a null
                        // instrument name.
                        instrumentName = instrument;
                    }

                    // Only connections that include site 0 are exported; the pin map is fetched
                    // again for every channel.
                    var applicablePins = from pinName in PinMapServiceHelpers.GetActivePinMapService(host).Connections
                                         where pinName.SiteNumbers.Contains(0)
                                         select pinName;
                    foreach (var applicablePin in applicablePins)
                    {
                        bool isExpectedInstrument = instrumentName == applicablePin.Instrument.Name;
                        bool isExpectedChannel = channel == applicablePin.Channel;
                        if (isExpectedInstrument && isExpectedChannel)
                        {
                            // The pin's attributes are requested for its first listed site number,
                            // which need not be site 0.
                            pinConfigurations.Add(new TestStandPinConfiguration(
                                applicablePin.Pin.Name,
                                sessionIndex.ToString(CultureInfo.InvariantCulture),
                                _getPinAttributesForExportToTestStandDelegate(applicablePin.Pin.Name, applicablePin.SiteNumbers.First(), sessionInformation)));
                        }
                    }
                }

                sessionConfigurations.Add(new TestStandSessionConfiguration(
                    sessionIndex.ToString(CultureInfo.InvariantCulture),
                    _getSessionAttributesForExportToTestStandDelegate(sessionInformation)));
                ++sessionIndex;
            }

            // All sessions produce a single driver configuration named after this driver.
            return new[]
            {
                new TestStandDriverConfiguration(
                    DriverName,
                    pinConfigurations,
                    sessionConfigurations)
            };
        }

        /// <inheritdoc />
        public IEnumerable<ITestStandActiveSessionInformation> CollectActiveSessionInformation()
        {
            return _collectActiveSessionInformationDelegate();
        }

        private static IEnumerable<ITestStandPotentialSession> CreateEmptyPotentialSessions(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation)
        {
            return Enumerable.Empty<ITestStandPotentialSession>();
        }

        private static IList<TestStandAttribute> CreateEmptyPinAttributes(string pinName, int site, ITestStandSessionExportInformation sessionInformation)
        {
            return new List<TestStandAttribute>();
        }

        private static IList<TestStandAttribute> CreateEmptySessionAttributes(ITestStandSessionExportInformation sessionInformation)
        {
            return new List<TestStandAttribute>();
        }

        private static IEnumerable<ITestStandActiveSessionInformation> CreateEmptyActiveSessionInformations()
        {
            return Enumerable.Empty<ITestStandActiveSessionInformation>();
        }

        private static IEnumerable<string> CreateEmptyDeviceChannelList(IEnumerable<string> sessionSources)
        {
            return Enumerable.Empty<string>();
        }

        private static string ParseFullyQualifiedChannel(string channelString, out string instrumentName)
        {
            // Each part is trimmed, so "Dev1 / 0" gives instrument "Dev1" and channel "0".
            string[] parts = channelString.Split('/')
                .Select(part => part.Trim()).ToArray();

            if (parts.Length == 2)
            {
                instrumentName = parts.First();
            }
            else if (parts.Length == 1)
            {
                instrumentName = null;
            }
            else
            {
                // More than one '/' cannot be split into instrument and channel and is rejected.
                throw new ArgumentException("Invalid channel name " + channelString);
            }

            return parts.Last();
        }
    }
}
