/*
 * Presents a StringViewModelAttribute as a read-only entry. Text, font style and control type come
 * from the wrapped attribute on each read, assigning CurrentValue throws, and CanApplyValue
 * rejects every input. Only CurrentValue is added to the change list beyond the base class's
 * entries, so this wrapper does not announce FontStyle or ControlType changes.
 */
using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Wraps <see cref="StringViewModelAttribute"/> to provide the <see cref="IReadOnlyViewModelAttribute"/> interface.
    /// </summary>
    internal sealed class ReadOnlyStringViewModelAttribute : ReadOnlyViewModelAttribute<string>, IStringViewModelAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReadOnlyStringViewModelAttribute(StringViewModelAttribute stringViewModelAttribute)
            : base(stringViewModelAttribute)
        {
        }

        #region IStringViewModelAttribute

        public string CurrentValue
        {
            get { return StringViewModelAttribute.CurrentValue; }
            set { throw new NotImplementedException(); }
        }

        public FontStyle FontStyle
        {
            get { return StringViewModelAttribute.FontStyle; }
        }

        public StringControlType ControlType
        {
            get { return StringViewModelAttribute.ControlType; }
        }

        public bool CanApplyValue(string value)
        {
            // Returns false for any value, null included, so a caller that checks before applying
            // never attempts a write.
            return false;
        }

        #endregion

        private IStringViewModelAttribute StringViewModelAttribute
        {
            get { return (IStringViewModelAttribute)ViewModelAttribute; }
        }

        /// <inheritdoc />
        protected override void CollectViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeNotificationList)
        {
            viewModelAttributeNotificationList.Add(
                this,
                () => CurrentValue);
        }
    }
}
