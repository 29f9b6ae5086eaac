namespace NationalInstruments.InstrumentFramework.Axis.Internal
{
    /// <summary>
    /// Marker type for axes have been removed by migration
    /// </summary>
    internal sealed class RemovedAxisSpecification : AxisSpecification
    {
        public RemovedAxisSpecification(string identifier)
        {
            Identifier = identifier;
        }

        /// <summary>
        /// A removed axis is only dequeued for removal; no configuration is made from it.
        /// </summary>
        public override AxisConfiguration CreateAxisConfiguration()
        {
            throw new System.NotSupportedException();
        }
    }
}
