using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// The configuration that a driver plug-in exports for a pin-centric TestStand configuration file: the
    /// plug-in's identifier and the configuration items the plug-in reads back in TestStand.
    /// </summary>
    public sealed class TestStandDriverConfiguration
    {
        /// <summary>
        /// Constructs a driver configuration.
        /// </summary>
        /// <param name="pluginId">The identifier of the plug-in that reads the configuration.</param>
        /// <param name="configurations">The configuration items, for example one per pin or per session.</param>
        public TestStandDriverConfiguration(string pluginId, IEnumerable<IConfigurationType> configurations)
        {
            Verifier.VerifyArgumentIsNotNullOrEmpty(pluginId, nameof(pluginId));
            Verifier.VerifyArgumentIsNotNull(configurations, nameof(configurations));
            PluginId = pluginId;
            Configurations = configurations.ToList();
        }

        /// <summary>
        /// Gets the identifier of the plug-in that reads the configuration.
        /// </summary>
        public string PluginId { get; }

        /// <summary>
        /// Gets the configuration items.
        /// </summary>
        public IReadOnlyList<IConfigurationType> Configurations { get; }

        /// <summary>
        /// Merges configurations of the same plug-in into one that holds all their items, in order.
        /// </summary>
        /// <param name="driverConfigurations">The configurations to merge; at least one.</param>
        public static TestStandDriverConfiguration Merge(IEnumerable<TestStandDriverConfiguration> driverConfigurations)
        {
            var configurations = driverConfigurations.ToList();
            Verifier.VerifyArgument(configurations.Count, configurations.Count > 0, nameof(driverConfigurations), "There is no configuration to merge.");
            var pluginId = configurations[0].PluginId;
            Verifier.VerifyArgument(pluginId, configurations.All(configuration => configuration.PluginId == pluginId), nameof(driverConfigurations), "Only configurations of one plug-in can be merged.");
            return new TestStandDriverConfiguration(pluginId, configurations.SelectMany(configuration => configuration.Configurations));
        }

        /// <summary>
        /// Merges this configuration with others of the same plug-in.
        /// </summary>
        /// <param name="driverConfigurations">The configurations to merge after this one.</param>
        public TestStandDriverConfiguration MergeWith(IEnumerable<TestStandDriverConfiguration> driverConfigurations)
        {
            return Merge(new[] { this }.Concat(driverConfigurations));
        }

        /// <summary>
        /// Gets the element that represents this configuration in a .measconfig file.
        /// </summary>
        public IConfigurationType ToConfiguration()
        {
            return new ConfigurationContainerValue(new IConfigurationElement[]
            {
                new ConfigurationElement("PluginIdentifier", new ConfigurationSingleValue(PluginId)),
                new ConfigurationElement("Configurations", new ConfigurationCollectionValue(Configurations)),
            });
        }
    }
}
