// Stand-in for NationalInstruments.Core.MetadataViewBase of the maker's core assembly.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Base of the classes that MEF creates as metadata views: fills the derived class's properties from the export
    /// metadata, and a property the export leaves out from the [DefaultValue] of the view interface.
    /// </summary>
    public abstract class MetadataViewBase
    {
        /// <summary>
        /// Fills the properties from the metadata.
        /// </summary>
        protected MetadataViewBase(IDictionary<string, object> metadataValues)
        {
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
            {
                if (metadataValues.TryGetValue(property.Name, out var value))
                {
                    property.SetValue(this, value);
                    continue;
                }

                var defaultValue = GetType().GetInterfaces()
                    .Select(i => i.GetProperty(property.Name))
                    .Select(p => p?.GetCustomAttribute<DefaultValueAttribute>())
                    .FirstOrDefault(attribute => attribute != null);
                if (defaultValue != null)
                {
                    property.SetValue(this, defaultValue.Value);
                }
            }
        }
    }
}
