// Stand-in for NationalInstruments.Tdms.TdmsFile of the maker's TDMS library: keeps the groups, channels, properties and values in a plain JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace NationalInstruments.Tdms
{
    /// <summary>
    /// The file format version to write.
    /// </summary>
    public enum TdmsFileFormat
    {
        /// <summary>The 2018 format.</summary>
        Version2018
    }

    /// <summary>
    /// How a file is opened.
    /// </summary>
    public enum TdmsFileAccess
    {
        /// <summary>Opens an existing file for reading only.</summary>
        Read,

        /// <summary>Opens the file for writing, keeping what it already holds, or creates it.</summary>
        Update
    }

    /// <summary>
    /// The format and access a file is opened with; the stand-in writes its one plain format whatever the format.
    /// </summary>
    public sealed class TdmsFileOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TdmsFileOptions"/> class.
        /// </summary>
        public TdmsFileOptions(TdmsFileFormat format, TdmsFileAccess access)
        {
            Access = access;
        }

        /// <summary>Gets the file access.</summary>
        public TdmsFileAccess Access { get; }
    }

    /// <summary>
    /// A file of channel groups. The stand-in writes it as JSON when flushed or disposed.
    /// </summary>
    public sealed class TdmsFile : IDisposable
    {
        private readonly string _path;
        private readonly TdmsFileOptions _options;
        private readonly List<TdmsChannelGroup> _groups = new List<TdmsChannelGroup>();

        /// <summary>
        /// Opens the file at the path, reading what it already holds.
        /// </summary>
        public TdmsFile(string path, TdmsFileOptions options)
        {
            _path = path;
            _options = options;
            if (options.Access == TdmsFileAccess.Read || File.Exists(path))
            {
                using (var document = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (var group in document.RootElement.GetProperty("groups").EnumerateArray())
                    {
                        _groups.Add(TdmsChannelGroup.Read(group));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the channel groups in the order they were added.
        /// </summary>
        public IEnumerable<TdmsChannelGroup> GetChannelGroups()
        {
            return _groups;
        }

        /// <summary>
        /// Gets the channel group with the name, or null if there is none.
        /// </summary>
        public TdmsChannelGroup GetChannelGroup(string name)
        {
            return _groups.FirstOrDefault(group => group.Name == name);
        }

        /// <summary>
        /// Adds a channel group with the name.
        /// </summary>
        public TdmsChannelGroup AddChannelGroup(string name)
        {
            var group = new TdmsChannelGroup(name);
            _groups.Add(group);
            return group;
        }

        /// <summary>
        /// Writes the groups to the file.
        /// </summary>
        public void Flush()
        {
            if (_options.Access == TdmsFileAccess.Read)
            {
                return;
            }

            using (var stream = File.Create(_path))
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("groups");
                writer.WriteStartArray();
                foreach (var group in _groups)
                {
                    group.Write(writer);
                }
                writer.WriteEndArray();
                writer.WriteEndObject();
            }
        }

        /// <summary>
        /// Writes the groups to the file and closes it.
        /// </summary>
        public void Dispose()
        {
            Flush();
        }

        /// <summary>
        /// Writes the properties as a JSON object of strings.
        /// </summary>
        internal static void WriteProperties(Utf8JsonWriter writer, IDictionary<string, string> properties)
        {
            writer.WritePropertyName("properties");
            writer.WriteStartObject();
            foreach (var property in properties)
            {
                writer.WriteString(property.Key, property.Value);
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads the properties written by <see cref="WriteProperties"/>.
        /// </summary>
        internal static void ReadProperties(JsonElement element, IDictionary<string, string> properties)
        {
            foreach (var property in element.GetProperty("properties").EnumerateObject())
            {
                properties[property.Name] = property.Value.GetString();
            }
        }
    }
}
