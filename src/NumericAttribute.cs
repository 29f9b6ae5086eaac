using System.Diagnostics;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.Internal;
using Newtonsoft.Json.Linq;
using InstrumentFrameworkStrings = NationalInstruments.InstrumentFramework.Resources.Strings;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines an <see cref="Attribute{TVariableType}" /> that holds a numeric value.  
    /// Supports a maximum and minimum value, a numeric value presenter, and publishes a collection of useful numeric values.
    /// </summary>
    /// <typeparam name="TNumericType">The numeric variable type for the attribute.</typeparam>
    public abstract class NumericAttribute<TNumericType> : Attribute<TNumericType> where TNumericType : struct, System.IComparable<TNumericType>
    {
        #region Fields
        private TNumericType _minimum;
        private TNumericType _maximum;
        private TNumericType _interval;

        private INumericValueFormatter _valueFormatter;

        #endregion

        #region Construction

        /// <summary>
        /// Constructs a new attribute by coping the parameters of "that".
        /// </summary>
        /// <param name="that">The attribute to duplicate.</param>
        protected NumericAttribute(NumericAttribute<TNumericType> that)
            : base(that)
        {
            // The formatter is duplicated rather than shared, so changing units on the copy cannot
            // change the units of the source attribute.
            Initialize(that._minimum, that._maximum, that._interval, that.CurrentValueInternal, that._valueFormatter.Duplicate());
        }

        /// <summary>
        /// Constructs a Numeric attribute.
        /// </summary>
        /// <param name="accessBehavior">
        /// Indicates if the attribute is readable, writeable, both, or neither from the end user's perspective.
        /// Forcing and reading from environment variables is still possible regardless of this value.
        /// </param>
        /// <param name="updateBehavior">
        /// Indicates if the attribute change is applied immediately, held in staging,
        /// or has no direct effect.
        /// </param>
        /// <param name="helpSource">The source containing help information.</param>
        /// <param name="minimum">The minimum value for the attribute.</param>
        /// <param name="maximum">The maximum value for the attribute.</param>
        /// <param name="value">The current value for the attribute.</param>
        /// <param name="interval">The increment/decrement changing the value via the GUI will adjust the value by.</param>
        /// <param name="valueFormatter">The valuePresenter used to communicate change as human readable values.</param>
        protected NumericAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, TNumericType minimum, TNumericType maximum, TNumericType value, TNumericType interval, INumericValueFormatter valueFormatter)
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
            // Initialize checks the range before any field is set, so a constructor given a value
            // outside minimum and maximum throws.
            Initialize(minimum, maximum, interval, value, valueFormatter);
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Minimum value of the attribute.
        /// </summary>
        public TNumericType Minimum
        {
            get { return _minimum; }
            private set
            {
                // The attribute is only marked dirty when the value really changes; setting the
                // same bound again does nothing.
                if (!_minimum.Equals(value))
                {
                    _minimum = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Maximum value of the attribute.
        /// </summary>
        public TNumericType Maximum
        {
            get { return _maximum; }
            private set
            {
                if (!_maximum.Equals(value))
                {
                    _maximum = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Determines how much the control interval changes the attribute value by, for applications
        /// that provide a GUI and change the value via the increment/decrement keys.
        /// </summary>
        public TNumericType Interval
        {
            get { return _interval; }
            set
            {
                if (!_interval.Equals(value))
                {
                    _interval = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// The units for attribute.
        /// </summary>
        public IUnits Units
        {
            get { return ValueFormatter.Units; }
            set
            {
                // A null units value is ignored, so the old units stay in place.
                if (value == null)
                {
                    return;
                }

                // Only the base units are compared, so a unit of the same kind with a different
                // prefix is not applied and nothing is marked dirty.
                if (!ValueFormatter.Units.BaseUnits.Equals(value.BaseUnits))
                {
                    ValueFormatter.Units = value;
                    // The current value is reformatted under the new units before the attribute is
                    // marked dirty.
                    this.ReformatFromValue(CurrentValueInternal);
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Value presenter for reformatting the numeric value into a user readable string.
        /// </summary>
        public INumericValueFormatter ValueFormatter => _valueFormatter;

        /// <inheritdoc />
        protected override JToken CurrentValueAsJson
        {
            get
            {
                // A coercible attribute saves the value that was asked for, not the value after
                // coercion, so the request survives a reload even when the range has since
                // changed.
                if (this is ICoercibleAttribute<TNumericType>)
                {
                    return JToken.FromObject(DesiredValue);
                }

                return JToken.FromObject(CurrentValue);
            }

            // Reading a value back goes through the CurrentValue setter, so the normal range
            // checks apply to it.
            set => CurrentValue = value.ToObject<TNumericType>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Update the range and current value of the attribute simultaneously.
        /// </summary>
        /// <remarks>
        /// Verifies the the value is within the range specified.
        /// </remarks>
        /// <param name="value">
        /// New value for the attribute.
        /// </param>
        /// <param name="minimum">
        /// New minimum that the attribute will accept.
        /// </param>
        /// <param name="maximum">
        /// New maximum that the attribute will accept.
        /// </param>
        /// <param name="units">
        /// Units string for the attribute when displayed in the UI.
        /// </param>
        /// <exception cref="AttributeOutOfRangeException">
        /// The new value does not lie in the specified range.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// units is null.
        /// </exception>
        public void UpdateRangeAndValue(TNumericType value, TNumericType minimum, TNumericType maximum, IUnits units)
        {
            // Unlike UpdateRange, this path can throw when the value falls outside the new range,
            // unless the attribute is coercible.
            RangeLimits<TNumericType> range = new RangeLimits<TNumericType>(minimum, maximum, units);
            ForceRangeAndValue(range, value);
        }

        /// <summary>
        /// Updates the range of the attribute.
        /// </summary>
        /// <remarks>
        /// This method is safer than forcing the values in that it will always verify the current value is within
        /// the range specified before making changes to the attribute. As a result, no exceptions are thrown.
        /// </remarks>
        /// <param name="minimum">
        /// The smallest value (inclusive) accepted by this attribute.
        /// </param>
        /// <param name="maximum">
        /// The largest value (inclusive) accepted by this attribute.
        /// </param>
        /// <param name="units">
        /// Units string for the attribute when displayed in the UI.
        /// </param>
        public void UpdateRange(TNumericType minimum, TNumericType maximum, IUnits units)
        {
            // Units with no formatted text count as not yet set, so the first units given are
            // always taken.
            if (string.IsNullOrEmpty(this.Units.FormattedUnits))
            {
                this.Units = units; // If this is the first time we are setting the units set them. 
            }
            else if (!units.BaseUnits.Equals(this.Units.BaseUnits))
            {
                // Units of a different kind are not applied.
                return;
            }

            RangeLimits<TNumericType> range = new RangeLimits<TNumericType>(minimum, maximum, units);

            ICoercibleAttribute<TNumericType> coercibleAttribute = this as ICoercibleAttribute<TNumericType>;

            // A coercible attribute takes the new range first and then moves its value to fit
            // inside it, so it never throws here.
            if (coercibleAttribute != null)
            {
                ForceRangeInternal(range);
                coercibleAttribute.UpdateCoercedValue();
            }
            else
            {
                // The current value is checked before the range changes; if it falls outside, the
                // exception leaves the old range untouched.
                VerifyRangeAndValue(range.Minimum, range.Maximum, CurrentValue);
                ForceRangeInternal(range);
            }
        }

        /// <summary>
        /// Takes a value and coerces it to a location inside the attribute's current range, and then updates the attribute
        /// with the coerced value.
        /// </summary>
        /// <param name="value">Value to coerce.</param>
        public void CoerceAndUpdateValue(TNumericType value)
        {
            bool coerced;

            // The coerced flag is ignored. For example, a value of 12 with a range of 0 to 10 is
            // stored as 10.
            CurrentValue = MathUtility.CoerceIntoRange(this.Minimum, this.Maximum, value, out coerced);
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Updates the attribute with a new range and value, regardless of the current range.
        /// </summary>
        /// <param name="rangeLimits">New value and range for the attribute.  Should parent class need to change the value.</param>
        /// <param name="value">New value for the device ignoring min and max.</param>
        internal void ForceRangeAndValue(RangeLimits<TNumericType> rangeLimits, TNumericType value)
        {
            // A coercible attribute skips the check, because it handles out-of-range values by
            // coercing them instead of rejecting them.
            if (!(this is ICoercibleAttribute<TNumericType>))
            {
                // Perform a special message with valid range if the range is invalid
                VerifyRangeAndValue(rangeLimits.Minimum, rangeLimits.Maximum, value);
            }

            // The range is applied before the value, so any check made when the value is written
            // uses the new bounds.
            ForceRangeInternal(rangeLimits);
            ForceCurrentValue(value);
        }

        /// <summary>
        /// Updates the attribute with a new range, regardless of the current range.
        /// </summary>
        /// <param name="rangeLimits">New value and range for the attribute.</param>
        internal void ForceRangeInternal(RangeLimits<TNumericType> rangeLimits)
        {
            Minimum = rangeLimits.Minimum;
            Maximum = rangeLimits.Maximum;

            // This goes through the Units setter, so a null or same-kind unit in the range limits
            // leaves the existing units in place.
            this.Units = rangeLimits.Units;
        }

        #endregion

        #region Overrides

        /// <summary>
        ///  Replaces current values of the attribute with those of another.
        /// </summary>
        /// <param name="other">Parameter containing replacement values for the existing attribute.</param>
        protected override void DeepCopyAttribute(Attribute<TNumericType> other)
        {
            NumericAttribute<TNumericType> that = (NumericAttribute<TNumericType>)other;
            Minimum = that.Minimum;
            Maximum = that.Maximum;
            Interval = that.Interval;

            // The value is written after the new bounds are in place, so it is checked against the
            // copied range.
            ForceCurrentValue(that.CurrentValueInternal);

            ValueFormatter.DeepCopy(that.ValueFormatter);
            // The value is converted to double, so the unit prefix picked for display matches the
            // copied value.
            ValueFormatter.UpdateUnit(System.Convert.ToDouble(CurrentValueInternal));
        }

        /// <summary>
        /// Verifies that the proposed value is valid.
        /// </summary>
        /// <param name="value">The new value for the attribute.</param>
        /// <exception cref="AttributeOutOfRangeException">
        /// The new value does not lie in the specified range.
        /// </exception>
        protected override void VerifyValue(TNumericType value)
        {
            VerifyValueInRange(Minimum, Maximum, value);
        }

        /// <summary>
        /// Reformat the value if necessary.
        /// Must not be called during construction of class.
        /// </summary>
        /// <param name="value">Value to be reformatted.</param>
        protected override void ReformatFromValue(TNumericType value) { }

        private static void VerifyValueInRange(TNumericType minimum, TNumericType maximum, TNumericType value)
        {
            // A value that is NaN always passes the check. For a double, NaN.Equals(NaN) is true.
            if (double.NaN.Equals(value))
            {
                return;
            }

            // For a double, the CompareTo calls place NaN below every number. The extra test means
            // a NaN minimum rejects every value that is not itself NaN.
            if (value.CompareTo(minimum) < 0 || value.CompareTo(maximum) > 0 || double.NaN.Equals(minimum))
            {
                throw new AttributeOutOfRangeException(
                    InstrumentFrameworkStrings.Value,
                    value,
                    string.Format(InstrumentFrameworkStrings.ValueOutsideRange, minimum, maximum));
            }
        }

        private static void VerifyRangeAndValue(TNumericType minimum, TNumericType maximum, TNumericType value)
        {
            VerifyValueInRange(minimum, maximum, value);
        }
        #endregion

        private void Initialize(TNumericType minimum, TNumericType maximum, TNumericType interval, TNumericType value, INumericValueFormatter valueFormatter)
        {
            // The check runs before any field is assigned, so a failed construction leaves no
            // half-set state behind.
            VerifyRangeAndValue(minimum, maximum, value);
            _minimum = minimum;
            _maximum = maximum;
            _interval = interval;
            _valueFormatter = valueFormatter;
        }

        /// <summary>
        /// The call is compiled out in release builds, and units that do not implement
        /// IVerifyHelper are skipped.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyUnitNotShared(IUnits units)
        {
            IVerifyHelper verifyHelper = units as IVerifyHelper;
            if (verifyHelper == null)
            {
                return;
            }

            verifyHelper.VerifyNotShared(this);
        }
    }
}
