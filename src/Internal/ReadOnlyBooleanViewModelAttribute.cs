/*
 * Presents a BooleanViewModelAttribute as read-only. Every getter forwards to the wrapped
 * attribute held by the base class, and every setter throws NotSupportedException. It registers
 * change notifications for its value and string properties under its own key.
 */
using System;
using System.Linq.Expressions;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A read-only attribute view for instruments holding boolean values.
    /// </summary>
    internal sealed class ReadOnlyBooleanViewModelAttribute : ReadOnlyViewModelAttribute<bool>, IBooleanViewModelAttribute

    {
        /// <summary>
        /// The constructor takes the concrete class, but every read goes through
        /// IBooleanViewModelAttribute.
        /// </summary>
        public ReadOnlyBooleanViewModelAttribute(BooleanViewModelAttribute booleanAttribute) :
            base(booleanAttribute)
        {
        }

        #region IBooleanViewModelAttribute
        /// <inheritdoc />
        public bool? CurrentValue
        {
            get { return BooleanViewModelAttribute.CurrentValue; }
            // Writes are refused; they must be made on the wrapped attribute.
            set { throw new NotSupportedException(); }
        }

        /// <inheritdoc />
        public string CurrentValueAsString => BooleanViewModelAttribute.CurrentValueAsString;

        /// <inheritdoc />
        public string TrueValueAsString => BooleanViewModelAttribute.TrueValueAsString;

        /// <inheritdoc />
        public string FalseValueAsString => BooleanViewModelAttribute.FalseValueAsString;

        /// <inheritdoc />
        public BooleanControlType ControlType => BooleanViewModelAttribute.ControlType;

        #endregion

        #region Internal

        /// <summary>
        /// The cast holds because the constructor always passes a BooleanViewModelAttribute to the
        /// base.
        /// </summary>
        private IBooleanViewModelAttribute BooleanViewModelAttribute => (IBooleanViewModelAttribute)ViewModelAttribute;

        #endregion


        #region IViewModelAttributeActionListProvider
        protected override void CollectViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeNotificationList)
        {
            // Four property names are registered here. ControlType is not among them, so a change
            // to it raises no notification through this list.
            viewModelAttributeNotificationList.Add(this, () => CurrentValue);
            viewModelAttributeNotificationList.Add(this, () => CurrentValueAsString);
            viewModelAttributeNotificationList.Add(this, () => TrueValueAsString);
            viewModelAttributeNotificationList.Add(this, () => FalseValueAsString);
        }
        #endregion
    }
}
