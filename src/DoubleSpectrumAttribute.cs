using System;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a <see cref="Double"/> spectrum model attribute.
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
    public class DoubleSpectrumAttribute : SpectrumAttribute<double>, IDoubleSpectrumAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleSpectrumAttribute"/> class from an existing <see cref="DoubleSpectrumAttribute"/>.
        /// </summary>
        /// <param name="that">The <see cref="DoubleSpectrumAttribute"/> from which to initialize this class.</param>
        public DoubleSpectrumAttribute(DoubleSpectrumAttribute that) : base(that)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleSpectrumAttribute"/> class, setting explicit values for all of the
        /// constructor parameters.
        /// </summary>
        /// <param name="accessBehavior">Gets a value indicating whether this attribute is read-only, write-only, or both.
        /// Use the ReadOnly and WriteOnly options sparingly because they reduce flexibility and constrain the user interface.</param>
        /// <param name="updateBehavior">Determines if the underlying hardware (driver) should wait each time a configuration parameter is set or wait for a group of parameters to be configured.</param>
        /// <param name="helpSource">The help location.</param>
        public DoubleSpectrumAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource)
            :this(accessBehavior, updateBehavior, helpSource, UnitsFactory.CreateMetricUnits(NationalInstruments.InstrumentFramework.Units.None))
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleSpectrumAttribute"/> class, setting explicit values for all of the
        /// constructor parameters.
        /// </summary>
        /// <param name="accessBehavior">Gets a value indicating whether this attribute is read-only, write-only, or both.
        /// Use the ReadOnly and WriteOnly options sparingly because they reduce flexibility and constrain the user interface.</param>
        /// <param name="updateBehavior">Determines if the underlying hardware (driver) should wait each time a configuration parameter is set or wait for a group of parameters to be configured.</param>
        /// <param name="helpSource">The help location.</param>
        /// <param name="units">The units to use when formatting the display string.</param>
        public DoubleSpectrumAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IUnits units)
            :this(accessBehavior, updateBehavior, helpSource, double.MinValue, double.MaxValue, units)
        { }

        /// <summary>
        /// Initializes a new instance class that derives from <see cref="DoubleSpectrumAttribute"/>, setting explicit values for all of the
        /// constructor parameters.
        /// </summary>
        /// <param name="accessBehavior">Gets a value indicating whether this attribute is read-only, write-only, or both.
        /// Use the ReadOnly and WriteOnly options sparingly because they reduce flexibility and constrain the user interface.</param>
        /// <param name="updateBehavior">Determines if the underlying hardware (driver) should wait each time a configuration parameter is set or wait for a group of parameters to be configured.</param>
        /// <param name="helpSource">The help location.</param>
        /// <param name="minimum">The minimum allowed value.</param>
        /// <param name="maximum">The maximum allowed value.</param>
        /// <param name="units">The units to use when formatting the display string.</param>
        public DoubleSpectrumAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, double minimum, double maximum, IUnits units)
            : base(accessBehavior, updateBehavior, helpSource, new Spectrum<double>(0), minimum, maximum, units)
        { }

        /// <inheritdoc/>
        public virtual IDoubleSpectrumAttribute Duplicate()
        {
            // The duplicate is returned typed as IDoubleSpectrumAttribute rather than a general
            // attribute.
            DoubleSpectrumAttribute attr = new DoubleSpectrumAttribute(this);
            return attr;
        }

        /// <inheritdoc/>
        protected override void VerifyValueInRange(Spectrum<double> spectrum, double minimum, double maximum)
        {
            // if min and max has not been set, then don't check value ranges.
            if (minimum <= double.MinValue && maximum >= double.MaxValue)
                return;

            // These min and max values work with the default min and max values
            // to detect whether the user has set a minimum or maximum value.
            // If the user has taken the time to set a nonstandard max or min, then
            // we MUST check to prevent dropping through the casting to a smaller type precision.
            base.VerifyValueInRange(spectrum, minimum, maximum);
        }
    }
}
