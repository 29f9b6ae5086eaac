namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Contains the name and data type of the signals that the <see cref="IDataRecorder"/> returns.
    /// </summary>
    public interface IDataInformation
    {
        /// <summary>
        /// The name of a signal returned from the <see cref="IDataRecorder"/>.
        /// </summary>
        string Name{ get; }

        /// <summary>
        /// The data type of the signal with the matching name in the <see cref="IDataInformation.Name"/> property.
        /// </summary>
        NationalInstruments.DataTypes.NIType DataType { get; }
    }
}
