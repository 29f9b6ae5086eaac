// Stand-in for NationalInstruments.SystemApi.PropertyBag of the maker's system API.
using System.Collections.Generic;

namespace NationalInstruments.SystemApi
{
    /// <summary>
    /// The properties of a resource, by tag, that can be set.
    /// </summary>
    public class PropertyBag : IReadOnlyPropertyBag
    {
        private readonly Dictionary<AttributeTag, object> _values = new Dictionary<AttributeTag, object>();

        /// <summary>
        /// Gets the value of the property, or null when it is not set; sets it.
        /// </summary>
        public object this[AttributeTag tag]
        {
            get { return _values.TryGetValue(tag, out var value) ? value : null; }
            set { _values[tag] = value; }
        }
    }
}
