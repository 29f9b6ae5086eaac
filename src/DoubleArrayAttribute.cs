using System.Globalization;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents an double array attribute.
    /// </summary>
    public class DoubleArrayAttribute : ArrayAttribute<double>, IDoubleArrayAttribute
    {
        private readonly INumericValueFormatter _formatter;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="accessBehavior">The access behavior.</param>
        /// <param name="updateBehavior">The update behavior.</param>
        /// <param name="helpSource">The help source.</param>
        /// <param name="value">The value.</param>
        /// <param name="minimum">The minimum valid value.</param>
        /// <param name="maximum">The maximum valid value.</param>
        /// <param name="valueFormatter">The value formatter.</param>
        /// <param name="interval">The increment or decrement increment.</param>
        public DoubleArrayAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior,
            IHelpSource helpSource, double[] value, double minimum, double maximum,
            INumericValueFormatter valueFormatter, double interval = 1.0e-6)
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
            Minimum = minimum;
            Maximum = maximum;
            Interval = interval;
            _formatter = valueFormatter;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="clone">The attribute to copy.</param>
        public DoubleArrayAttribute(DoubleArrayAttribute clone) : base(clone)
        {
            Minimum = clone.Minimum;
            Maximum = clone.Maximum;
            Interval = clone.Interval;
            // The formatter is duplicated so a copy's unit changes do not affect the original.
            _formatter = clone._formatter.Duplicate();
        }

        #region IDoubleArrayAttribute Members

        /// <summary>
        /// Gets or sets the units.
        /// </summary>
        public IUnits Units
        {
            get { return _formatter.Units; }
            set
            {
                // MarkDirty is called only when the units really change.
                bool unitsChanged = _formatter.Units != value;
                _formatter.Units = value;
                if (unitsChanged)
                {
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Gets the minimum valid value.
        /// </summary>
        public double Minimum { get; private set; }

        /// <summary>
        /// Gets the maximum valid value.
        /// </summary>
        public double Maximum { get; private set; }

        /// <summary>
        /// Gets the value formatted with the units.
        /// </summary>
        public string[] FormattedValueWithUnits
        {
            get
            {
                // Assumes CurrentValue has at least Length elements.
                string[] formattedValueWithUnits = new string[Length];
                for (int i = 0; i < Length; i++)
                {
                    formattedValueWithUnits[i] = _formatter.FormatValueWithUnit(CurrentValue[i], new ValuePresenterArgs(null, CultureInfo.CurrentCulture));
                }
                return formattedValueWithUnits;
            }
        }

        /// <summary>
        /// Gets the value formatted with a leading and trailing space.
        /// </summary>
        public string[] FormattedValue
        {
            get
            {
                string[] formattedValue = new string[Length];
                for (int i = 0; i < Length; i++)
                {
                    formattedValue[i] = _formatter.Format(CurrentValue[i], new ValuePresenterArgs(null, CultureInfo.CurrentCulture));
                    // Negative values get only a trailing space. Positive ones get a leading space
                    // as well, so digits line up where the sign would be.
                    if (formattedValue[i].StartsWith(CultureInfo.CurrentCulture.NumberFormat.NegativeSign))
                    {
                        formattedValue[i] += " ";
                    }
                    else
                    {
                        formattedValue[i] = " " + formattedValue[i] + " ";
                    }
                }
                return formattedValue;
            }
        }

        /// <summary>
        /// Gets the amount by which to increment or decrement the value.
        /// </summary>
        public double Interval { get; private set; }

        /// <summary>
        /// Gets the value formatter.
        /// </summary>
        public INumericValueFormatter ValueFormatter
        {
            get { return _formatter; }
        }

        /// <summary>
        /// Gets the formatted values with units for a specified range of index in an array attribute.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="count">The count.</param>
        public string[] GetFormattedValuesWithUnitsForRange(int startIndex, int count)
        {
            string[] formattedValueWithUnits = new string[count];
            int formattedValueIndex = 0;
            // Indices are not checked. A range past the end of CurrentValue throws
            // IndexOutOfRangeException, and a negative count throws when the array is allocated.
            for (int i = startIndex; i < startIndex + count; i++)
            {
                formattedValueWithUnits[formattedValueIndex] = _formatter.FormatValueWithUnit(CurrentValue[i], new ValuePresenterArgs(null, CultureInfo.CurrentCulture));
                formattedValueIndex++;
            }
            return formattedValueWithUnits;
        }
        #endregion
        #region IReferenceAttribute<double[]> Members

        /// <summary>
        /// Duplicates this attribute.
        /// </summary>
        /// <returns>A copy of the attribute.</returns>
        public override IArrayAttribute<double> Duplicate()
        {
            return new DoubleArrayAttribute(this);
        }
        #endregion
        #region IViewModelAttributeFactory Members

        /// <summary>
        /// Creates the view model attribute corresponding to an attribute.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <param name="parent">The parent group view model attribute.</param>
        /// <returns>A new view model attribute for this attribute.</returns>
        public override IViewModelAttribute CreateViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute? parent)
        {
            // A null parent is passed through, despite the non-null assertion.
            return new DoubleArrayViewModelAttribute(this, attributeUpdateStrategy, parent!, Label);
        }

        /// <summary>
        /// Updates the attribute's range and value.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <param name="minimum">The new minimum.</param>
        /// <param name="maximum">The new maximum.</param>
        /// <param name="units">The new units.</param>
        public void UpdateRangeAndValue(double[] value, double minimum, double maximum, IUnits units)
        {
            Minimum = minimum;
            Maximum = maximum;
            CurrentValue = value;
            // Units are set after the value and range. MarkDirty runs even if nothing changed.
            _formatter.Units = units;
            MarkDirty();
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Deep copies common attributes between two instances of <see cref="DoubleArrayAttribute"/>.
        /// </summary>
        /// <param name="other">The object to clone as.</param>
        protected override void DeepCopyAttribute(Attribute<double[]> other)
        {
            base.DeepCopyAttribute(other);

            var originalObj = (DoubleArrayAttribute)other;

            // Copies into the existing formatter instead of sharing the other one.
            _formatter.DeepCopy(originalObj._formatter);

            Minimum = originalObj.Minimum;
            Maximum = originalObj.Maximum;
            Interval = originalObj.Interval;
        }
        #endregion
    }
}
