/*
 * Presents an EnumViewModelAttribute<T> as a read-only entry whose value is a string. State,
 * supported values and control type are forwarded to the wrapped attribute on each read.
 * AcceptsUserInput is fixed at false, and writing CurrentValueAsString throws. The change list
 * adds the current value string and the supported values after the Access and Available entries
 * that the base class registers.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Wraps <see cref="EnumViewModelAttribute{T}"/> to provide the <see cref="IReadOnlyViewModelAttribute"/> properties.
    /// </summary>
    internal sealed class ReadOnlyEnumViewModelAttribute<T> : ReadOnlyViewModelAttribute<string>, IEnumViewModelAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReadOnlyEnumViewModelAttribute(EnumViewModelAttribute<T> enumAttribute)
            : base(enumAttribute)
        {
        }

        #region IEnumViewModelAttribute Properties

        public string CurrentValueAsString
        {
            get { return EnumViewModelAttribute.CurrentValueAsString; }
            set { throw new NotImplementedException(); }
        }

        public string State
        {
            get { return EnumViewModelAttribute.State; }
        }

        public IEnumerable<IEnumValueInformation> SupportedValuesAndInformation
        {
            get { return EnumViewModelAttribute.SupportedValuesAndInformation; }
        }

        public EnumControlType ControlType
        {
            get { return EnumViewModelAttribute.ControlType; }
        }

        public bool AcceptsUserInput
        {
            // Constant false regardless of the wrapped attribute, so this view offers no edit.
            get { return false; }
        }

        #endregion

        private IEnumViewModelAttribute EnumViewModelAttribute
        {
            // Reinterprets the base class's wrapped attribute as IEnumViewModelAttribute on each
            // read. If the wrapped object does not implement that interface, the cast throws
            // InvalidCastException.
            get { return (IEnumViewModelAttribute)ViewModelAttribute; }
        }

        /// <inheritdoc />
        protected override void CollectViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeNotificationList)
        {
            viewModelAttributeNotificationList.Add(
                this,
                () => CurrentValueAsString);
            viewModelAttributeNotificationList.Add(
                this,
                () => SupportedValuesAndInformation);
        }
    }
}
