// Stand-in for NationalInstruments.DataValues.DynamicCluster of the maker's data values assembly.
namespace NationalInstruments.DataValues
{
    /// <summary>
    /// Named values of several types, written as one data item.
    /// </summary>
    public sealed class DynamicCluster
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicCluster"/> class.
        /// </summary>
        public DynamicCluster(string[] names, object[] values)
        {
            Names = names;
            Values = values;
        }

        /// <summary>Gets the element names.</summary>
        public string[] Names { get; }

        /// <summary>Gets the element values.</summary>
        public object[] Values { get; }
    }
}
