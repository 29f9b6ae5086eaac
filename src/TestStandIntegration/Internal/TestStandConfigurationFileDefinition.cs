/*
 * Builds the configuration-element tree that describes an exported TestStand configuration file: a
 * plugin identifier, a count and list of potential sessions with their fields and attributes,
 * version information, a timestamp, and the file's name, extension and content. Sessions reach the
 * tree only through the private list, which the background work item from
 * TryGetWorkItemToAddDriverConfigurations appends to and ClearDriverConfiguration empties.
 * TestStandConfigurationElementList rebuilds the whole tree from that list on every read. So the
 * work item must have run before the list is read, or the output has zero potential sessions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using NationalInstruments.Composition;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration.Internal
{
    /// <summary>
    /// Defines file containing session exports configurations that TestStand plugin can read.
    /// </summary>
    internal sealed class TestStandConfigurationFileDefinition : IConfigurationFileDefinition
    {
        // This version is used to specify the overall format version of the exported files
        private static readonly Version _fileDefinitionCanonicalVersion = new Version(1, 1, 0, 0);

        // The oldest format version the exported files remain compatible with.
        private static readonly Version _fileDefinitionMinimumSupportedVersion = new Version(1, 1, 0, 0);
        private const int VersionToStringFieldCount = 4;
        private readonly TestStandVersionInformation _versionInformation;
        /// <summary>
        /// Holds the sessions gathered by earlier work items. It is appended to, never replaced,
        /// and it lives as long as this definition or until ClearDriverConfiguration runs.
        /// </summary>
        private readonly IList<ITestStandPotentialSession> _potentialSessions = new List<ITestStandPotentialSession>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TestStandConfigurationFileDefinition"/> class.
        /// </summary>
        /// <param name="fileName">The filename of the exported file with no extension.</param>
        /// <param name="fileExtension">The extension of the exported file.</param>
        /// <param name="fileContent">The xml file content.</param>
        public TestStandConfigurationFileDefinition(
            string fileName,
            string fileExtension,
            string fileContent)
        {
            Verifier.VerifyArgumentIsNotNull(fileName, nameof(fileName));
            Verifier.VerifyArgumentIsNotNull(fileExtension, nameof(fileExtension));
            Verifier.VerifyArgumentIsNotNull(fileContent, nameof(fileContent));

            // ApplicationName is read from this object, but the Version and
            // OldestCompatibleVersion elements are written straight from the two static fields.
            _versionInformation = new TestStandVersionInformation("InstrumentStudio", null, _fileDefinitionCanonicalVersion, _fileDefinitionMinimumSupportedVersion);

            FileName = fileName;
            FileExtension = fileExtension;
            FileContent = fileContent;
        }

        /// <inheritdoc />
        public string ApplicationName => _versionInformation.ApplicationName;

        /// <inheritdoc />
        public string FileName
        {
            get;
        }

        /// <inheritdoc />
        public string FileExtension
        {
            get;
        }

        /// <inheritdoc />
        public string FileContent
        {
            get;
        }

        /// <inheritdoc />
        public IEnumerable<IConfigurationElement> TestStandConfigurationElementList
        {
            // Each read builds new element objects and a new Timestamp, so two reads can differ
            // even when the session list has not changed.
            get { return CreateTestStandConfigurationElementList(); }
        }

        /// <inheritdoc/>
        public void ClearDriverConfiguration()
        {
            // After this, reads report PotentialSessionsCount as 0 until another work item adds
            // sessions.
            _potentialSessions.Clear();
        }

        /// <inheritdoc/>
        public bool TryGetWorkItemToAddDriverConfigurations(ICompositionHost host, ITestStandIntegrationOperationsProvider testStandIntegrationOperationsProvider, out WorkItem workItem)
        {
            Verifier.VerifyArgumentIsNotNull(testStandIntegrationOperationsProvider, nameof(testStandIntegrationOperationsProvider));
            var testStandIntegrationOperations = testStandIntegrationOperationsProvider.TestStandIntegrationOperations;
            // When integration is unsupported, nothing is collected and the caller gets false, but
            // workItem is still assigned.
            if (!testStandIntegrationOperations.IsIntegrationSupported)
            {
                workItem = WorkItem.CreateBackgroundWorkItem(() => { });  // No-op work item to allow logic relying on WorkItem to work properly.
                return false;
            }

            // The collection below runs only when the returned work item executes, not during this
            // call. Returning true means only that a work item was scheduled to be built, not that
            // any session was found.
            workItem = WorkItem.CreateBackgroundWorkItem(() =>
            {
                // Holding the provider's synchronization object keeps this collection from running
                // alongside other code that locks the same object.
                lock (testStandIntegrationOperationsProvider.SynchronizationOperationsObject)
                {
                    var sessions = testStandIntegrationOperations.CollectActiveSessionInformation();
                    // This is a deferred query, so both Any() and CollectPotentialSessions
                    // enumerate the provider's result separately.
                    var sessionsToBeExported = testStandIntegrationOperationsProvider
                        .CollectTestStandSessionExportInformation(sessions)
                        .Where(a => a.CanExport);

                    // If no session can be exported, the work item finishes without touching the
                    // private list.
                    if (sessionsToBeExported.Any())
                    {
                        var potentialSessions = testStandIntegrationOperations.CollectPotentialSessions(sessionsToBeExported);
                        foreach (var session in potentialSessions)
                        {
                            IEnumerable<string> sessionChannels;
                            // Only the first channel is checked. If it is fully qualified, every
                            // channel is used as given. Otherwise every channel is turned into a
                            // source name from the session's ResourceName and that channel.
                            if (session.SessionChannels.FirstOrDefault().IsChannelNameFullyQualified())
                            {
                                sessionChannels = session.SessionChannels;
                            }
                            else
                            {
                                sessionChannels = session.SessionChannels.Select(channel => session.ResourceName.GetSourceNameForDeviceNameAndChannelName(channel));
                            }

                            // The attributes are stored on the session object itself, and
                            // CreateTestStandConfigurationElement later writes them out under
                            // AttributeList.
                            session.AttributeDisplayInformation = testStandIntegrationOperationsProvider.CollectAttributesForTestStandExport(sessionChannels);
                        }

                        // The sessions are added to what is already there, so running two work
                        // items without clearing in between lists the same sessions twice and
                        // doubles PotentialSessionsCount.
                        EnumerableHelper.AddRange(_potentialSessions, potentialSessions);
                    }
                }
            });

            return true;
        }

        private static IConfigurationContainerValue CreateTestStandConfigurationElement(ITestStandPotentialSession potentialSession)
        {
            Verifier.VerifyArgumentIsNotNull(potentialSession, nameof(potentialSession));
            var potentialSessionElement = new ConfigurationContainerValue();

            // SessionChannels and EnabledChannels become two separate collections. Each keeps its
            // source order, one single value per channel.
            var sessionChannelsCollection = new ConfigurationCollectionValue();
            foreach (var channel in potentialSession.SessionChannels)
            {
                sessionChannelsCollection.AddConfigurationType(new ConfigurationSingleValue(channel));
            }

            var enabledChannelsCollection = new ConfigurationCollectionValue();
            foreach (var enabledChannel in potentialSession.EnabledChannels)
            {
                enabledChannelsCollection.AddConfigurationType(new ConfigurationSingleValue(enabledChannel));
            }

            var isCustomPanel = potentialSession.PanelType == PanelType.CustomPanel;
            // The raw driver configuration bytes are decoded as UTF-8 so they can be stored as a
            // text value.
            var driverConfiguration = Encoding.UTF8.GetString(potentialSession.DriverConfiguration);

            // The elements are written in this fixed order. The Boolean flags use the invariant
            // culture, so they always read "True" or "False".
            potentialSessionElement.AddConfigurationElementList(
                new IConfigurationElement[]
                {
                   new ConfigurationElement("IsCustomPanel", new ConfigurationSingleValue(isCustomPanel.ToString(CultureInfo.InvariantCulture))),
                   new ConfigurationElement("SessionDescription", new ConfigurationSingleValue(potentialSession.SessionDescription)),
                   new ConfigurationElement("InstrumentType", new ConfigurationSingleValue(potentialSession.InstrumentType)),
                   new ConfigurationElement("InstrumentIdentifier", new ConfigurationSingleValue(potentialSession.InstrumentIdentifier.ToString())),
                   new ConfigurationElement("DriverName", new ConfigurationSingleValue(potentialSession.DriverName)),
                   new ConfigurationElement("DriverVersion", new ConfigurationSingleValue(potentialSession.DriverVersion)),
                   new ConfigurationElement("ResourceName", new ConfigurationSingleValue(potentialSession.ResourceName)),
                   new ConfigurationElement("RuntimeRegistryLocation", new ConfigurationSingleValue(potentialSession.RuntimeRegistryKeyLocation)),
                   new ConfigurationElement("ModelName", new ConfigurationSingleValue(potentialSession.ModelName)),
                   new ConfigurationElement("Location", new ConfigurationSingleValue(potentialSession.Location)),
                   new ConfigurationElement("ChannelString", new ConfigurationSingleValue(potentialSession.ChannelString)),
                   new ConfigurationElement("IsCxpSession", new ConfigurationSingleValue(potentialSession.IsCxpSession.ToString(CultureInfo.InvariantCulture))),
                   new ConfigurationElement("SessionChannels", sessionChannelsCollection),
                   new ConfigurationElement("EnabledChannels", enabledChannelsCollection),
                   new ConfigurationElement("DriverOptionString", new ConfigurationSingleValue(potentialSession.DriverOptionString)),
                   new ConfigurationElement("DriverConfiguration", new ConfigurationSingleValue(driverConfiguration)),
                   new ConfigurationElement("AttributeList", CreateAttributeListConfigurationElement(potentialSession.AttributeDisplayInformation))
                });

            // Driver-specific extra elements follow the fixed set inside the same container.
            potentialSessionElement.AddConfigurationElementList(potentialSession.AdditionalConfigurationElements);
            return potentialSessionElement;
        }

        /// <summary>
        /// Produces one container per attribute, in the order given, for the AttributeList element
        /// of a session.
        /// </summary>
        private static IConfigurationCollectionValue CreateAttributeListConfigurationElement(IEnumerable<IAttributeDisplayInformation> attributeList)
        {
            var attributeListElement = new ConfigurationCollectionValue();
            foreach (var attribute in attributeList)
            {
                attributeListElement.AddConfigurationType(CreateAttributeConfigurationElement(attribute));
            }

            return attributeListElement;
        }

        private static IConfigurationContainerValue CreateAttributeConfigurationElement(IAttributeDisplayInformation attribute)
        {
            var attributeElement = new ConfigurationContainerValue();
            // Each attribute records its full name, formatted value, whether it is channel based
            // and its channel. Boolean.ToString yields "True" or "False" here as well.
            attributeElement.AddConfigurationElementList(new IConfigurationElement[]
                {
                    new ConfigurationElement("FullName", new ConfigurationSingleValue(attribute.FullName)),
                    new ConfigurationElement("FormattedCurrentValue", new ConfigurationSingleValue(attribute.FormattedCurrentValue)),
                    new ConfigurationElement("IsChannelBased", new ConfigurationSingleValue(attribute.IsChannelBased.ToString())),
                    new ConfigurationElement("Channel", new ConfigurationSingleValue(attribute.Channel)),
                });
            return attributeElement;
        }

        /// <summary>
        /// Only ApplicationName comes from the argument. Both version strings always come from the
        /// static fields, written with all four components.
        /// </summary>
        private static IConfigurationType CreateVersionInformationConfigurationElement(TestStandVersionInformation versionInformation)
        {
            Verifier.VerifyArgumentIsNotNull(versionInformation, nameof(versionInformation));
            var versionInformationElement = new ConfigurationContainerValue();
            versionInformationElement.AddConfigurationElementList(new IConfigurationElement[]
            {
                new ConfigurationElement("ApplicationName", new ConfigurationSingleValue(versionInformation.ApplicationName)),
                new ConfigurationElement("Version", new ConfigurationSingleValue(_fileDefinitionCanonicalVersion.ToString(VersionToStringFieldCount))),
                new ConfigurationElement("OldestCompatibleVersion", new ConfigurationSingleValue(_fileDefinitionMinimumSupportedVersion.ToString(VersionToStringFieldCount))),
            });

            return versionInformationElement;
        }

        /// <summary>
        /// Serializes every session in the private list, in insertion order, into one collection.
        /// </summary>
        private IEnumerable<IConfigurationElement> CreateTestStandConfigurationElementList()
        {
            var potentialSessionsCollection = new ConfigurationCollectionValue();
            foreach (var potentialSession in _potentialSessions)
            {
                potentialSessionsCollection.AddConfigurationType(CreateTestStandConfigurationElement(potentialSession));
            }

            // PotentialSessionsCount is taken from the same list that filled PotentialSessions, so
            // the two agree for a single read. Timestamp uses local time in the invariant
            // culture's general format: month/day/year followed by a 24-hour time.
            return new IConfigurationElement[]
            {
                new ConfigurationElement("PluginIdentifier", new ConfigurationSingleValue("{B6E2A126-04EB-4D58-998D-5C56B28D02F3}")),
                new ConfigurationElement("PotentialSessionsCount", new ConfigurationSingleValue(string.Format("{0}", _potentialSessions.Count))),
                new ConfigurationElement("PotentialSessions", potentialSessionsCollection),
                new ConfigurationElement("VersionInformation", CreateVersionInformationConfigurationElement(_versionInformation)),
                new ConfigurationElement("Timestamp", new ConfigurationSingleValue(DateTime.Now.ToString(CultureInfo.InvariantCulture))),
                new ConfigurationElement("FileName", new ConfigurationSingleValue(FileName)),
                new ConfigurationElement("FileExtension", new ConfigurationSingleValue(FileExtension)),
                new ConfigurationElement("File", new ConfigurationSingleValue(FileContent)),
            };
        }
    }
}
