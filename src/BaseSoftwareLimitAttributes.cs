using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Base class for classes which contain Software Limit Attributes. Inherit from this class when design
    /// calls for multiple places where software limits can be defined, and external calculations for effective
    /// range minimum and maximum are desired.
    /// </summary>
    public abstract class BaseSoftwareLimitAttributes : ISoftwareLimitAttributes
    {
        /// <summary>
        /// Initializes a new instance of the BaseSoftwareLimitAttributes class.
        /// </summary>
        /// <param name="startingMinimum">Initial value for the <see cref="IDoubleAttribute.Minimum"/> property
        /// of the created attributes.</param>
        /// <param name="startingMaximum">Initial value for the <see cref="IDoubleAttribute.Maximum"/> property
        /// of the created attributes.</param>
        /// <param name="valueFormatter">Attribute value formatter.</param>
        /// <param name="fallbackInterval">Fallback interval to be used in the event that 10% of the
        /// starting maximum is smaller than what is representable by the double; default is 1.</param>
        /// <param name="helpIdentifierSoftwareLimitsLow">Help identifier for the software limits low attribute</param>
        /// <param name="helpIdentifierSoftwareLimitsHigh">Help identifier for the software limits high attribute</param>
        protected BaseSoftwareLimitAttributes(
            double startingMinimum,
            double startingMaximum,
            DoubleValueFormatter valueFormatter,
            double fallbackInterval,
            string helpIdentifierSoftwareLimitsLow,
            string helpIdentifierSoftwareLimitsHigh)
        {
            // Limits start disabled, so the low and high attributes have no effect until a user
            // turns them on.
            SoftwareLimitsEnabled = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource(nameof(SoftwareLimitsEnabled)),
                false);
            // Both limit attributes share the same bounds, startingMinimum to startingMaximum; the
            // low limit starts at the minimum and the high limit at the maximum, so the initial
            // window is the full range.
            SoftwareLimitLow = AttributeFactory.CreateDoubleCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource(helpIdentifierSoftwareLimitsLow),
                startingMinimum,
                startingMaximum,
                startingMinimum,
                DoubleAttribute.GetPercentageIntervalForValue(
                    startingMinimum,
                    fallbackInterval),
                valueFormatter.Duplicate());
            SoftwareLimitHigh = AttributeFactory.CreateDoubleCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource(helpIdentifierSoftwareLimitsHigh),
                startingMinimum,
                startingMaximum,
                startingMaximum,
                DoubleAttribute.GetPercentageIntervalForValue(
                    startingMaximum,
                    fallbackInterval),
                valueFormatter.Duplicate());
        }

        #region Attributes

        /// <inheritdoc/>
        public IBooleanAttribute SoftwareLimitsEnabled { get; }

        /// <inheritdoc/>
        public IDoubleAttribute SoftwareLimitLow { get; }

        /// <inheritdoc/>
        public IDoubleAttribute SoftwareLimitHigh { get; }

        #endregion Attributes

        /// <summary>
        /// Collect Software limit enabled state and software limit minimum and maximum into a list and return it.
        /// </summary>
        /// <returns>List of Software limit attribute objects.</returns>
        public IEnumerable<IAttribute> CollectSynchronizedChannelAttributes()
        {
            // A new list is built on each call, in the order enabled, low, high.
            return new List<IAttribute>
            {
                SoftwareLimitsEnabled,
                SoftwareLimitLow,
                SoftwareLimitHigh
            };
        }

        /// <summary>
        /// Maps the software limits attributes to and from a lexicon.
        /// </summary>
        /// <param name="lexicon">The lexicon to be exchanged.</param>
        /// <param name="container">The Json data.</param>
        /// <param name="export">True if we are exporting configuration, or false if we are importing.</param>
        /// <param name="softwareLimitLowKey">Key for software limit low setting.</param>
        /// <param name="softwareLimitHighKey">Key for software limit high setting.</param>
        public void ExchangeConfigurationForSoftwareLimits(IConfigurationLexicon lexicon, JContainer container, bool export, string softwareLimitLowKey, string softwareLimitHighKey)
        {
            // The low limit is exchanged before the high limit; on import the low value is applied
            // first.
            lexicon.ExchangeConfiguration(container, softwareLimitLowKey, SoftwareLimitLow, export);
            lexicon.ExchangeConfiguration(container, softwareLimitHighKey, SoftwareLimitHigh, export);
        }

        /// <summary>
        /// Maps the software limit enabled attribute to and from a lexicon.
        /// Called from classes with software limit attributes
        /// </summary>
        /// <param name="lexicon">The lexicon to be exchanged.</param>
        /// <param name="container">The Json data.</param>
        /// <param name="export">True if we are exporting configuration, or false if we are importing.</param>
        /// <param name="softwareLimitsEnabledKey">Key for software limit enabled setting.</param>
        public void ExchangeConfigurationForSoftwareLimitsEnabled(IConfigurationLexicon lexicon, JContainer container, bool export, string softwareLimitsEnabledKey)
        { 
            lexicon.ExchangeConfiguration(container, softwareLimitsEnabledKey, SoftwareLimitsEnabled, export);
        }

        /// <summary>
        /// Base implementation of the interface function, which takes in a rangeMinimum and rangeMaximum (based on the real
        /// specifications of the product) and the software limit low and software limit high settings, and determines what
        /// the max and min settings need to be such that they fit within the rangeMinimum and rangeMaximum while also
        /// fitting the user-defined software limit low and high. It has two purposes:
        /// 1 - if the user is exceeding after untoggling the "limiting to specifications" checkbox, directly turn it back
        /// on and limit the current limits back to their original values
        /// 2 - for use by the model layer code, to compute the min/ max that is used to actually send to nidcpower
        /// (ConfigureVoltageLevelRange, presumably).
        /// </summary>
        /// <param name="rangeMinimum">Optimal minimum setting</param>
        /// <param name="rangeMaximum">Optimal maximum setting</param>
        public void GetEffectiveMinAndMaxBasedOnSoftwareLimits(ref double rangeMinimum, ref double rangeMaximum)
        {
            // Make sure Software Limit High isn't less than Software Limit Low. This could happen due to limit
            // to specifications being toggled off for Software Limits.
            if (EqualityUtility.GreaterThanWithTolerance(SoftwareLimitLow.CurrentValue, SoftwareLimitHigh.CurrentValue))
            {
                // Any user-specified software limit high wins here
                SoftwareLimitLow.CoerceAndUpdateValue(SoftwareLimitHigh.CurrentValue);
            }

            // Only one of these two clamps runs; the low limit is checked against the range top
            // first, and the high limit is checked only when the low one was in range.
            if (EqualityUtility.GreaterThanWithTolerance(SoftwareLimitLow.CurrentValue, rangeMaximum))
            {
                // Example: with a range of 0 to 10 and a low limit of 12, the low limit is set to
                // 10.
                SoftwareLimitLow.CoerceAndUpdateValue(rangeMaximum);
            }
            else if (EqualityUtility.LesserThanWithTolerance(SoftwareLimitHigh.CurrentValue, rangeMinimum))
            {
                // Example: with a range of 0 to 10 and a high limit of -3, the high limit is set
                // to 0.
                SoftwareLimitHigh.CoerceAndUpdateValue(rangeMinimum);
            }

            // The outputs are the intersection of the range and the limits. Example: range 0 to 10
            // with limits 2 to 15 gives 2 to 10. The comparisons use tolerance, so values within
            // it take the limit value.
            rangeMinimum = EqualityUtility.LesserThanWithTolerance(SoftwareLimitLow.CurrentValue, rangeMinimum) ? rangeMinimum : SoftwareLimitLow.CurrentValue;
            rangeMaximum = EqualityUtility.GreaterThanWithTolerance(SoftwareLimitHigh.CurrentValue, rangeMaximum) ? rangeMaximum : SoftwareLimitHigh.CurrentValue;
        }

        /// <summary>
        /// Takes in a rangeMinimum and rangeMaximum (based on the real specifications of the product,
        /// or application constraints) and the software limit low and software limit high settings, and determines what
        /// the max and min settings need to be such that they fit within the rangeMinimum and rangeMaximum while also
        /// fitting the user-defined software limit low and high. It has two purposes:
        /// 1 - if the user is exceeding after untoggling the "limiting to specifications" checkbox, directly turn it back
        /// on and limit the current limits back to their original values
        /// 2 - for use by the model layer code, to compute the min/ max that is used to actually send to nidcpower
        /// (ConfigureVoltageLevelRange, presumably).
        /// 
        /// The Monitor Mode abstract function optionally allows derived classes to provide a slightly different
        /// algorithm specifically for Monitor Mode.
        /// </summary>
        public abstract void UpdateSoftwareLimitsMonitorMode(IInstrumentMemento instrumentMemento, double softwareLimitMinimum, double softwareLimitMaximum);
    }
}
