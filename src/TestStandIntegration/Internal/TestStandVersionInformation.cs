using System;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration.Internal
{
    internal sealed class TestStandVersionInformation
    {
        /// <summary>
        /// Version is the file format written; oldestCompatibleVersion is the oldest format version
        /// this file stays compatible with.
        /// </summary>
        public TestStandVersionInformation(string applicationName, Version applicationVersion, Version version, Version oldestCompatibleVersion)
        {
            ApplicationName = applicationName;
            ApplicationVersion = applicationVersion;
            Version = version;
            OldestCompatibleVersion = oldestCompatibleVersion;
        }

        public string ApplicationName { get; }
        public Version ApplicationVersion { get; }
        public Version Version { get; }
        public Version OldestCompatibleVersion { get; }

        /// <summary>
        /// A null ApplicationVersion, Version or OldestCompatibleVersion throws a
        /// NullReferenceException here.
        /// </summary>
        public IConfigurationType ToConfiguration()
        {
            return new ConfigurationContainerValue(new IConfigurationElement[]
            {
                new ConfigurationElement("ApplicationName", new ConfigurationSingleValue(ApplicationName)),
                new ConfigurationElement("ApplicationVersion", new ConfigurationSingleValue(ApplicationVersion.ToString())),
                new ConfigurationElement("Version", new ConfigurationSingleValue(Version.ToString())),
                new ConfigurationElement("OldestCompatibleVersion", new ConfigurationSingleValue(OldestCompatibleVersion.ToString())),
            });
        }
    }
}
