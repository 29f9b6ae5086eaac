/*
 * Wraps a double view-model attribute so that every non-null value written through CurrentValue
 * first passes through a coercing function given at construction; reads and null writes go
 * straight to the base property.
 */
using NationalInstruments.Controls;
using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class CoercibleDoubleViewModelAttribute : DoubleViewModelAttribute
    {
        private readonly Func<double, double> _coercingFunction;

        /// <summary>
        ///     See
        ///     <see cref="ViewModelAttribute{TValue}.ViewModelAttribute(IAttributeUpdateStrategy, IAttribute, IGroupViewModelAttribute, string, ViewModelAttributeOptions)" />
        ///     .
        /// </summary>
        public CoercibleDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IDoubleAttribute doubleAttribute, IGroupViewModelAttribute parent, string name, NumericTextBoxInteractionModes interactionModes, ViewModelAttributeOptions viewModelAttributeOptions, Func<double, double> coercingFunction)
            : base(attributeUpdateStrategy, doubleAttribute, parent, name, interactionModes, viewModelAttributeOptions)
        {
            _coercingFunction = coercingFunction;
        }

        /// <inheritdoc />
        public new double? CurrentValue
        {
            get { return base.CurrentValue; }
            // The property hides the base one rather than overriding it, so coercion happens only
            // when the setter is reached through this type. For example, with a clamp to 0..10,
            // setting 12 stores 10 and setting null stores null.
            set
            {
                if (value != null)
                {
                    double coercedValue = _coercingFunction(value.Value);
                    base.CurrentValue = coercedValue;
                }
                else
                {
                    base.CurrentValue = value;
                }
            }
        }
    }
}
