/*
 * Presents a KeyedEnumViewModelAttribute<TEnumType> as a read-only entry. It exposes the wrapped
 * attribute's current key string and its supported keyed values, and assigning the key string
 * throws. The change list adds CurrentValueKeyString and the base class's DisplayString after the
 * base's Access and Available entries.
 */
using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Wraps <see cref="IKeyedEnumViewModelAttribute"/> to provide the <see cref="IReadOnlyViewModelAttribute"/> properties.
    /// </summary>
    internal sealed class ReadOnlyKeyedEnumViewModelAttribute<TEnumType> : ReadOnlyViewModelAttribute<TEnumType>, IKeyedEnumViewModelAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReadOnlyKeyedEnumViewModelAttribute(KeyedEnumViewModelAttribute<TEnumType> keyedEnumViewModelAttribute)
            : base(keyedEnumViewModelAttribute)
        {
        }

        #region IKeyedEnumViewModelAttribute Properties

        public string CurrentValueKeyString
        {
            get { return KeyedEnumViewModelAttribute.CurrentValueKeyString; }
            set { throw new NotImplementedException(); }
        }

        public System.Collections.Generic.IEnumerable<IKeyedEnumValueInformation> SupportedKeyedValuesAndInformation
        {
            get { return KeyedEnumViewModelAttribute.SupportedKeyedValuesAndInformation; }
        }

        #endregion

        private IKeyedEnumViewModelAttribute KeyedEnumViewModelAttribute
        {
            // Cast from the base class's ViewModelAttribute on each read, so both names refer to
            // the one wrapped object.
            get { return (IKeyedEnumViewModelAttribute)ViewModelAttribute; }
        }

        /// <inheritdoc />
        protected override void CollectViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeNotificationList)
        {
            viewModelAttributeNotificationList.Add(
                this,
                () => CurrentValueKeyString);
            // DisplayString is declared on the base wrapper. Registering it here makes the
            // displayed text refresh for keyed enums, since the base list holds only Access and
            // Available.
            viewModelAttributeNotificationList.Add(
                this,
                () => DisplayString);
        }
    }
}
