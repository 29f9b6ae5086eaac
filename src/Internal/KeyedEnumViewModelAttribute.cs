/*
 * Exposes one enum attribute to the UI through string keys instead of raw enum values. Each value
 * becomes a key by prefixing its ToString text with a fixed prefix. Reads map the pending or
 * current value to a key. Writes map a key back by searching the supported values. The list of
 * choices is rebuilt from the attribute's supported value information on every read.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class KeyedEnumViewModelAttribute<TEnumType> : ViewModelAttribute<TEnumType>,
        IKeyedEnumViewModelAttribute
    {
        private const string CurrentValueAsStringPrefix = "NO_UI_";
        private readonly IEnumAttribute<TEnumType> _enumAttribute;
        public KeyedEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy,
            IEnumAttribute<TEnumType> enumAttribute, IGroupViewModelAttribute parent, string name,
            ViewModelAttributeOptions viewModelAttributeOptions) : base(attributeUpdateStrategy,
            enumAttribute, parent, name, viewModelAttributeOptions)
        {
            _enumAttribute = enumAttribute;
        }

        #region IKeyedEnumViewModelAttribute
        public string CurrentValueKeyString
        {
            get
            {
                // The pending value wins over the model's current value, so an uncommitted edit is
                // shown.
                return Pending
                    ? ConvertValueToKeyString(PendingValue)
                    : ConvertValueToKeyString(_enumAttribute.CurrentValue);
            }
            
            set
            {
                // A key that matches no supported value, such as the empty key of a disagreeing
                // composite, writes nothing.
                if (!_enumAttribute.SupportedEnumValueInformationPairs.Keys.Any(key => ConvertValueToKeyString(key).Equals(value)))
                {
                    return;
                }

                // The Any check above is needed because FirstOrDefault returns default(TEnumType)
                // on a miss, and that could be a real enum value. When two values share a key, the
                // first match in key order is used.
                TEnumType attributeValue = _enumAttribute.SupportedEnumValueInformationPairs.Keys
                    .FirstOrDefault(key => ConvertValueToKeyString(key).Equals(value));
                
                UpdateAttribute(_enumAttribute, attributeValue);
            }
        }

        public IEnumerable<IKeyedEnumValueInformation> SupportedKeyedValuesAndInformation
        {
            get
            {
                // Each read builds a new collection of new objects, so edits to it never reach the
                // attribute.
                var keyedEnumInformation = new ObservableCollection<IKeyedEnumValueInformation>();
                foreach (var keyValuePair in _enumAttribute.SupportedEnumValueInformationPairs)
                {
                    var keyedEnumValueInformation = new KeyedEnumValueInformation
                    {
                        Key = ConvertValueToKeyString(keyValuePair.Key),
                        ValueAsString = keyValuePair.Value.ValueAsString,
                        Enabled = keyValuePair.Value.Enabled,
                        Default = keyValuePair.Value.Default,
                        Icon = keyValuePair.Value.Icon,
                        Group = keyValuePair.Value.Group,
                        Hidden = keyValuePair.Value.Hidden,
                        State = keyValuePair.Value.State
                    };

                    keyedEnumInformation.Add(keyedEnumValueInformation);
                }

                return keyedEnumInformation;
            }
        }

        #endregion

        #region ViewModelAttribute overrides
        public override Type ValueType
        {
            // The reported type is the enum, although CurrentValueAsObject carries the string key.
            get { return typeof (TEnumType); }
        }
        
        public override bool IsCellInlineEditable
        {
            get { return false; }
        }
        
        public override object CurrentValueAsObject
        {
            get { return CurrentValueKeyString; }
            // A non-string value throws InvalidCastException. A null matches no key and writes
            // nothing.
            set { CurrentValueKeyString = (string) value; }
        }
        
        public override string DisplayString
        {
            // This comes from the model's current value, so unlike CurrentValueKeyString it
            // ignores a pending value.
            get { return _enumAttribute.CurrentValueAsString; }
        }
        #endregion

        protected override void CreateViewModelAttributeActionList(
            IViewModelAttributeActionList viewModelAttributeActionList)
        {
            viewModelAttributeActionList.Add(this, () => CurrentValueKeyString);
            viewModelAttributeActionList.Add(this, () => SupportedKeyedValuesAndInformation);
        }

        private static string ConvertValueToKeyString(TEnumType objectValue)
        {
            // For example, a value whose ToString is Fast becomes "NO_UI_Fast", and a null value
            // gives just the prefix.
            return CurrentValueAsStringPrefix + objectValue;
        }
    }
}
