/*
 * Compares keyed enum value information: two instances are equal only when the base comparison
 * passes and the keys match ordinally, and two null keys count as equal.
 */
using System;

#pragma warning disable CA1716 // Identifiers should not match keywords

namespace NationalInstruments.InstrumentFramework
{
    /// <inheritdoc cref="IKeyedEnumValueInformation" />
    public class KeyedEnumValueInformation : EnumValueInformation, IKeyedEnumValueInformation
    {
        /// <inheritdoc cref="IKeyedEnumValueInformation.Key" />
        public virtual string Key { get; set; }

        /// <inheritdoc />
        public bool Equals(IKeyedEnumValueInformation that)
        {
            return base.Equals(that) && string.Equals(Key, that.Key);
        }
    }
}
