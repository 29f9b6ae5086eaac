// Stand-in for NationalInstruments.SourceModel.Persistence.PropertySerializers of the host's source model.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.SourceModel.Persistence
{
    /// <summary>
    /// Serializers of property values to the text they are saved as.
    /// </summary>
    public static class PropertySerializers
    {
        /// <summary>
        /// Saves a sequence of strings as one string, separated by semicolons, and reads it back.
        /// </summary>
        public static readonly PropertySerializer<IEnumerable<string>> StringEnumerableSerializer = new PropertySerializer<IEnumerable<string>>(
            value => string.Join(";", value),
            text => text.Split(';', StringSplitOptions.RemoveEmptyEntries).ToList());
    }

    /// <summary>
    /// Saves property values of type <typeparamref name="T"/> as text and reads them back.
    /// </summary>
    public sealed class PropertySerializer<T>
    {
        private readonly Func<T, string> _serialize;
        private readonly Func<string, T> _deserialize;

        /// <summary>Creates the serializer.</summary>
        public PropertySerializer(Func<T, string> serialize, Func<string, T> deserialize)
        {
            _serialize = serialize;
            _deserialize = deserialize;
        }

        /// <summary>Gets the text of the value.</summary>
        public string Serialize(T value) => _serialize(value);

        /// <summary>Gets the value of the text.</summary>
        public T Deserialize(string text) => _deserialize(text);
    }
}
