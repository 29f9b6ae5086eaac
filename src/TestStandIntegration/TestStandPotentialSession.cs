/*
 * Holds the settings for one instrument session that could be exported to TestStand, and turns
 * them into a configuration tree. The constructor checks that every reference argument is non-null
 * and stores the values. Driver name, resource name, location, model name and description come
 * from the session export information rather than from their own parameters.
 * AttributeDisplayInformation starts empty and is the only settable property, so callers fill it
 * after construction and before calling ToConfiguration. ToConfiguration reads every property into
 * fixed-name elements and then appends the caller's additional configuration elements.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NationalInstruments.InstrumentFramework.TestStandIntegration.Internal;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    [DebuggerDisplay("DriverName = {DriverName}, ResourceName = {ResourceName}, ChannelString = {ChannelString}")]
    public sealed class TestStandPotentialSession : ITestStandPotentialSession
    {
        /// <summary>
        /// The panel type, instrument identifier and CXP flag are value types, so they take part in
        /// no null check; every other argument must be non-null.
        /// </summary>
        public TestStandPotentialSession(PanelType panelType, string instrumentType, int instrumentIdentifier, string driverVersion, string runtimeRegistryKeyLocation,
            string channelString, IEnumerable<string> sessionChannels, IEnumerable<string> enabledChannels, string driverOptionString, byte[] driverConfiguration,
            IEnumerable<IConfigurationElement> additionalConfigurationElements, ITestStandSessionExportInformation sessionExportInformation, bool isCxpSession)
        {
            // Any null reference argument fails here, before a single property is assigned, so an
            // object is never left half-built.
            Verifier.VerifyArgumentIsNotNull(instrumentType, nameof(instrumentType));
            Verifier.VerifyArgumentIsNotNull(driverVersion, nameof(driverVersion));
            Verifier.VerifyArgumentIsNotNull(runtimeRegistryKeyLocation, nameof(runtimeRegistryKeyLocation));
            Verifier.VerifyArgumentIsNotNull(channelString, nameof(channelString));
            Verifier.VerifyArgumentIsNotNull(sessionChannels, nameof(sessionChannels));
            Verifier.VerifyArgumentIsNotNull(enabledChannels, nameof(enabledChannels));
            Verifier.VerifyArgumentIsNotNull(driverOptionString, nameof(driverOptionString));
            Verifier.VerifyArgumentIsNotNull(driverConfiguration, nameof(driverConfiguration));
            Verifier.VerifyArgumentIsNotNull(additionalConfigurationElements, nameof(additionalConfigurationElements));
            // Only the export information object itself is checked; the five strings read from it
            // below are stored even if they are null.
            Verifier.VerifyArgumentIsNotNull(sessionExportInformation, nameof(sessionExportInformation));

            PanelType = panelType;
            InstrumentType = instrumentType;
            InstrumentIdentifier = instrumentIdentifier;
            // These values are read from sessionExportInformation once, here, and the object
            // itself is not kept.
            DriverName = sessionExportInformation.DriverName;
            DriverVersion = driverVersion;
            ResourceName = sessionExportInformation.ResourceName;
            RuntimeRegistryKeyLocation = runtimeRegistryKeyLocation;
            ChannelString = channelString;
            // The channel sequences are kept as given and not copied into a list, so a lazy
            // sequence is evaluated again each time ToConfiguration reads it.
            SessionChannels = sessionChannels;
            EnabledChannels = enabledChannels;
            DriverOptionString = driverOptionString;
            DriverConfiguration = driverConfiguration;
            AdditionalConfigurationElements = additionalConfigurationElements;
            // Starts empty so that ToConfiguration writes an empty AttributeList when no caller
            // has set attributes.
            AttributeDisplayInformation = Enumerable.Empty<IAttributeDisplayInformation>();
            Location = sessionExportInformation.Location;
            ModelName = sessionExportInformation.ModelName;
            SessionDescription = sessionExportInformation.Description;
            IsCxpSession = isCxpSession;
        }

        public PanelType PanelType { get; }

        public string InstrumentType { get; }

        public int InstrumentIdentifier { get; }

        public string DriverName { get; }

        public string DriverVersion { get; }

        public string ResourceName { get; }

        public string ModelName { get; }

        public string RuntimeRegistryKeyLocation { get; }

        public string Location { get; }

        public string ChannelString { get; }

        public IEnumerable<string> SessionChannels { get; }

        public IEnumerable<string> EnabledChannels { get; }

        public string DriverOptionString { get; }

        public byte[] DriverConfiguration { get; }

        public IEnumerable<IConfigurationElement> AdditionalConfigurationElements { get; }

        /// <summary>
        /// The setter has no null check; a null value makes the Select in ToConfiguration throw.
        /// </summary>
        public IEnumerable<IAttributeDisplayInformation> AttributeDisplayInformation { get; set; }

        public string SessionDescription { get; }

        public bool IsCxpSession { get; }

        /// <summary>
        /// Builds one container with 17 named elements in a fixed order, followed by
        /// AdditionalConfigurationElements in their own order.
        /// </summary>
        public IConfigurationType ToConfiguration()
        {
            // Booleans are written with the invariant culture as "True" or "False". IsCustomPanel
            // is "True" only for PanelType.CustomPanel. The registry key location is stored under
            // the name "RuntimeRegistryLocation". The raw DriverConfiguration bytes are decoded as
            // UTF-8, so the bytes 0x41 0x42 become "AB". Each attribute contributes its own
            // ToConfiguration result to AttributeList. Concat adds the additional elements after
            // the built-in ones without checking for names that repeat.
            return new ConfigurationContainerValue(new[]
                {
                    new ConfigurationElement(
                        "IsCustomPanel",
                        new ConfigurationSingleValue((PanelType == PanelType.CustomPanel).ToString(System.Globalization.CultureInfo.InvariantCulture))),
                    new ConfigurationElement(
                        "SessionDescription",
                        new ConfigurationSingleValue(SessionDescription)),
                    new ConfigurationElement(
                        "InstrumentType",
                        new ConfigurationSingleValue(InstrumentType)),
                    new ConfigurationElement(
                        "InstrumentIdentifier",
                        new ConfigurationSingleValue(InstrumentIdentifier.ToString())),
                    new ConfigurationElement(
                        "DriverName",
                        new ConfigurationSingleValue(DriverName)),
                    new ConfigurationElement(
                        "DriverVersion",
                        new ConfigurationSingleValue(DriverVersion)),
                    new ConfigurationElement(
                        "ResourceName",
                        new ConfigurationSingleValue(ResourceName)),
                    new ConfigurationElement(
                        "RuntimeRegistryLocation",
                        new ConfigurationSingleValue(RuntimeRegistryKeyLocation)),
                    new ConfigurationElement(
                        "ModelName",
                        new ConfigurationSingleValue(ModelName)),
                    new ConfigurationElement(
                        "Location",
                        new ConfigurationSingleValue(Location)),
                    new ConfigurationElement(
                        "ChannelString",
                        new ConfigurationSingleValue(ChannelString)),
                    new ConfigurationElement(
                        "IsCxpSession",
                        new ConfigurationSingleValue(IsCxpSession.ToString(System.Globalization.CultureInfo.InvariantCulture))),
                    new ConfigurationElement(
                        "SessionChannels",
                        new ConfigurationCollectionValue(SessionChannels.Select(sessionChannel => new ConfigurationSingleValue(sessionChannel)))),
                    new ConfigurationElement(
                        "EnabledChannels",
                        new ConfigurationCollectionValue(EnabledChannels.Select(enabledChannel => new ConfigurationSingleValue(enabledChannel)))),
                    new ConfigurationElement(
                        "DriverOptionString",
                        new ConfigurationSingleValue(DriverOptionString)),
                    new ConfigurationElement(
                        "DriverConfiguration",
                        new ConfigurationSingleValue(System.Text.Encoding.UTF8.GetString(DriverConfiguration))),
                    new ConfigurationElement(
                        "AttributeList",
                        new ConfigurationCollectionValue(AttributeDisplayInformation.Select(attribute => attribute.ToConfiguration())))
                }
                .Concat(AdditionalConfigurationElements));
        }
    }
}
