using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.DataCapture;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents spectrum data that has been captured from a measurement.
    /// </summary>
    public sealed class SpectrumDataItem : BaseDataItem
    {
        /// <summary>
        /// Instantiates an instance of SpectrumDataItem.
        /// </summary>
        /// <param name="source">The source of the data</param>
        /// <param name="spectrumData">Spectrum data</param>
        /// <param name="startFrequency">Start frequency</param>
        /// <param name="rbw">RBW</param>
        public SpectrumDataItem(string source, Spectrum<double> spectrumData, double startFrequency, double rbw)
        : base(source)
        {
            // The spectrum is stored by reference, so later changes made by the caller show up in
            // this item.
            SpectrumData = spectrumData;
            StartFrequency = startFrequency;
            RBW = rbw;
        }

        /// <summary>
        /// Get the Spectrum data
        /// </summary>
        public Spectrum<double> SpectrumData { get; }

        /// <summary>
        /// Gets or sets the format of the spectrum data.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Gets the start frequency
        /// </summary>
        public double StartFrequency { get; }

        /// <summary>
        /// Gets the RBW
        /// </summary>
        public double RBW { get; }

        /// <summary>
        /// Gets the data source, StartFrequency, RBW, and SampleCount for the Spectrum.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> AggregateMetaData
        {
            get { return CollectMetaData(); }
        }

        #region IDataItem Members

        /// <summary>
        /// Used to determine the type of IDataItem
        /// </summary>
        /// <param name="dataCaptureVisitor">the IDataCaptureVisitor instance</param>
        public override void Accept(IDataCaptureVisitor dataCaptureVisitor)
        {
            dataCaptureVisitor.VisitSpectrumData(this);
        }

        /// <summary>
        /// Indicates if this data item contains data
        /// </summary>
        /// <returns> true if this data item contains data, false otherwise</returns>
        public override bool HasData()
        {
            // An item built around an empty spectrum reports no data.
            return SpectrumData.SampleCount > 0;
        }

        #endregion

        /// <summary>
        /// Generates collection of strings representing the metadata of a SpectrumDataItem
        /// </summary>
        /// <returns>collection of strings representing the metadata of a SpectrumDataItem</returns>
        private IEnumerable<KeyValuePair<string, string>> CollectMetaData()
        {
            // One numeric format serves all three numbers, including the integer sample count.
            string format = DataCaptureUtilities.RawDoubleValueFormat;

            return new[]
            {
                new KeyValuePair<string,string>(
                    Strings.FFTChannel, Source),
                new KeyValuePair<string,string>(
                    Strings.StartFrequency, StartFrequency.ToString(format)),
                new KeyValuePair<string,string>(
                    Strings.RBW, RBW.ToString(format)),
                new KeyValuePair<string,string>(
                    Strings.SampleCount, SpectrumData.SampleCount.ToString(format))
            };
        }
    }
}
