// Stand-in for NationalInstruments.SourceModel.Persistence.PropertySerializers of the host's source model.
using System.Collections.Generic;

namespace NationalInstruments.SourceModel.Persistence
{
    /// <summary>
    /// Serializers of property values to the text they are saved as.
    /// </summary>
    public static class PropertySerializers
    {
        /// <summary>
        /// Saves a sequence of strings as one string.
        /// </summary>
        public static readonly PropertySerializer<IEnumerable<string>> StringEnumerableSerializer = new PropertySerializer<IEnumerable<string>>();
    }

    /// <summary>
    /// Saves property values of type <typeparamref name="T"/> as text; a plain stand-in, since nothing here saves the model.
    /// </summary>
    public sealed class PropertySerializer<T>
    {
    }
}
