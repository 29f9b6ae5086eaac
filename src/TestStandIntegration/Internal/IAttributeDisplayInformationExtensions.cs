/*
 * Converts an attribute's display information into a configuration container of four string
 * elements: FullName, FormattedCurrentValue, IsChannelBased and Channel. The boolean is written
 * through bool.ToString as "True" or "False", and the JSON writer renders the container as a
 * nested object.
 */
namespace NationalInstruments.InstrumentFramework.TestStandIntegration.Internal
{
    internal static class IAttributeDisplayInformationExtensions
    {
        public static IConfigurationType ToConfiguration(this IAttributeDisplayInformation attribute)
        {
            return new ConfigurationContainerValue(new IConfigurationElement[]
            {
                new ConfigurationElement("FullName", new ConfigurationSingleValue(attribute.FullName)),
                new ConfigurationElement("FormattedCurrentValue", new ConfigurationSingleValue(attribute.FormattedCurrentValue)),
                new ConfigurationElement("IsChannelBased", new ConfigurationSingleValue(attribute.IsChannelBased.ToString())),
                new ConfigurationElement("Channel", new ConfigurationSingleValue(attribute.Channel)),
            });
        }
    }
}
