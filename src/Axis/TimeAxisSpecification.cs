namespace NationalInstruments.InstrumentFramework.Axis
{
    /// <summary>
    /// Provides the static configuration specification for an <see cref="TimeAxisConfiguration"/>.
    /// </summary>
    public class TimeAxisSpecification : AxisSpecification
    {
        private readonly string _identifierPrefix;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeAxisSpecification"/> class.
        /// </summary>
        /// <param name="identifierPrefix">The identifier prefix of the axis, defaults to empty string.</param>
        public TimeAxisSpecification(string identifierPrefix = "")
        {
            // An empty prefix leaves the time axis identifier as the plain time label.
            _identifierPrefix = identifierPrefix;
        }

        /// <inheritdoc />
        public override AxisConfiguration CreateAxisConfiguration()
        {
            return new TimeAxisConfiguration(_identifierPrefix);
        }
    }
}
