using NationalInstruments.InstrumentFramework.DataCapture;
using NationalInstruments.InstrumentFramework.Resources;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents one x vector and the y vectors plotted against it.
    /// </summary>
    /// <typeparam name="TxData">The type of the x data.</typeparam>
    /// <typeparam name="TyData">The type of the y data.</typeparam>
    public sealed class XYDataItem<TxData, TyData> : BaseDataItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XYDataItem{TxData, TyData}"/> class.
        /// </summary>
        /// <param name="source">The source of the data.</param>
        /// <param name="xData">The x vector.</param>
        /// <param name="yData">The y vectors.</param>
        public XYDataItem(string source, XYDataVector<TxData> xData, IEnumerable<XYDataVector<TyData>> yData) : base(source)
        {
            XData = xData;
            YData = yData.ToArray();
        }

        /// <summary>
        /// Gets the x vector.
        /// </summary>
        public XYDataVector<TxData> XData { get; }

        /// <summary>
        /// Gets the y vectors.
        /// </summary>
        public IEnumerable<XYDataVector<TyData>> YData { get; }

        /// <summary>
        /// Gets or sets the format of the x data.
        /// </summary>
        public string XDataFormat { get; set; }

        /// <summary>
        /// Gets or sets the format of the y data.
        /// </summary>
        public string YDataFormat { get; set; }

        /// <summary>
        /// Gets the source and the sample count of the x vector.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> AggregateMetaData => new[]
        {
            new KeyValuePair<string, string>(Strings.PhysicalChannel, Source),
            new KeyValuePair<string, string>(Strings.SampleCount, XData.Data.Length.ToString(DataCaptureUtilities.RawDoubleValueFormat))
        };

        /// <inheritdoc/>
        public override void Accept(IDataCaptureVisitor dataCaptureVisitor)
        {
            dataCaptureVisitor.VisitXYData(this);
        }

        /// <inheritdoc/>
        public override bool HasData()
        {
            return XData.Data.Length > 0;
        }
    }
}
