/*
 * Presents a Boolean attribute to the view: its value and its true, false and current texts all
 * come from the strategy given at construction. Reads show a pending write first, then the
 * strategy's value while the attribute is available, else null.
 */
using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Shows a Boolean attribute, through a strategy that maps its value and texts.
    /// </summary>
    internal sealed class BooleanViewModelAttribute : ViewModelAttribute<bool>, IBooleanViewModelAttribute
    {
        private readonly IBooleanViewModelAttributeStrategy _strategy;

        public BooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IBooleanAttribute booleanAttribute,
            IGroupViewModelAttribute parent, string name, BooleanControlType controlType,
            IBooleanViewModelAttributeStrategy strategy, ViewModelAttributeOptions viewModelAttributeOptions)
            : base(attributeUpdateStrategy, booleanAttribute, parent, name, viewModelAttributeOptions)
        {
            ControlType = controlType;
            _strategy = strategy;
        }

        public bool? CurrentValue
        {
            get
            {
                // While a write is pending, the value being written is returned instead of the
                // strategy's current one.
                if (Pending)
                {
                    return PendingValue;
                }

                // An unavailable attribute reads as null, which the object-typed accessor below
                // passes on unchanged.
                return Available ? (bool)_strategy.CurrentValueAsObject : (bool?)null;
            }
            set { UpdateAttribute(_strategy, value.Value); }
        }

        public string CurrentValueAsString => _strategy.CurrentValueAsString;

        public string TrueValueAsString => _strategy.TrueValueAsString;

        public string FalseValueAsString => _strategy.FalseValueAsString;

        public BooleanControlType ControlType { get; }

        public override Type ValueType => typeof(bool);

        public override bool IsCellInlineEditable => true;

        public override object CurrentValueAsObject
        {
            get { return CurrentValue; }
            // A boxed bool or null casts here; any other object type throws InvalidCastException.
            set { CurrentValue = (bool?)value; }
        }

        public override string DisplayString => CurrentValueAsString;

        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // Registers the four properties of this instance that depend on the value, by name.
            viewModelAttributeActionList.AddMany(this,
                nameof(CurrentValue),
                nameof(CurrentValueAsString),
                nameof(TrueValueAsString),
                nameof(FalseValueAsString));
        }
    }
}
