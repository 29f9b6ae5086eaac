/*
 * Adds a CoercedValue to the integer attribute, computed by MathUtility.CoerceIntoRange from
 * DesiredValue against Minimum and Maximum. Both constructors compute it once through Initialize,
 * and UpdateCoercedValue recomputes it later and marks the attribute dirty.
 */
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides a coercible version of <see cref="IntegerAttribute"/>.
    /// </summary>
    public class IntegerCoercibleAttribute : IntegerAttribute, ICoercibleAttribute<long>
    {
        /// <summary>
        /// Creates a new instance of <see cref="IntegerCoercibleAttribute"/> by copying attributes from another.
        /// </summary>
        /// <param name="other">The other instance to copy.</param>
        public IntegerCoercibleAttribute(IntegerAttribute other) : base(other)
        {
            // CoercedValue is computed here from the state the base constructor set, not copied
            // from other.
            Initialize();
        }

        /// <inheritdoc />
        public IntegerCoercibleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior,
            IHelpSource helpSource, long minimum, long maximum, long value, long interval, INumericValueFormatter valueFormatter)
            : base(accessBehavior, updateBehavior, helpSource, minimum, maximum, value,
                   interval, valueFormatter)
        {
            Initialize();
        }

        /// <inheritdoc />
        public long CoercedValue { get; private set; }

        /// <inheritdoc />
        public void UpdateCoercedValue()
        {
            long oldCoercedValue = CoercedValue;
            bool coerced;
            CoercedValue = MathUtility.CoerceIntoRange(Minimum, Maximum, DesiredValue, out coerced);
            // Marks dirty if coercion occurred, even when CoercedValue itself did not change, or
            // if an in-range DesiredValue moved CoercedValue.
            if (coerced || oldCoercedValue != CoercedValue)
            {
                MarkDirty();
            }
        }

        /// <inheritdoc />
        public override IIntegerAttribute Duplicate()
        {
            // Overrides so a copy stays coercible instead of becoming a plain IntegerAttribute.
            return new IntegerCoercibleAttribute(this);
        }

        private void Initialize()
        {
            bool coerced;
            // The coerced flag is ignored here and nothing is marked dirty during construction.
            CoercedValue = MathUtility.CoerceIntoRange(Minimum, Maximum, DesiredValue, out coerced);
        }
    }
}
