namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides access to the underlying double values and strings associated with an enum double attribute to be used by the statistics
    /// measurement view.
    /// </summary>
    public class EnumDoubleAttributeValueSourceRangeProvider : IStatisticsValueSourceRangeProvider
    {
        /// <summary>
        /// May be null; the two range properties then return their fallback values.
        /// </summary>
        private readonly IEnumAttribute<double> _rangeAttribute;
        private readonly IEnumViewModelAttribute _rangeViewModelAttribute;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rangeAttribute">The range attribute.</param>
        /// <param name="updateStrategy">The attribute update strategy.</param>
        public EnumDoubleAttributeValueSourceRangeProvider(IEnumAttribute<double> rangeAttribute, IAttributeUpdateStrategy updateStrategy)
        {
            _rangeAttribute = rangeAttribute;
            // Assumes a non-null attribute also implements IEnumViewModelAttributeFactory;
            // otherwise the cast throws.
            _rangeViewModelAttribute = rangeAttribute != null
                ? ((IEnumViewModelAttributeFactory)rangeAttribute).CreateReadOnlyEnumViewModelAttribute(updateStrategy)
                : null;
        }

        /// <summary>
        /// Returns an IViewModelAttribute associated with the current value for the range.
        /// </summary>
        public IViewModelAttribute RangeViewModelAttribute => _rangeViewModelAttribute;

        /// <summary>
        /// Returns the double value associated with the current range.  Will return NegativeInfinity if undefined.
        /// </summary>
        public double RangeValueForSorting => _rangeAttribute?.CurrentValue ?? double.NegativeInfinity;

        /// <summary>
        /// Returns the display string associated with the current range.  Will return empty if undefined.
        /// </summary>
        public string RangeDisplayString => _rangeViewModelAttribute?.DisplayString ?? string.Empty;
    }
}
