using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Wraps a boolean attribute and inverts its CurrentValue for the IBooleanViewModelAttributeStrategy, which acts between an UI use control
    /// and a IBooleanViewModelAttribute.
    /// </summary>
    internal sealed class BooleanViewModelAttributeStrategyForInvertedBooleanAttribute : IBooleanViewModelAttributeStrategy
    {
        private readonly IBooleanAttribute _attribute;

        public BooleanViewModelAttributeStrategyForInvertedBooleanAttribute(IBooleanAttribute attribute)
        {
            _attribute = attribute;
        }

        /// <inheritdoc />
        public object? CurrentValueAsObject
        {
            get
            {
                // Reports false while the attribute is unavailable, regardless of its value.
                return _attribute.Available && !_attribute.CurrentValue;
            }

            set
            {
                // A null value throws; the control must always write a bool.
                _attribute.CurrentValue = !(bool)value!;
            }
        }

        /// <inheritdoc />
        public IUpdateAction CreateUpdateAction(object value, Action? completion)
        {
            // Inverted here too so the driver receives the same value the setter would write.
            var convertedValue = !(bool)value;
            return _attribute.CreateUpdateAction(convertedValue, completion);
        }

        /// <inheritdoc />
        public IUpdateAction CreateRestoreValueUpdateAction(Action? completion)
        {
            return _attribute.CreateRestoreValueUpdateAction(completion);
        }

        /// <inheritdoc />
        /// <remarks>Uses the FalseValueAsString to represent its True state.</remarks>
        public string CurrentValueAsString
        {
            get
            {
                // Labels are swapped to match the inverted value: a true attribute displays its
                // false label.
                return _attribute.CurrentValue ? _attribute.FalseValueAsString : _attribute.TrueValueAsString;
            }
        }

        /// <inheritdoc />
        public string TrueValueAsString => _attribute.FalseValueAsString;

        /// <inheritdoc />
        public string FalseValueAsString => _attribute.TrueValueAsString;
    }
}
