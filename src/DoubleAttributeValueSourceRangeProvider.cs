namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The <see cref="DoubleAttributeValueSourceRangeProvider"/> class provides display and ordering values for aggregate
    /// data range views created with attribute-backed range values.
    /// </summary>
    /// <remarks>
    /// You should only interact with the <see cref="DoubleAttributeValueSourceRangeProvider"/> class if you need to implement
    /// and instance of the <see cref="IStatisticsValueSourceRangeProvider"/> interface.
    /// </remarks>
    /// 
    /// <threadsafety static="public" instance="public"/>
    public class DoubleAttributeValueSourceRangeProvider : IStatisticsValueSourceRangeProvider
    {
        #region Private Member Variables
        /// <summary>
        /// This field may be null when row sorting is not needed; every member below handles that.
        /// </summary>
        private readonly IDoubleAttribute _rangeAttribute;
        private readonly IDoubleViewModelAttribute _rangeViewModelAttribute;
        #endregion Private Member Variables

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleAttributeValueSourceRangeProvider"/> class, using specified values for the underlying <see cref="IDoubleAttribute"/> and <see cref="IDoubleViewModelAttribute"/>.
        /// </summary>
        /// <param name="rangeAttribute">The range attribute to use.  This value can be null if row sorting support is not needed.</param>
        /// <param name="updateStrategy">The update strategy that populates the view model from the attribute.</param>
        public DoubleAttributeValueSourceRangeProvider(IDoubleAttribute rangeAttribute, IAttributeUpdateStrategy updateStrategy)
        {
            _rangeAttribute = rangeAttribute;

            // The null-conditional leaves the view model null for a null attribute; a non-null
            // attribute that does not implement the factory interface throws InvalidCastException.
            _rangeViewModelAttribute = ((IDoubleViewModelAttributeFactory)rangeAttribute)?.CreateReadOnlyDoubleViewModelAttribute(updateStrategy);
        }
        #endregion Constructors

        #region Public Properties
        /// <inheritdoc/>
        public IViewModelAttribute RangeViewModelAttribute
        {
            get
            {
                return _rangeViewModelAttribute;
            }
        }

        /// <inheritdoc/>
        /// <value> Always returns the range attribute's current value.  If no range attribute is set, returns double.NegativeInfinity.</value>
        public double RangeValueForSorting
        {
            get
            {
                // Negative infinity puts rows without a range attribute before every real value
                // when sorting ascending.
                return _rangeAttribute?.CurrentValue ?? double.NegativeInfinity;
            }
        }

        /// <inheritdoc/>
        /// <value> Always returns the range view model attribute's physical value.  If no range attribute is set, returns an empty string.</value>
        public string RangeDisplayString
        {
            get
            {
                // An empty string is returned when there is no view model, so bindings never
                // receive null.
                return _rangeViewModelAttribute?.DisplayString ?? string.Empty;
            }
        }
        #endregion Public Properties
    }
}
