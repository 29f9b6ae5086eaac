namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Class that represents an instance of a Data signal for the instrument realtime task.
    /// </summary>
    public class Data : IData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Data" /> class.
        /// </summary>
        /// <param name="value">Initial value of the data signal.</param>
        /// <param name="name">Name of the data signal. Only names without white spaces are supported.</param>
        public Data(object value, string name)
        {
            // Both values are stored as given; the no-whitespace rule for the name is not checked
            // here.
            Value = value;
            Name = name;
        }

        /// <summary>
        /// Gets current value of the data signal.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Gets name of the data signal.
        /// </summary>
        public string Name { get; }
    }
}
