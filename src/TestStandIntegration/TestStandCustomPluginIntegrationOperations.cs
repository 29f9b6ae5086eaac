using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Provides a concrete implementation of ITestStandIntegrationOperations which helps export a custom plug-in to TestStand.
    /// </summary>
    public sealed class TestStandCustomPluginIntegrationOperations : ITestStandIntegrationOperations
    {
        /// <summary>
        /// Every custom plug-in session is reported with the custom panel hardware type.
        /// </summary>
        private const PanelType CustomPanelType = PanelType.CustomPanel;
        private readonly CreateRuntimeConfigurationDelegate _createRuntimeConfigurationDelegate;

        /// <summary>
        /// Constructs a TestStandCustomPluginIntegrationOperations
        /// </summary>
        /// <param name="pluginDescription">Specifies a brief description for an instance of a plug i.e., "Robot Control Panel".</param>
        /// <param name="pluginLongDescription">Specifies a long description for an instance of a plug in i.e., "This panel helps operate the admin control feature of a robot, which allows the engineer to move the robot arm around."</param>
        /// <param name="panelName">Specifies the name of an instance of plug-in panel.</param>
        /// <param name="createRuntimeConfigurationDelegate">
        /// A delegate method which will be invoked to construct the runtime configuration of a plug-in instance.
        /// For example, you could implement your CreateRuntimeConfiguration() method and pass it to constructor as such:
        /// <![CDATA[
        /// public class RobortControlPanelTestStandCustomPluginIntegrationOperations : TestStandCustomPluginIntegrationOperations
        /// {
        ///     public RobortControlPanelTestStandCustomPluginIntegrationOperations():
        ///     base(pluginDescription: "Robot Control Panel", 
        ///         panelName: "RobotPanel",
        ///         createRuntimeConfigurationDelegate: this.CreateRuntimeConfiguration)
        ///     {}
        /// 
        ///     private string CreateRunTimeConfiguration()
        ///     {
        ///         return "<_RobotName>SCARA Model at Lab 1</_RobotName>"
        ///     }
        /// }
        /// ]]>
        /// RobortControlPanelTestStandCustomPluginIntegrationOperations will expose a user interface for customers to launch the RobotControlPanel in TestStand.
        /// </param>
        public TestStandCustomPluginIntegrationOperations(string pluginDescription,
                                                          string pluginLongDescription,
                                                          string panelName,
                                                          CreateRuntimeConfigurationDelegate createRuntimeConfigurationDelegate)
        {
            Verifier.VerifyArgumentIsNotNullOrEmpty(pluginDescription, nameof(pluginDescription));
            Verifier.VerifyArgumentIsNotNullOrEmpty(pluginLongDescription, nameof(pluginLongDescription));
            Verifier.VerifyArgumentIsNotNullOrEmpty(panelName, nameof(panelName));
            Verifier.VerifyArgumentIsNotNull(createRuntimeConfigurationDelegate, nameof(createRuntimeConfigurationDelegate));
            PluginDescription = pluginDescription;
            PluginLongDescription = pluginLongDescription;
            PanelName = panelName;
            _createRuntimeConfigurationDelegate = createRuntimeConfigurationDelegate;
        }

        public string PluginDescription { get; }
        public string PluginLongDescription { get; }
        public string PanelName { get; }
        public bool IsIntegrationSupported { get; } = true; 

        /// <summary>
        /// Impelements the interface ITestStandIntegrationOperations to build a custom plug-in panel session as a TestStand Potential Session element in the exported TestStand configuration file.
        /// </summary>
        /// <param name="sessionExportInformation">Contains information about current session, which should not be used in a custom plug-in scenario.</param>
        /// <returns>A TestStand Potential Session element with HW Type = "Custom Panel" (PanelType.CustomPanel), Driver Session = "" and True HW Resource = ""</returns>
        public IEnumerable<ITestStandPotentialSession> CollectPotentialSessions(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation)
        {
            // Exactly one potential session is built, and it carries no driver, resource or
            // channel data. The input must not be empty, since First() throws on an empty
            // sequence; the only use of the input is to pass that first element along.
            return new[]
            {
                new TestStandPotentialSession(CustomPanelType,
                                              string.Empty,
                                              TestStandFileDefinition.InstrumentIdentifierCustomPanel,
                                              string.Empty,
                                              string.Empty,
                                              "",
                                              Enumerable.Empty<string>(),
                                              Enumerable.Empty<string>(),
                                              string.Empty,
                                              Array.Empty<byte>(),
                                              CreateAdditionalConfigurationElements(),
                                              sessionExportInformation.First(),
                                              false)
            };
        }

        /// <summary>
        /// Custom panels add no driver configurations in pin-centric export.
        /// </summary>
        IEnumerable<TestStandDriverConfiguration> ITestStandIntegrationOperations.CollectDriverConfigurations(TestStandPinCentricExportParameters parameters)
        {
            return Enumerable.Empty<TestStandDriverConfiguration>();
        }

        /// <summary>
        /// Impelements the interface ITestStandIntegrationOperations to build a custom plug-in as a TestStand Potential Session element in the exported configuration file.
        /// </summary>
        /// <returns> A collection of ITestStandSessionExportInformation which accounts for each occurance of the plug-in. Typically a plug-in panel instance would return a list containing one element describing itself.</returns>
        public IEnumerable<ITestStandSessionExportInformation> CollectTestStandSessionExportInformation()
        {
            // One entry is built from the description alone and holds no further state.
            return new[] { new TestStandSessionExportInformation(PluginDescription) };
        }

        public IReadOnlyCollection<IAttributeDisplayInformation> CollectAttributesForTestStandExport(IEnumerable<string> sourceNames)
        {
            return new IAttributeDisplayInformation[0];
        }

        private static IConfigurationElement CreateConfigurationElement(string key, string value)
        {
            Verifier.VerifyArgumentIsNotNullOrEmpty(key, nameof(key));
            // A null value is stored as an empty string, but the key must be non-empty.
            return new ConfigurationElement(key, new ConfigurationSingleValue(value ?? string.Empty));
        }

        /// <summary>
        /// The runtime configuration delegate is called each time the elements are built, so its
        /// result reflects the state at export time.
        /// </summary>
        private IEnumerable<IConfigurationElement> CreateAdditionalConfigurationElements()
        {
            return new[]
            {
                CreateConfigurationElement("Description", PluginDescription),
                CreateConfigurationElement("LongDescription", PluginLongDescription),
                CreateConfigurationElement("PanelName", PanelName),
                CreateConfigurationElement("PanelRuntimeConfiguration", _createRuntimeConfigurationDelegate() )
            };
        }

        /// <summary>
        /// Custom panels have no pins, so the pin-centric dialog lists no rows for them.
        /// </summary>
        public IReadOnlyDictionary<string, IEnumerable<string>> GetPinsToExportByChannelSource(TestStandPinCentricExportParameters parameters) =>
            ImmutableDictionary<string, IEnumerable<string>>.Empty;

        /// <summary>
        /// Custom panels have no driver sessions, so there are no active sessions.
        /// </summary>
        public IEnumerable<ITestStandActiveSessionInformation> CollectActiveSessionInformation() =>
            Enumerable.Empty<ITestStandActiveSessionInformation>();

        public delegate string CreateRuntimeConfigurationDelegate();
    }
}
