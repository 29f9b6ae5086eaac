namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Base representation of configuration types that are used to exchange configuration data through TestStand.
    /// </summary>
    /// <seealso href="NationalInstruments.InstrumentFramework.TestStandIntegration.IConfigurationType"/>
    public abstract class BaseConfigurationType : IConfigurationType
    {
        /// <summary>
        /// Constructs a new configuration type.
        /// </summary>
        /// <param name="configurationType">The type of configuration.</param>
        protected BaseConfigurationType(ConfigurationType configurationType)
        {
            // Fixed when the object is built. Derived types choose the kind of configuration
            // through this constructor.
            ConfigurationType = configurationType;
        }

        /// <summary>
        /// Gets the base type of configuration.
        /// </summary>
        public ConfigurationType ConfigurationType { get; }
    }
}
