// Stand-in for NationalInstruments.Controls.Primitives.NumericCoercionMode of the maker's controls assembly.
namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// How a numeric control coerces the values entered and steps them by its increment.
    /// </summary>
    public abstract class NumericCoercionMode
    {
        /// <summary>
        /// Gets the mode that leaves values as they are.
        /// </summary>
        public static NumericCoercionMode None { get; } = new NoCoercionMode();

        /// <summary>
        /// Coerces the value for the control.
        /// </summary>
        protected abstract TValue CoerceValueCore<TValue, TOffset>(INumericControl<TValue, TOffset> context, TValue value);

        /// <summary>
        /// Gets the value <paramref name="multiple"/> increments away.
        /// </summary>
        protected abstract TValue GetMultipleIncrementValueCore<TValue, TOffset>(INumericControl<TValue, TOffset> context, TValue value, int multiple);

        private sealed class NoCoercionMode : NumericCoercionMode
        {
            protected override TValue CoerceValueCore<TValue, TOffset>(INumericControl<TValue, TOffset> context, TValue value) => value;

            protected override TValue GetMultipleIncrementValueCore<TValue, TOffset>(INumericControl<TValue, TOffset> context, TValue value, int multiple) => value;
        }
    }

    /// <summary>
    /// A numeric control with values of <typeparamref name="TValue"/> and steps of <typeparamref name="TOffset"/>.
    /// </summary>
    public interface INumericControl<TValue, TOffset>
    {
    }
}
