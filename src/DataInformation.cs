using NationalInstruments.DataTypes;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Class that defines name and type of a data signal.
    /// </summary>
    public class DataInformation : IDataInformation
    {
        /// <summary>
        /// Name and type are fixed at construction and exposed read-only.
        /// </summary>
        private readonly string name;
        private readonly NIType dataType;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataInformation" /> class.
        /// </summary>
        /// <param name="name">Name of the data signal.</param>
        /// <param name="dataType">Type of the data signal.</param>
        public DataInformation(string name, NIType dataType)
        {
            this.name = name;
            this.dataType = dataType;
        }

        /// <summary>
        /// Gets name of the data signal.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets type of the data signal.
        /// </summary>
        public NIType DataType
        {
            get { return dataType; }
        }
    }
}
