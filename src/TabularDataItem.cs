using System.Linq;
using NationalInstruments.InstrumentFramework.DataCapture;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Instrument data item class that represents a TabularData item.
    /// </summary>
    public sealed class TabularDataItem : BaseDataItem
    {
        /// <summary>
        /// Initializes a new instance of <see cref="TabularDataItem"/> class
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="data">The data</param>
        public TabularDataItem(string source, object[] data) : base(source)
        {
            // The array is stored as given, not copied; callers that change it change this item's
            // data.
            Data = data;
        }

        /// <summary>
        /// The data associated with the tabular data item
        /// </summary>
        public object[] Data { get; }

        /// <inheritdoc/>
        public override void Accept(IDataCaptureVisitor dataCaptureVisitor)
        {
            dataCaptureVisitor.VisitTabularData(this);
        }

        /// <inheritdoc/>
        public override bool HasData()
        {
            // Data must not be null; an empty array means the item has no data.
            return Data.Any();
        }
    }
}
