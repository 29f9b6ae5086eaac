using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Internal;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides access to the <see cref="IDriverValueConverter{TModelValue,TDriverValue}"/> instance.
    /// </summary>
    public static class DriverValueConverterFactory
    {
        /// <summary>
        /// Factory method to create <see cref="IDriverValueConverter{TModelValue,TDriverValue}"/> object.
        /// </summary>
        public static IDriverValueConverter<TModelValue, TDriverValue> Create<TModelValue, TDriverValue>(IDictionary<TModelValue, TDriverValue> conversionValues)
        {
            // The converter is built from the given value map; each call returns a new instance.
            return new DriverValueConverter<TModelValue, TDriverValue>(conversionValues);
        }
    }
}
