using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.DataManagement;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a <see cref="Double"/> value model attribute.
    /// </summary>
    /// 
    /// <threadsafety static="public" instance="public"/>
    /// 
    /// <remarks>
    /// Attributes expose data to the programmer using a three-layer approach that decouples
    /// instrumentation data from the UI and from the instrument out-of-the-box. Models store
    /// instrument data. Update strategies move data from the model to the view model, which acts
    /// as an intermediary layer between data in the instrument and data for the UI.
    /// </remarks>
    public class DoubleAttribute : NumericAttribute<double>, IDoubleAttribute, IDoubleViewModelAttributeFactory
    {
        #region Private Fields
        /// <summary>
        /// Holds the unit-converted value from the last ReformatFromValue call; it can be NaN when
        /// the units have no metric equivalent, and FormattedUnits depends on that.
        /// </summary>
        private double _metricValue;
        #endregion Private Fields

        #region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleAttribute"/> class from an existing <see cref="DoubleAttribute"/>.
        /// </summary>
        /// <param name="that">The <see cref="DoubleAttribute"/> from which to initialize this class.</param>
        /// <remarks>
        /// Your implementation of <see cref="Attribute{T}.CollectConfiguration()"/> must return a string 
        /// that you can use to initialize this class.
        /// </remarks>
        public DoubleAttribute(DoubleAttribute that) : base(that)
        {
            // The copy constructor re-derives the metric value from the copied current value
            // instead of relying on the base copy to carry it.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleAttribute"/> class, setting explicit values for all of the
        /// constructor parameters.
        /// </summary>
        /// <param name="accessBehavior">
        /// Tell the driver if this attribute is read-only, write-only, or both by setting this parameter to 
        /// <see cref="AttributeAccessBehavior.ReadOnly"/>, <see cref="AttributeAccessBehavior.WriteOnly"/>, or 
        /// <see cref="AttributeAccessBehavior.ReadWrite"/>, respectively. Use the ReadOnly and WriteOnly options 
        /// sparingly because they reduce flexibility and constrain the user interface.
        /// </param>
        /// <param name="updateBehavior">Specifies whether your driver should update the hardware synchronously or asynchronously.</param>
        /// <param name="helpSource">The help location.</param>
        /// <param name="minimum">The minimum expected value.</param>
        /// <param name="maximum">The maximum expected value.</param>
        /// <param name="value">The value.</param>
        /// <param name="interval">The interval.</param>
        /// <param name="valueFormatter">The value formatter to use when presenting this attribute to an end-user.</param>
        /// <remarks>
        /// NOTE: By using the minimum and maximum parameters of this constructor you
        /// are implementing <see cref="iic-Attributes-Default-Range-Checking" /> for
        /// this DoubleAttribute. 
        /// </remarks>
        /// <exception cref="ArgumentNullException">value is null.</exception>
        public DoubleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource,
            double minimum, double maximum, double value, double interval, DoubleValueFormatter valueFormatter)
            : base(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, interval, valueFormatter)
        {
            Initialize();
        }
        #endregion Public Constructors

        #region Public Properties
        /// <summary>
        /// Gets the current value of this attribute using the formatting specified by the value formatter of this attribute.
        /// </summary>
        public string FormattedValue
        {
            get
            {
                // Values that do not start with the culture's negative sign get a leading space,
                // so signed and unsigned values take the same width in the display.
                string formatted = ValueFormatter.Format(CurrentValue, new ValuePresenterArgs(null, CultureInfo.CurrentCulture));
                if (formatted.StartsWith(CultureInfo.CurrentCulture.NumberFormat.NegativeSign))
                {
                    // For a negative value the sign itself fills the leading column, so only the
                    // trailing space is added; "-1.5" becomes "-1.5 " and "1.5" becomes " 1.5 ".
                    return formatted + " ";
                }
                return " " + formatted + " ";
            }
        }

        /// <summary>
        /// Gets the formatted unit-converted value of this attribute.
        /// </summary>
        public string FormattedValueWithUnits 
        {
            get
            {
                return ValueFormatter.FormatValueWithUnit(CurrentValue, new ValuePresenterArgs(null, CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// Gets the formatted unit-converted units of this attribute.
        /// </summary>
        public string FormattedUnits
        {
            get
            {
                if (Available)
                {
                    // The return value is thrown away; this call runs only for its side effect on
                    // the formatter before the units are read.
                    ValueFormatter.Format(CurrentValue, new ValuePresenterArgs(null, CultureInfo.CurrentCulture));
                    
                    // A NaN metric value means the units have no metric form, so an empty string
                    // is returned instead of a unit label.
                    if (!double.IsNaN(_metricValue))
                    {
                        return ValueFormatter.Units.FormattedUnits;
                    }
                    return string.Empty;
                }
                // When the attribute is unavailable no unit text is shown and the formatter is not
                // touched.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the metric value of this attribute.
        /// </summary>
        /// <remarks>
        /// This property returns the value of this attribute converted to
        /// its corresponding unit-converted value. The unit-converted value is a metric
        /// value calculated for display purposes. If a unit converted value is not available a corresponding
        /// value is returned. Since a value can have no metric equivalent (such as Volts^2/Hz^-1), 
        /// you should always test the return value with <see cref="double.IsNaN(double)"/>.
        /// </remarks>
        public double MetricValue
        {
            get
            {
                return _metricValue;
            }
        }

        /// <summary>
        /// Gets the metric multiplier (this is the prefix multiplier without any additional value multiplier e.g., residual gain in a Strain units type) of this attribute.
        /// </summary>
        public double MetricMultiplier
        {
            get
            {
                // This is the prefix multiplier alone, as the summary above states; any extra
                // value multiplier the units carry is not included.
                return Units.ValueMultiplier;
            }
        }
        #endregion Public Properties

        #region Private Properties
        private DoubleValueFormatter DoubleValueFormatter
        {
            get
            {
                return (DoubleValueFormatter)ValueFormatter;
            }
        }
        #endregion Private Properties

        #region Helpers
        /// <summary>
        /// Gets a "nice" interval value for the given model interval value. It's a percentage of the interval the Instrument 
        /// Designer computes by default. If the starting value is zero, then the fallback value is used.
        /// </summary>
        /// <param name="value">The initial value to produce an interval value from.</param>
        /// <returns>A nice starting value for an interval value.</returns>
        public static double GetPercentageIntervalForValue(double value)
        {
            return GetPercentageIntervalForValue(value, 1.0);
        }

        /// <summary>
        /// Gets a "nice" interval value for the given model interval value. It's a percentage of the interval the Instrument 
        /// Designer computes by default. If the starting value is zero, then the fallback value is used.
        /// </summary>
        /// <param name="value">The initial value to produce an interval value from.</param>
        /// <param name="fallbackInterval">The fallback value to use when the initial value is 0.</param>
        /// <returns>A nice starting value for an interval value.</returns>
        public static double GetPercentageIntervalForValue(double value, double fallbackInterval)
        {
            // The interval is five percent of the value's power of ten; for example, a value of
            // 250 with exponent 2 gives 10^2 * 0.05 = 5.
            int i = MetricUnitsUtility.GetExponent(value);
            double valueInterval = Math.Pow(10.0, i) * 0.05;

            // Zero has no meaningful exponent, so the computed interval is discarded and the
            // caller's fallback is used instead.
            if (value == 0)
            {
                return fallbackInterval;
            }
            return valueInterval;
        }
        #endregion Helpers

        #region Operations

        /// <summary>
        /// Updates the DoubleValueFormatter to use the DigitsOfPrecisionFormatting and to use the given metric prefix and number of digits
        /// </summary>
        /// <param name="metricPrefix">Base metric multiplier to display the value.</param>
        /// <param name="digits">The total number of precision digits after or including the decimal point and before the metric prefix.</param>
        /// <param name="numberOfDigitsBeforeDecimal">The number of digits before decmial point.</param>
        public void UpdateDigitsOfPrecisionFormat(MetricPrefix metricPrefix, int digits, int numberOfDigitsBeforeDecimal)
        {
            DoubleValueFormatter.UpdateDigitsOfPrecisionFormat(metricPrefix, digits, numberOfDigitsBeforeDecimal);
            // MarkDirty flags the attribute so the updated formatting reaches the driver and view
            // models.
            MarkDirty();
        }

        /// <summary>
        /// Updates the given formatting units.
        /// </summary>
        /// <param name="mode">The mode to use when formatting.</param>
        /// <param name="digits">The number of significant digits.</param>
        /// <param name="showTrailingZeros">Whether or not to pad formatting with trailing zeros.</param>
        public void UpdateFormatting(DoubleFormattingMode mode, int digits, bool showTrailingZeros)
        {
            // MarkDirty is skipped when nothing has changed, so repeated calls with the same
            // settings trigger no refresh.
            if (!(DoubleValueFormatter.FormatMode.Equals(mode)
                && DoubleValueFormatter.Digits.Equals(digits)
                && DoubleValueFormatter.ShowTrailingZeros.Equals(showTrailingZeros)))
            {
                DoubleValueFormatter.UpdateFormatting(mode, digits, showTrailingZeros);
                MarkDirty();
            }
        }

        /// <summary>
        /// Updates the set of supported entry prefixes for this attribute.
        /// </summary>
        /// <param name="supportedEntryPrefixes">The entry prefixes to support.</param>
        public void UpdateSupportedEntryPrefixes(IEnumerable<MetricPrefix> supportedEntryPrefixes)
        {
            DoubleValueFormatter.Units.UpdateSupportedEntryPrefixes(supportedEntryPrefixes);
            // This always marks the attribute dirty, even when the prefix set is the same as
            // before.
            MarkDirty();
        }

        /// <summary>
        /// Updates the interval to be equal to the <see cref="GetPercentageIntervalForValue(double)"/>.
        /// The Modifications do not get applied until the model attribute is accessed by the instrument
        /// driver and marked clean.
        /// </summary>
        public void UpdateIntervalBasedOnCurrentValue()
        {
            // The value is first rounded to the displayed precision, so the interval follows the
            // digits shown rather than hidden ones; this throws NotSupportedException for other
            // formatting modes.
            double value = GetCurrentValueRoundedForInterval(CurrentValue);
            // The current interval is the fallback, so a zero value leaves the interval unchanged.
            Interval = GetPercentageIntervalForValue(value, Interval);
        }

        /// <summary>
        /// Creates a Double View Model Attribute from this attribute
        /// </summary>
        /// <param name="attributeUpdateStrategy">The update strategy for this view model attribute.</param>
        /// <param name="parent">The parent of this view model attribute.</param>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="interactionModes">The interaction modes of this view model attribute.</param>
        /// <returns>Returns a Double View model attribute with the same properties as this attribute</returns>
        public IDoubleViewModelAttribute CreateDoubleViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name,
            NumericTextBoxInteractionModes interactionModes)
        {
            return CreateDoubleViewModelAttribute(attributeUpdateStrategy, parent, name, interactionModes, ViewModelAttributeOptions.None);
        }

        /// <summary>
        /// Creates a Double View Model Attribute from this attribute
        /// </summary>
        /// <param name="attributeUpdateStrategy">The update strategy for this view model attribute.</param>
        /// <param name="parent">The parent of this view model attribute.</param>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="interactionModes">The interaction modes of this view model attribute.</param>
        /// <param name="viewModelAttributeOptions">The options for creation of the view model attribute.</param>
        /// <returns>Returns a Double View model attribute with the same properties as this attribute</returns>
        public IDoubleViewModelAttribute CreateDoubleViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name,
            NumericTextBoxInteractionModes interactionModes,
            ViewModelAttributeOptions viewModelAttributeOptions)
        {
            return new Internal.DoubleViewModelAttribute(attributeUpdateStrategy, this, parent, name,
                interactionModes, viewModelAttributeOptions);
        }

        /// <summary>
        /// This method is for local Experiment Designer use only. It's used to create a Double View Model Attribute from this attribute.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The update strategy for this view model attribute.</param>
        /// <returns></returns>
        public IDoubleViewModelAttribute CreateDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            // This overload has no parent and uses an empty name, with arrow-key, button and text
            // entry all enabled.
            return CreateDoubleViewModelAttribute(attributeUpdateStrategy, null, string.Empty,
                NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.TextInput);
        }

        /// <summary>
        /// Creates a read-only Double View Model Attribute from this attribute
        /// </summary>
        /// <param name="attributeUpdateStrategy">The update strategy for this view model attribute.</param>
        /// <param name="parent">The parent of this view model attribute.</param>
        /// <param name="name">The name of the parameter.</param>
        /// <returns>Returns a Double View model attribute with the same properties as this attribute</returns>
        public IDoubleViewModelAttribute CreateReadOnlyDoubleViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name)
        {
            return CreateReadOnlyDoubleViewModelAttribute(attributeUpdateStrategy, parent, name, ViewModelAttributeOptions.None);
        }

        /// <summary>
        /// Creates a read-only Double View Model Attribute from this attribute
        /// </summary>
        /// <param name="attributeUpdateStrategy">The update strategy for this view model attribute.</param>
        /// <param name="parent">The parent of this view model attribute.</param>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="viewModelAttributeOptions">The options for creation of the view model attribute.</param>
        /// <returns>Returns a Double View model attribute with the same properties as this attribute</returns>
        public IDoubleViewModelAttribute CreateReadOnlyDoubleViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name,
            ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // The inner view model is built with no interaction modes and then wrapped, so the
            // read-only wrapper is the only object handed out.
            var doubleViewModelAttribute = new Internal.DoubleViewModelAttribute(attributeUpdateStrategy, this, parent, name,
                NumericTextBoxInteractionModes.None, viewModelAttributeOptions);
            IDoubleViewModelAttribute readOnlyDoubleViewModelAttribute = new Internal.ReadOnlyDoubleViewModelAttribute(doubleViewModelAttribute);

            return readOnlyDoubleViewModelAttribute;
        }

        /// <summary>
        /// This method is for local Experiment Designer use only. It's used to create a read-only Double View Model Attribute from this attribute.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The update strategy for this view model attribute.</param>
        /// <returns></returns>
        public IDoubleViewModelAttribute CreateReadOnlyDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            return CreateReadOnlyDoubleViewModelAttribute(attributeUpdateStrategy, null, string.Empty);
        }

        /// <summary>
        /// Creates a <see cref="IDoubleViewModelAttribute"/> that will fire fine-grained change notifications when the underlying value changes.
        /// This should generally only be used when attribute values are being polled while the priority of the thread on which they are polled
        /// is less than the priority of the Dispatcher thread.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The update strategy for this view model attribute.</param>
        /// <param name="parent">The parent of this view model attribute.</param>
        /// <param name="name">The name of the parameter.</param>
        /// <returns>Returns a Double View model attribute with the same properties as this attribute</returns>
        public IDoubleViewModelAttribute CreateFastReadOnlyDoubleViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name)
        {
            return CreateFastReadOnlyDoubleViewModelAttribute(attributeUpdateStrategy, parent, name, ViewModelAttributeOptions.None);
        }

        /// <summary>
        /// Creates a <see cref="IDoubleViewModelAttribute"/> that will fire fine-grained change notifications when the underlying value changes.
        /// This should generally only be used when attribute values are being polled while the priority of the thread on which they are polled
        /// is less than the priority of the Dispatcher thread.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The update strategy for this view model attribute.</param>
        /// <param name="parent">The parent of this view model attribute.</param>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="viewModelAttributeOptions">The options for creation of the view model attribute.</param>
        /// <returns>Returns a Double View model attribute with the same properties as this attribute</returns>
        public IDoubleViewModelAttribute CreateFastReadOnlyDoubleViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name,
            ViewModelAttributeOptions viewModelAttributeOptions)
        {
            // Same wrapping pattern as the read-only variant, but it uses the fast view model type
            // for its finer change notifications.
            var doubleViewModelAttribute = new Internal.FastDoubleViewModelAttribute(attributeUpdateStrategy, this, parent, name,
                NumericTextBoxInteractionModes.None, viewModelAttributeOptions);
            IDoubleViewModelAttribute fastReadOnlyDoubleViewModelAttribute = new Internal.FastReadOnlyDoubleViewModelAttribute(doubleViewModelAttribute);
            return fastReadOnlyDoubleViewModelAttribute;
        }

        /// <summary>
        /// Creates a Coercible Double View Model Attribute from this attribute.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The update strategy for this view model attribute.</param>
        /// <param name="parent">The parent of this view model attribute.</param>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="interactionModes">The interaction modes of this view model attribute.</param>
        /// <param name="viewModelAttributeOptions">The options for creation of the view model attribute.</param>
        /// <param name="coercingFunction"> A function that will coerce the value to a valid value.</param>
        /// <returns>Returns a Double View model attribute with the same properties as this attribute</returns>
        public IDoubleViewModelAttribute CreateCoercibleDoubleViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name,
            NumericTextBoxInteractionModes interactionModes,
            ViewModelAttributeOptions viewModelAttributeOptions,
            Func<double, double> coercingFunction)
        {
            return new Internal.CoercibleDoubleViewModelAttribute(attributeUpdateStrategy, this, parent, name, interactionModes, viewModelAttributeOptions, coercingFunction);
        }

        /// <summary>
        /// Creates a view model attribute for this model attribute.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy to use for the view model attribute. The update 
        ///                     strategy specifies how to update the model from the view model and vice versa.</param>
        /// <param name="parent">A parent of the view model attribute.</param>
        /// <returns>The created view model attribute.</returns>
        /// <remarks>
        /// <para>
        /// When called, this method allocates memory to hold the view model attribute and sets the initial
        /// values of the view model attribute using the model attribute. It also passes the model
        /// attribute and the given update strategy to the view model attribute constructor.
        /// </para>
        /// </remarks>
        public override IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent)
        {
            // The attribute's Label is used as the view model name, and only text entry is
            // enabled.
            return new Internal.DoubleViewModelAttribute(attributeUpdateStrategy, this, parent, Label,
                NumericTextBoxInteractionModes.TextInput, ViewModelAttributeOptions.None);
        }

        /// <summary>
        /// Gets a value containing the configuration information for this attribute.
        /// </summary>
        /// <returns>
        /// The current value of this attribute using the formatting specified by the value formatter of this attribute.
        /// </returns>
        public override string CollectConfiguration()
        {
            // The configuration string uses the current culture, so a string collected under one
            // culture may not parse under another.
            return ValueFormatter.Format(CurrentValue, new ValuePresenterArgs(null, CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Converts the attribute values to the target <see cref="Units"/> using the provided converter method.
        /// </summary>
        /// <param name="fromUnits">The current units.</param>
        /// <param name="toUnits">The desired units.</param>
        /// <param name="converter">The converter delegate.</param>
        public void ConvertUnits(Units fromUnits, Units toUnits, UnitConverterDelegate converter)
        {
            // Value, minimum and maximum are all converted with the same converter before being
            // applied together through UpdateRangeAndValue.
            double currentValue = converter(fromUnits, toUnits, CurrentValue);
            double minimum = converter(fromUnits, toUnits, Minimum);
            double maximum = converter(fromUnits, toUnits, Maximum);
            IUnits units = UnitsFactory.CreateMetricUnits(toUnits);
            UpdateRangeAndValue(currentValue, minimum, maximum, units);
        }

        /// <summary>
        /// Converts the attribute values to the target units using the provided converter method.
        /// Ratiometric units are a special case of sensitivity where the input and output units are the same. The values are converted
        /// neither to nor from the "Ratiometric" pseudo-unit; rather the units are changed to nothing but the multiplier. For example,
        /// a sensitivity of 5mV/mA/V is changed to 0.005mV/mA when ratiometric = true.
        /// </summary>
        /// <param name="numerator">The sensitivity numerator.</param>
        /// <param name="fromUnits">The current denominator units.</param>
        /// <param name="toUnits">The desired denominator units.</param>
        /// <param name="converter">The converter delegate.</param>
        /// <param name="ratiometric">Whether the units are ratiometic.</param>
        public void ConvertSensitivityUnits(Units numerator, Units fromUnits, Units toUnits, UnitConverterDelegate converter, bool ratiometric)
        {
            // The arguments run from toUnits to fromUnits here, the reverse of ConvertUnits,
            // because the new units sit in the sensitivity's denominator.
            double currentValue = converter(toUnits, fromUnits, CurrentValue);
            double minimum = Minimum;
            // Infinite bounds mean no limit, so they are kept as they are and never passed to the
            // converter.
            if (!double.IsNegativeInfinity(minimum))
            {
                minimum = converter(toUnits, fromUnits, minimum);
            }
            double maximum = Maximum;
            if (!double.IsPositiveInfinity(maximum))
            {
                maximum = converter(toUnits, fromUnits, maximum);
            }
            // Ratiometric units drop the numerator, keeping only the multiplier over toUnits.
            IUnits units = ratiometric
                ? UnitsFactory.CreateRatiometricSensitivityUnits(toUnits)
                : UnitsFactory.CreateSensitivityUnits(toUnits, numerator);
            UpdateRangeAndValue(currentValue, minimum, maximum, units);
        }

        /// <summary>
        /// Essentially a factory method copying this attribute. This is useful when querying the instrument for this
        /// attribute's capabilities. When the capability is queried,it is best to return a specific instance of this attribute
        /// type as opposed to the generic IAttribute returned by <see cref="IAttribute.Duplicate()"/>.
        /// </summary>
        /// <returns>This attribute's configuration data in the form of a new attribute</returns>
        public virtual IDoubleAttribute Duplicate()
        {
            return new DoubleAttribute(this);
        }
        #endregion Operations

        #region Overrides
        /// <summary>
        /// Reformats the metric value and retrieves the updated unit conversion values.
        /// </summary>
        /// <param name="value">The value to reformat with.</param>
        protected override void ReformatFromValue(double value)
        {
            // Every value change recomputes the metric value and updates the formatter's unit for
            // display.
            _metricValue = ValueFormatter.UpdateUnit(value);
        }

        /// <inheritdoc />
        protected override void DeepCopyAttribute(Attribute<double> other)
        {
            DoubleAttribute attr = (DoubleAttribute)other;
            // The metric value is copied before the base deep copy runs, so it is in place before
            // any base-class steps happen.
            _metricValue = attr._metricValue;

            base.DeepCopyAttribute(other);
        }
        #endregion Overrides

        #region Private/Protected Methods
        private void Initialize()
        {
            // Uses the internal current value so that the metric value is ready as soon as
            // construction finishes.
            ReformatFromValue(CurrentValueInternal);
        }

        /// <summary>
        /// Rounds the <paramref name="value"/> based on how coarse the interval for the attribute is suppose to be.
        /// </summary>
        /// <param name="value">The value to round.</param>
        /// <returns>The rounded value.</returns>
        private double GetCurrentValueRoundedForInterval(double value)
        {
            if (DoubleValueFormatter.FormatMode == DoubleFormattingMode.DigitsOfPrecision)
            {
                // In digits-of-precision mode, Digits counts decimal places, and ties round away
                // from zero.
                return Math.Round(value, DoubleValueFormatter.Digits, MidpointRounding.AwayFromZero);
            }
            else if (DoubleValueFormatter.FormatMode.HasSignificantDigitsOrOnesPlaceFormatting())
            {
                int metricExponent = MetricUnitsUtility.GetExponent(value);
                // For example, with 3 significant digits and value 250 (exponent 2), this gives 3
                // - 3 = 0 decimal places.
                int decimalPositionOfLastSignificantDigit = DoubleValueFormatter.Digits - (metricExponent + 1);

                return MathUtility.RoundToSignificantDigits(value, decimalPositionOfLastSignificantDigit);
            }
            else
            {
                // Any other formatting mode is rejected, so UpdateIntervalBasedOnCurrentValue
                // fails in those modes.
                throw new NotSupportedException();
            }
        }
        #endregion Private/Protected Methods
    }
}
