/*
 * Clamps and steps values of a numeric control using the limits and increment of a double view
 * model attribute that is held only weakly. Both overrides first look that attribute up; if it has
 * already been collected they hand back the incoming value unchanged. Computed results are turned
 * back into the control's value type, with DynamicNumber built directly and any other type going
 * through Convert.ChangeType.
 */
using System;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a <see cref="Double"/> numeric coercion mode.
    /// </summary>
    public class DoubleCoercionMode : NumericCoercionMode
    {
        /// <summary>
        /// Held weakly, so this coercion mode does not by itself keep the view model attribute
        /// alive.
        /// </summary>
        private readonly WeakReference<IDoubleViewModelAttribute> _doubleAttributeReference;

        /// <summary>
        /// Initializes a new instance of <see cref="DoubleCoercionMode"/>, using the specified model attribute.
        /// </summary>
        /// <param name="doubleAttribute">The model attribute associated with coercion.</param>
        public DoubleCoercionMode(IDoubleViewModelAttribute doubleAttribute)
        {
            _doubleAttributeReference = new WeakReference<IDoubleViewModelAttribute>(doubleAttribute);
        }

        /// <inheritdoc />
        protected override TValue GetMultipleIncrementValueCore<TValue, TOffset>(INumericControl<TValue, TOffset> context, TValue value, int multiple)
        {
            if (_doubleAttributeReference.TryGetTarget(out IDoubleViewModelAttribute doubleAttribute))
            {
                // The step for the given multiple comes from the attribute, not from the control's
                // own interval.
                var increment = doubleAttribute.Increment(multiple);

                if(increment.HasValue && typeof(TValue) == typeof(NationalInstruments.FuseControls.DynamicNumber))
                {
                    return (TValue)(object)new NationalInstruments.FuseControls.DynamicNumber(increment);
                }
                return (TValue)Convert.ChangeType(increment, typeof(TValue));
            }

            return value;
        }

        /// <inheritdoc />
        protected override TValue CoerceValueCore<TValue, TOffset>(INumericControl<TValue, TOffset> context, TValue value)
        {
            if (_doubleAttributeReference.TryGetTarget(out IDoubleViewModelAttribute doubleAttribute))
            {
                // Example: with Minimum 0 and Maximum 10, an entry of 12 becomes 10 and an entry
                // of -3 becomes 0. The lower bound is tested first.
                double doubleValue = Convert.ToDouble(value);

                if (doubleValue < doubleAttribute.Minimum)
                {
                    doubleValue = doubleAttribute.Minimum;
                }
                else if (doubleValue > doubleAttribute.Maximum)
                {
                    doubleValue = doubleAttribute.Maximum;
                }

                // DynamicNumber is created from the clamped double directly, and every other value
                // type is converted with Convert.ChangeType.
                if (typeof(TValue) == typeof(NationalInstruments.FuseControls.DynamicNumber))
                {
                    return (TValue)(object)new NationalInstruments.FuseControls.DynamicNumber(doubleValue);
                }
                return (TValue)Convert.ChangeType(doubleValue, typeof(TValue));
            }

            return value;
        }
    }
}
