namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// An attribute whose value is a collection of points.
    /// </summary>
    public interface IPointCollectionAttribute : IReferenceAttribute<IPointCollection>
    {
    }
}
