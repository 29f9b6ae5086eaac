/*
 * Exposes one string model attribute to the UI and writes only values that pass an optional
 * validation delegate. Reads prefer a value still waiting to reach the model, give empty text when
 * the attribute is unavailable, and otherwise return the model's value. Writes are trimmed,
 * checked, then handed to UpdateAttribute.
 */
using System;
using NationalInstruments.InstrumentFramework.Controls;

using NationalInstruments.InstrumentFramework;
using System.Linq.Expressions;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class StringViewModelAttribute : ViewModelAttribute<string>, IStringViewModelAttribute
    {
        private readonly ViewModelAttributeUtility.CanApplyStringDelegate _canApplyDelegate;

        #region Constructors

        public StringViewModelAttribute(IAttributeUpdateStrategy modelAttributeStrategy, IStringAttribute stringAttribute, IGroupViewModelAttribute parent, string name, ViewModelAttributeUtility.CanApplyStringDelegate canApplyDelegate, StringControlType controlType, ViewModelAttributeOptions viewModelAttributeOptions)
            : base(modelAttributeStrategy, stringAttribute, parent, name, viewModelAttributeOptions)
        {
            FontStyle = FontStyle.Regular;
            _canApplyDelegate = canApplyDelegate;
            ControlType = controlType;
        }

        #endregion

        #region Properties

        public string CurrentValue
        {
            get
            {
                if (Pending)
                {
                    return PendingValue;
                }
                else if (!Available)
                {
                    return string.Empty;
                }
                else
                {
                    return StringAttribute.CurrentValue;
                }
            }
            set
            {
                // Trimming happens before validation, so "  abc " is checked and stored as "abc".
                // A null stays null and reaches the delegate as is.
                value = value?.Trim();
                if (!CanApplyValue(value))
                {
                    // A rejected value is dropped with no error or notice to the caller.
                    return;
                }
                UpdateAttribute(StringAttribute, value);
            }
        }

        private IStringAttribute StringAttribute => (IStringAttribute)ModelAttribute;

        public FontStyle FontStyle { get; set; }

        public StringControlType ControlType { get; private set; }

        public override Type ValueType
        {
            // Color-box controls are typed as table color values even though the stored value is a
            // string.
            get => ControlType == StringControlType.ColorBox ? typeof(ITableDataColorValue) : typeof(string);
        }

        public override bool IsCellInlineEditable => false;

        public override object CurrentValueAsObject
        {
            get
            {
                return Available ? CurrentValue : string.Empty;
            }
            set
            {
                var newValue = (string)value;
                // This check sees the untrimmed text; the CurrentValue setter then trims it and
                // checks again.
                if (CanApplyValue(newValue))
                {
                    CurrentValue = newValue;
                }
            }
        }

        public override string DisplayString => CurrentValue;

        #endregion

        public bool CanApplyValue(string value)
        {
            // With no delegate, every value, including null, is accepted.
            return _canApplyDelegate == null || _canApplyDelegate.Invoke(value);
        }

        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // The lambda defers reading CurrentValue until it is invoked, so it yields whichever
            // value, pending or not, holds at that time.
            viewModelAttributeActionList.Add(this, () => CurrentValue);
        }
   }
}
