// Stand-in for NationalInstruments.Tdms.TdmsChannel and the TDMS data type enums of the maker's TDMS library.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace NationalInstruments.Tdms
{
    /// <summary>
    /// The data type of a channel's values.
    /// </summary>
    public enum TdmsDataType
    {
        I8,
        U8,
        I16,
        U16,
        I32,
        U32,
        I64,
        U64,
        SingleFloat,
        DoubleFloat,
        String,
        Boolean,
        Timestamp,
        ComplexSingle,
        ComplexDouble
    }

    /// <summary>
    /// The data type of a property value.
    /// </summary>
    public enum TdmsPropertyDataType
    {
        String,
        DoubleFloat
    }

    /// <summary>
    /// A named channel of values with its properties.
    /// </summary>
    public sealed class TdmsChannel
    {
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();
        private readonly List<string> _values = new List<string>();

        internal TdmsChannel(string name, TdmsDataType dataType)
        {
            Name = name;
            DataType = dataType;
        }

        /// <summary>Gets the channel name.</summary>
        public string Name { get; }

        /// <summary>Gets the data type of the values.</summary>
        public TdmsDataType DataType { get; }

        /// <summary>Gets the channel properties, as the text they were written as.</summary>
        public IReadOnlyDictionary<string, string> Properties => _properties;

        /// <summary>Gets the values, as the text they were written as.</summary>
        public IReadOnlyList<string> Values => _values;

        /// <summary>
        /// Sets a channel property.
        /// </summary>
        public void AddProperty(string name, TdmsPropertyDataType dataType, object value)
        {
            _properties[name] = FormatValue(value);
        }

        /// <summary>
        /// Appends the values to the channel.
        /// </summary>
        public void AppendData<T>(T[] values)
        {
            foreach (var value in values)
            {
                _values.Add(FormatValue(value));
            }
        }

        /// <summary>
        /// Appends one value to the channel.
        /// </summary>
        public void AppendData<T>(T value)
        {
            _values.Add(FormatValue(value));
        }

        /// <summary>
        /// Formats a value as culture-invariant text that reads back to the same value (the shortest round-trip form
        /// of a floating-point number, which is how .NET formats one by default).
        /// </summary>
        internal static string FormatValue(object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        internal void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WriteString("name", Name);
            writer.WriteString("dataType", DataType.ToString());
            TdmsFile.WriteProperties(writer, _properties);
            writer.WritePropertyName("values");
            writer.WriteStartArray();
            foreach (var value in _values)
            {
                writer.WriteStringValue(value);
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }

        internal static TdmsChannel Read(JsonElement element)
        {
            var channel = new TdmsChannel(
                element.GetProperty("name").GetString(),
                Enum.Parse<TdmsDataType>(element.GetProperty("dataType").GetString()));
            TdmsFile.ReadProperties(element, channel._properties);
            foreach (var value in element.GetProperty("values").EnumerateArray())
            {
                channel._values.Add(value.GetString());
            }
            return channel;
        }
    }
}
