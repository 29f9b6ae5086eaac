// Stand-in for NationalInstruments.Tdms.TdmsChannelGroup of the maker's TDMS library.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace NationalInstruments.Tdms
{
    /// <summary>
    /// A named group of channels with its properties.
    /// </summary>
    public sealed class TdmsChannelGroup
    {
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();
        private readonly List<TdmsChannel> _channels = new List<TdmsChannel>();

        internal TdmsChannelGroup(string name)
        {
            Name = name;
        }

        /// <summary>Gets the group name.</summary>
        public string Name { get; }

        /// <summary>
        /// Sets a group property.
        /// </summary>
        public void AddProperty(string name, TdmsPropertyDataType dataType, object value)
        {
            _properties[name] = TdmsChannel.FormatValue(value);
        }

        /// <summary>
        /// Adds a channel, or gets the channel of that name already in the group.
        /// </summary>
        public TdmsChannel AddChannel(string name, TdmsDataType dataType)
        {
            var channel = _channels.FirstOrDefault(c => c.Name == name);
            if (channel == null)
            {
                channel = new TdmsChannel(name, dataType);
                _channels.Add(channel);
            }
            return channel;
        }

        /// <summary>
        /// Adds a channel, or gets the channel of that name already in the group. The description and unit are not
        /// kept: the callers write them as channel properties of their own.
        /// </summary>
        public TdmsChannel AddChannel(string name, TdmsDataType dataType, string description, string unit)
        {
            return AddChannel(name, dataType);
        }

        /// <summary>
        /// Appends the samples of the waveform to the channel, and sets its timing as the channel's wf_ properties.
        /// </summary>
        public void AppendAnalogWaveform<T>(TdmsChannel channel, AnalogWaveform<T> waveform)
        {
            var timing = waveform.PrecisionTiming;
            channel.AddProperty("wf_start_time", TdmsPropertyDataType.String, timing.StartTime.ToString("o"));
            channel.AddProperty("wf_start_offset", TdmsPropertyDataType.DoubleFloat, timing.TimeOffset.TotalSeconds);
            channel.AddProperty("wf_increment", TdmsPropertyDataType.DoubleFloat, timing.SampleInterval.TotalSeconds);
            channel.AppendData(waveform.GetRawData());
        }

        /// <summary>
        /// Gets the channels in the order they were added.
        /// </summary>
        public IEnumerable<TdmsChannel> GetChannels()
        {
            return _channels;
        }

        internal void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WriteString("name", Name);
            TdmsFile.WriteProperties(writer, _properties);
            writer.WritePropertyName("channels");
            writer.WriteStartArray();
            foreach (var channel in _channels)
            {
                channel.Write(writer);
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }

        internal static TdmsChannelGroup Read(JsonElement element)
        {
            var group = new TdmsChannelGroup(element.GetProperty("name").GetString());
            TdmsFile.ReadProperties(element, group._properties);
            foreach (var channel in element.GetProperty("channels").EnumerateArray())
            {
                group._channels.Add(TdmsChannel.Read(channel));
            }
            return group;
        }
    }
}
