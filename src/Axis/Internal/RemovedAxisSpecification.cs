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
    }
}
