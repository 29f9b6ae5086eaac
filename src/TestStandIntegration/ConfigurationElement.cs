using System.Diagnostics;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Represents configuration data, to be used in testStandIntegrationOperation.
    /// </summary>
    [DebuggerDisplay(@"Name = {Name}, Value = \{{Value}\}")]
    public sealed class ConfigurationElement : IConfigurationElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationElement" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The configuration value type.</param>
        public ConfigurationElement(string name, IConfigurationType value)
        {
            // Both name and value are required, so every element carries a name and a typed value.
            Verifier.VerifyArgumentIsNotNull(name, nameof(name));
            Verifier.VerifyArgumentIsNotNull(value, nameof(value));

            Name = name;
            Value = value;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get;  }

        /// <summary>
        /// Gets the value type.
        /// </summary>
        public IConfigurationType Value { get; }
    }
}
