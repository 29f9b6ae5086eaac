/*
 * Adapts an enum or boolean attribute to a string-valued view model through an
 * IEnumViewModelAttributeStrategy. The strategy supplies the current text, the supported choices
 * and the state, and takes writes via UpdateAttribute. Two constructors build the default strategy
 * for the attribute kind, and two accept a strategy from the caller.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class EnumViewModelAttribute<TEnumType> : ViewModelAttribute<string>, IEnumViewModelAttribute
    {
        readonly EnumControlType _controlType;
        readonly IEnumViewModelAttributeStrategy _strategy;

        public EnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IEnumAttribute<TEnumType> enumAttribute,
            IGroupViewModelAttribute parent,
            string name,
            EnumControlType controlType,
            ViewModelAttributeOptions viewModelAttributeOptions)
            : base(attributeUpdateStrategy, enumAttribute, parent, name, viewModelAttributeOptions)
        {
            _controlType = controlType;
            // The default strategy uses the attribute's own CreateUpdateAction to apply writes.
            _strategy = new EnumViewModelAttributeStrategy<TEnumType>(enumAttribute, enumAttribute.CreateUpdateAction);
        }

        public EnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IEnumAttribute<TEnumType> enumAttribute,
            IGroupViewModelAttribute parent,
            string name,
            EnumControlType controlType,
            IEnumViewModelAttributeStrategy strategy,
            ViewModelAttributeOptions viewModelAttributeOptions)
            : base(attributeUpdateStrategy, enumAttribute, parent, name, viewModelAttributeOptions)
        {
            _controlType = controlType;
            _strategy = strategy;
        }

        public EnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IBooleanAttribute booleanAttribute,
            IGroupViewModelAttribute parent,
            string name,
            EnumControlType controlType,
            ViewModelAttributeOptions viewModelAttributeOptions)
            : base(attributeUpdateStrategy, booleanAttribute, parent, name, viewModelAttributeOptions)
        {
            _controlType = controlType;
            // Boolean attributes get a strategy that presents true and false as enum-style
            // choices.
            _strategy = new EnumViewModelAttributeStrategyForBooleanAttribute(booleanAttribute);        
        }

        public EnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IBooleanAttribute booleanAttribute,
            IGroupViewModelAttribute parent,
            string name,
            EnumControlType controlType,
            IEnumViewModelAttributeStrategy strategy,
            ViewModelAttributeOptions viewModelAttributeOptions)
            : base(attributeUpdateStrategy, booleanAttribute, parent, name, viewModelAttributeOptions)
        {
            _controlType = controlType;
            _strategy = strategy;
        }

        public string CurrentValueAsString
        {
            get
            {
                // A pending write is shown until the attribute reports the new value; an
                // unavailable attribute shows an empty string.
                if (Pending)
                {
                    return PendingValue;
                }
                return Available ? _strategy.CurrentValueAsString : String.Empty;
            }
            set
            {
                // Null and unchanged values are not written, which avoids redundant updates.
                if (value != null && value != CurrentValueAsString)
                {
                    UpdateAttribute(_strategy, value);
                }
            }
        }

        public bool AcceptsUserInput
        {
            // False when the model attribute is not an IEnumAttribute<TEnumType>, as with boolean
            // attributes.
            get { return (ModelAttribute as IEnumAttribute<TEnumType>)?.AcceptsUserInput ?? false; }
        }

        public IEnumerable<IEnumValueInformation> SupportedValuesAndInformation
        {
            get { return _strategy.SupportedValuesAndInformation; }
        }

        public string State
        {
            get
            {
                // The text "Warning" or "Error" is what EnumCompositeViewModelAttribute ranks when
                // combining states; other states become an empty string.
                switch (_strategy.State)
                {
                    case AttributeStateNotification.Warning:
                        return "Warning";
                    case AttributeStateNotification.Error:
                        return "Error";
                    default:
                        return String.Empty;
                }
            }
        }

        public EnumControlType ControlType
        {
            get { return _controlType; }
        }

        public override Type ValueType
        {
            get { return typeof(string); }
        }

        public override bool IsCellInlineEditable
        {
            // Cells cannot be edited inline, unlike DoubleViewModelAttribute.
            get { return false; }
        }

        public override object CurrentValueAsObject
        {
            get { return CurrentValueAsString; }
            set { CurrentValueAsString = (string)value; }
        }

        public override string DisplayString
        {
            get { return CurrentValueAsString; }
        }

        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            viewModelAttributeActionList.Add(this, () => CurrentValueAsString);
            viewModelAttributeActionList.Add(this, () => SupportedValuesAndInformation);
        }
    }
}
