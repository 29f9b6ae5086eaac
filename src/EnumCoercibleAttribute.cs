using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Internal;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Implements an attribute requiring the type parameter be an enum.
    /// This attribute has the ability to internally maintain a set of
    /// acceptable enumeration values and determine which value in this
    /// acceptable set is closest to a given new value.
    /// </summary>
    /// <typeparam name="TEnumType">The type of the enumeration.</typeparam>
    public class EnumCoercibleAttribute<TEnumType> : EnumAttribute<TEnumType>, ICoercibleAttribute<TEnumType>
    {
        /// <summary>
        /// Defined to match key used (by a default naming convention) to serialize the AttributeValue member.
        /// </summary>
        protected const string CurrentValueKey = nameof(CurrentValue);
        
        /// <summary>
        /// Defined to match key used (by a default naming convention) to serialize the SupportedEnumValueInformationPairs member.
        /// </summary>
        protected const string SupportedEnumValueInformationPairsKey = nameof(SupportedEnumValueInformationPairs);

        /// <summary>
        /// The allowed value actually applied; it differs from DesiredValue when DesiredValue is
        /// not in the set.
        /// </summary>
        private TEnumType _coercedValue;

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="that">The attribute to duplicate.</param>
        public EnumCoercibleAttribute(EnumCoercibleAttribute<TEnumType> that) : base(that)
        {
            // Applies the source's current value again so the coerced value is recomputed for the
            // copy.
            Initialize(that.CurrentValueInternal);
        }

        /// <inheritdoc/>
        public EnumCoercibleAttribute(
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            IHelpSource helpSource,
            IDictionary<TEnumType, IEnumValueInformation> supportedEnumValuePairs,
            TEnumType value) : base(accessBehavior, updateBehavior, helpSource, supportedEnumValuePairs, value)
        {
            Initialize(value);
        }

        /// <inheritdoc/>
        public TEnumType CoercedValue => _coercedValue;

        /// <inheritdoc/>
        protected override JToken CurrentValueAsJson
        {
            get
            {
                // Saves both the requested value and the whole set, so a load can restore a set
                // that differs from the one built in code.
                var attributeValueJson = new JObject();

                var desiredString = DesiredValue.ToString();
                attributeValueJson[CurrentValueKey] = desiredString;

                var enumsJson = new JObject();
                foreach (var supportedEnumValuePair in SupportedEnumValueInformationPairs)
                {
                    enumsJson[supportedEnumValuePair.Key.ToString()] = supportedEnumValuePair.Value.ValueAsString;
                }
                attributeValueJson[SupportedEnumValueInformationPairsKey] = enumsJson;

                return attributeValueJson;
            }
            set
            {
                // Expects an object holding both keys; a missing key or a plain value makes this
                // throw.
                var attributeValueJson = (JObject)value;

                var isTEnumTypeEnum = typeof(TEnumType).IsEnum;
                var enumTypeName = attributeValueJson[CurrentValueKey].Value<string>();
                TEnumType enumType;
                if (isTEnumTypeEnum)
                    enumType = (TEnumType)Enum.Parse(typeof(TEnumType), enumTypeName);
                else
                    enumType = (TEnumType)Convert.ChangeType(enumTypeName, typeof(TEnumType));

                var enumDictionary = attributeValueJson[SupportedEnumValueInformationPairsKey].Value<JObject>().ToObject<Dictionary<string, string>>();

                var supportedEnumValuePairs = new Dictionary<TEnumType, string>();
                foreach (var enumKeyValue in enumDictionary)
                {
                    TEnumType tEnumType;
                    if (isTEnumTypeEnum)
                        tEnumType = (TEnumType)Enum.Parse(typeof(TEnumType), enumKeyValue.Key);
                    else
                        tEnumType = (TEnumType)Convert.ChangeType(enumKeyValue.Key, typeof(TEnumType));

                    // Uses the indexer rather than Add, so keys that parse to the same value
                    // overwrite each other instead of throwing.
                    supportedEnumValuePairs[tEnumType] = enumKeyValue.Value;
                }

                UpdateSupportedEnumValuePairsAndValue(supportedEnumValuePairs, enumType);
            }
        }

         /// <inheritdoc/>
        public void UpdateCoercedValue()
        {
            var oldValue = _coercedValue;

            // A requested value outside the set falls back to the first key; this throws if the
            // set is empty.
            if (SupportedEnumValueInformationPairs.ContainsKey(DesiredValue))
            {
                _coercedValue = DesiredValue;
            }
            else
            {
                _coercedValue = SupportedEnumValueInformationPairs.First().Key;
            }

            ReformatFromValue(_coercedValue);

            // Marks the attribute dirty only when the applied value actually changes.
            if (!_coercedValue.Equals(oldValue))
            {
                MarkDirty();
            }
        }

        /// <inheritdoc/>
        public override IEnumAttribute<TEnumType> Duplicate()
        {
            return new EnumCoercibleAttribute<TEnumType>(this);
        }

        /// <inheritdoc/>
        protected override void DeepCopyAttribute(Attribute<TEnumType> other)
        {
            // The base copy may have snapped the value, so the other attribute's requested value
            // is applied again and coerced.
            base.DeepCopyAttribute(other);

            var otherEnumCoercibleAttribute = (EnumCoercibleAttribute<TEnumType>)other;
            // Making sure both are properly coerced
            ForceCurrentValue(otherEnumCoercibleAttribute.DesiredValue);
            UpdateCoercedValue();
        }

        private void Initialize(TEnumType value)
        {
            ForceCurrentValue(value);
        }
    }
}
