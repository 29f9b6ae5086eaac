namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a single attribute value returned by <see cref="IDataRecorderObserver.OnNewData"/>
    /// captured by <see cref="IDataRecorder"/> based on currently selected measurement channels
    /// and attribute list.
    /// </summary>
    public interface IData
    {
        /// <summary>
        /// The captured value of the matching attribute.
        /// </summary>
        object Value { get; }

        /// <summary>
        /// Name of the measurement channel followed by the full name of the matching attribute.
        /// </summary>
        string Name { get; }
    }
}
