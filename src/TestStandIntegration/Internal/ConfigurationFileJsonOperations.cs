/*
 * Turns a configuration file definition into indented JSON on disk, and reads the "File" entry
 * back out of such a file. WriteFile builds a JObject from the definition's element list.
 * UpdateContainer maps each element by its ConfigurationType: single values become JSON values,
 * collections become arrays filled by AddToArray, and containers become nested objects built by
 * recursing into UpdateContainer. AddContainerToArray does the same for containers inside arrays.
 * GetUnifiedTaskFileContentAsStream parses a file as UTF-8 JSON and returns its "File" value as a
 * stream positioned at the start.
 */
using System.IO;
using System.Text;
using NationalInstruments.Core.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration.Internal
{
    /// <summary>
    /// Default implementation of <see cref="IConfigurationFileOperations"/>.
    /// </summary>
    /// <remarks>
    /// WARNING!
    /// These methods are called by application instances and plug-ins. These methods will likely not modify a
    /// single configuration file in a single call, and multiple instances may encounter failures while writing
    /// these files. Because of this, it is recommended that each invocation of these methods retries at least
    /// once if an IOException is encountered.
    /// </remarks>
    [System.ComponentModel.Composition.PartMetadata("RootContainer", "")]
    [System.ComponentModel.Composition.Export(typeof(IConfigurationFileOperations))]
    internal sealed class ConfigurationFileJsonOperations : IConfigurationFileOperations
    {
        /// <inheritdoc/>
        public void WriteFile(IConfigurationFileDefinition fileDefinition, string path)
        {
            // The JSON is fully built before the output file is opened, so an exception during
            // conversion leaves the target path untouched.
            JObject fileConfiguration = ConvertFileDefinitionToJson(fileDefinition);

            // Disposing the writer at the end of the using block flushes the serialized text to
            // the file.
            using (var file = LongPathFile.CreateText(path))
            {
                new JsonSerializer() { Formatting = Formatting.Indented }.Serialize(file, fileConfiguration);
            }
        }
        /// <inheritdoc/>
        public Stream GetUnifiedTaskFileContentAsStream(string fileDefinition)
        {
            JObject configurationObject = ConvertFileDefinitionToJson(fileDefinition);
            // Expects a top-level "File" property. For a string value, ToString returns the raw
            // text without JSON quotes, which is the content the definitions store in their "File"
            // element.
            return GenerateStreamFromString(configurationObject["File"].ToString());
        }
        /// <summary>
        /// The argument is a file path: the whole file is read as bytes and decoded as UTF-8 before
        /// parsing.
        /// </summary>
        private static JObject ConvertFileDefinitionToJson(string fileDefinition)
        {
            byte[] data = LongPathFile.ReadAllBytes(fileDefinition);
            return JObject.Parse(Encoding.UTF8.GetString(data));
        }
        private static Stream GenerateStreamFromString(string streamAsString)
        {
            var stream = new MemoryStream();
            // The writer is flushed but not disposed, because disposing it would also close the
            // MemoryStream being returned; rewinding to position 0 lets the caller read from the
            // first byte.
            var writer = new StreamWriter(stream);
            writer.Write(streamAsString);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        private JObject ConvertFileDefinitionToJson(IConfigurationFileDefinition fileDefinition)
        {
            Verifier.VerifyArgumentIsNotNull(fileDefinition, nameof(fileDefinition));

            var output = new JObject();

            // Each top-level element becomes one property of the root object; JObject.Add throws
            // if two elements share a name.
            foreach (var element in fileDefinition.TestStandConfigurationElementList)
            {
                UpdateContainer(output, element);
            }

            return output;
        }

        private void UpdateContainer(JObject container, IConfigurationElement configuration)
        {
            Verifier.VerifyArgumentIsNotNull(container, nameof(container));
            Verifier.VerifyArgumentIsNotNull(configuration, nameof(configuration));

            var name = configuration.Name;
            var value = configuration.Value;
            var valueType = configuration.Value.ConfigurationType;

            switch (valueType)
            {
                case ConfigurationType.SingleValue:
                    {
                        var singleValue = (IConfigurationSingleValue)value;
                        container.Add(name, new JValue(singleValue.Value));
                        break;
                    }
                // Example: a collection named "Items" holding two containers, each with an element
                // "A", becomes "Items": [ {"A": ...}, {"A": ...} ].
                case ConfigurationType.Collection:
                    {
                        var collectionValue = (IConfigurationCollectionValue)value;
                        var array = new JArray();

                        foreach (var item in collectionValue.ConfigurationTypeList)
                        {
                            AddToArray(array, item);
                        }

                        container.Add(name, array);
                        break;
                    }
                case ConfigurationType.Container:
                    {
                        var containerValue = (IConfigurationContainerValue)value;
                        var innerContainer = new JObject();

                        foreach (var item in containerValue.ConfigurationElementList)
                        {
                            UpdateContainer(innerContainer, item);
                        }

                        container.Add(name, innerContainer);
                        break;
                    }
                // Any ConfigurationType other than the three handled ones stops the write with a
                // LogicException.
                default:
                    {
                        throw new LogicException($"Unknown ConfigurationType: {valueType}");
                    }
            }
        }

        private void AddToArray(JArray arrayContainer, IConfigurationType type)
        {
            Verifier.VerifyArgumentIsNotNull(arrayContainer, nameof(arrayContainer));
            Verifier.VerifyArgumentIsNotNull(type, nameof(type));

            // Arrays may hold single values and containers but not nested collections. A type
            // matching none of the three cases is left out of the array without an error.
            switch (type.ConfigurationType)
            {
                case ConfigurationType.SingleValue:
                    {
                        var singleValue = (IConfigurationSingleValue)type;
                        arrayContainer.Add(singleValue.Value);
                        break;
                    }

                case ConfigurationType.Collection:
                    {
                        throw new LogicException("Cannot add collection configuration here.");
                    }

                case ConfigurationType.Container:
                    {
                        var configurationContainer = (IConfigurationContainerValue)type;
                        AddContainerToArray(arrayContainer, configurationContainer);
                        break;
                    }
            }
        }

        /// <summary>
        /// Array items have no names of their own, so a container is written as an unnamed object
        /// whose properties come from its elements via UpdateContainer.
        /// </summary>
        private void AddContainerToArray(JArray container, IConfigurationContainerValue configurationContainer)
        {
            Verifier.VerifyArgumentIsNotNull(container, nameof(container));
            Verifier.VerifyArgumentIsNotNull(configurationContainer, nameof(configurationContainer));

            var innerContainer = new JObject();

            foreach (var innerConfiguration in configurationContainer.ConfigurationElementList)
            {
                UpdateContainer(innerContainer, innerConfiguration);
            }

            container.Add(innerContainer);
        }
    }
}
