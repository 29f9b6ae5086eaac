/*
 * Maps values between the model's type and a driver's type using one fixed dictionary keyed by
 * model value. Model-to-driver lookups use the key directly. Driver-to-model lookups scan the
 * values and take the first matching pair.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Contains a hard mapping of values to exchange between an Enum attribute and a driver
    /// </summary>
    internal sealed class DriverValueConverter<TModelValue, TDriverValue> : IDriverValueConverter<TModelValue, TDriverValue>
    {
        /// <summary>
        /// ReadOnlyDictionary wraps the given dictionary rather than copying it, so later changes
        /// to the source map are visible here.
        /// </summary>
        readonly ReadOnlyDictionary<TModelValue, TDriverValue> _conversionValues;

        public DriverValueConverter(IDictionary<TModelValue, TDriverValue> conversionValues)
        {
            _conversionValues = new ReadOnlyDictionary<TModelValue, TDriverValue>(conversionValues);
        }

        /// <inheritdoc />
        public bool ContainsModelValue(TModelValue value)
        {
            return _conversionValues.ContainsKey(value);
        }

        /// <inheritdoc />
        public bool ContainsDriverValue(TDriverValue value)
        {
            return _conversionValues.Values.Contains(value);
        }

        /// <inheritdoc />
        public TDriverValue ConvertValueToDriver(TModelValue value)
        {
            // Throws KeyNotFoundException for a model value that has no mapping.
            return _conversionValues[value];
        }

        /// <inheritdoc />
        public TModelValue ConvertValueFromDriver(TDriverValue value)
        {
            // A linear scan. It throws InvalidOperationException when no pair matches, and returns
            // the first key found when several model values map to the same driver value.
            return _conversionValues.First(pair => pair.Value.Equals(value)).Key;
        }

        /// <inheritdoc />
        public TModelValue ConvertValueFromDriver(TDriverValue value, TModelValue defaultModelValueWhenMissing)
        {
            if (!ContainsDriverValue(value))
            {
                return defaultModelValueWhenMissing;
            }
            // The membership check runs first, so an unmapped driver value yields the default
            // instead of throwing.
            return _conversionValues.First(pair => pair.Value.Equals(value)).Key;
        }

        /// <inheritdoc />
        public IEnumerable<TModelValue> ConvertAndFilterValuesFromDriver(IEnumerable<TDriverValue> values)
        {
            var modelValues = new List<TModelValue>();
            // Unmapped driver values are dropped. Mapped ones keep their input order, and
            // duplicates are kept.
            foreach (var driverValue in values)
            {
                if (this.ContainsDriverValue(driverValue))
                {
                    modelValues.Add(this.ConvertValueFromDriver(driverValue));
                }
            }
            return modelValues;
        }
        
        /// <inheritdoc />
        public IDriverValueConverter<TModelValue, TDriverValue> Duplicate()
        {
            // The new converter wraps the same mapping, so both instances share the underlying
            // data.
            return new DriverValueConverter<TModelValue, TDriverValue>(_conversionValues);
        }
    }
}
