using System;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a <see cref="Double"/> value model attribute.
    /// It ensures the values set to be always within the minimum and maximum value.
    /// </summary>
    public class DoubleCoercibleAttribute : DoubleAttribute, ICoercibleAttribute<double>
    {
        /// <summary>
        /// This is the desired value clamped to the current range; it is updated only through
        /// Initialize, UpdateCoercedValue and deep copies.
        /// </summary>
        private double _coercedValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleCoercibleAttribute"/>. 
        /// </summary>
        /// <param name="that">The <see cref="DoubleCoercibleAttribute"/> from which to initialize this class.</param>
        public DoubleCoercibleAttribute(DoubleCoercibleAttribute that)
           : base(that)
        {
            // The base constructor has already set the value and range, so coercing here uses the
            // copied limits.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleCoercibleAttribute"/> class, setting explicit values for all of the
        /// constructor parameters.
        /// </summary>
        /// <param name="accessBehavior">Gets a value indicating whether this attribute is read-only, write-only, or both.
        /// If you do not want an attribute to be readonly, writeonly or readwriteonly, leave this property ReadWrite.
        /// Use the ReadOnly and WriteOnly options sparingly because they reduce flexibility and constrain the user interface.</param>
        /// <param name="updateBehavior">The instrument behavior when setting and updating the attribute.</param>
        /// <param name="helpSource">The help location.</param>
        /// <param name="minimum">The minimum expected value.</param>
        /// <param name="maximum">The maximum expected value.</param>
        /// <param name="value">The value.</param>
        /// <param name="interval">The interval.</param>
        /// <param name="valueFormatter">The value formatter to use to describe the value of this <see cref="DoubleCoercibleAttribute"/>.</param>
        public DoubleCoercibleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior,
            IHelpSource helpSource, double minimum, double maximum, double value,
            double interval, DoubleValueFormatter valueFormatter) :
            base(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, interval, valueFormatter)
        {
            Initialize();
        }

        /// <summary>
        /// Gets the coerced value of the model attribute.
        /// </summary>
        public double CoercedValue
        {
            get { return _coercedValue; }
        }

        /// <summary>
        /// Updates the coerced value of the attribute. You must call this method in <see cref="Attribute{T}.WriteValue"/>.
        /// </summary>
        public void UpdateCoercedValue()
        {
            var oldCoercedValue = _coercedValue;
            // Coercion uses the desired value, not the current value, so a request outside the
            // range is kept while the stored result is clamped.
            _coercedValue = AttributeUtility.CoerceValueFromRange(DesiredValue, new RangeLimits<double>(Minimum, Maximum, Units));
            ReformatFromValue(_coercedValue);

            // A change that stays within tolerance does not mark the attribute dirty, which avoids
            // refresh churn from rounding.
            if (!EqualityUtility.EqualWithinTolerance(_coercedValue, oldCoercedValue))
            {
                MarkDirty();
            }
        }

        /// <inheritdoc/>
        public override IDoubleAttribute Duplicate()
        {
            return new DoubleCoercibleAttribute(this);
        }

        /// <inheritdoc />
        protected override void DeepCopyAttribute(Attribute<double> other)
        {
            base.DeepCopyAttribute(other);

            DoubleCoercibleAttribute doubleCoercibleAttribute = (DoubleCoercibleAttribute)other;

            // The other attribute's desired value is forced onto this one before re-coercing, so
            // its unclamped request carries over and is then clamped against the range.
            ForceCurrentValue(doubleCoercibleAttribute.DesiredValue);
            UpdateCoercedValue();
        }

        private void Initialize()
        {
            _coercedValue = AttributeUtility.CoerceValueFromRange(DesiredValue, new RangeLimits<double>(Minimum, Maximum, Units));
            ReformatFromValue(_coercedValue);
        }
    }
}
