using NationalInstruments.InstrumentFramework.DataCapture;
using NationalInstruments.InstrumentFramework.Resources;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a relative double-precision floating-point waveform.
    /// </summary>
    public sealed class RelativeWaveformDataItem : BaseDataItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RelativeWaveformDataItem"/> class.
        /// </summary>
        /// <param name="source">The name of the resource associated with this property.</param>
        /// <param name="relativeWaveformData">An array of double-precision floating-point waveforms.</param>
        public RelativeWaveformDataItem(string source, RelativeWaveform<double> relativeWaveformData) : base(source)
        {
            RelativeWaveformData = relativeWaveformData;
        }

        /// <summary>
        /// Gets the relative waveform data.
        /// </summary>
        public RelativeWaveform<double> RelativeWaveformData { get; }

        /// <summary>
        /// Gets or sets the format for this relative waveform data.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Gets the meta data about this relative waveform data.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> AggregateMetaData
        {
            // Rebuilt on every read, so the values always follow the current waveform and each
            // enumeration gets a fresh array.
            get { return CollectMetaData(); }
        }

        /// <inheritdoc/>
        public override void Accept(IDataCaptureVisitor dataCaptureVisitor)
        {
            // Double dispatch: the visitor picks its waveform-specific handling through this call.
            dataCaptureVisitor.VisitRelativeWaveformData(this);
        }

        /// <inheritdoc/>
        public override bool HasData()
        {
            // A waveform with zero samples counts as having no data, even though its start time
            // and interval are still set.
            return RelativeWaveformData.SampleCount > 0;
        }

        private IEnumerable<KeyValuePair<string, string>> CollectMetaData()
        {
            // All four values share the raw double format, so the sample count is formatted the
            // same way as the timing values.
            string format = DataCaptureUtilities.RawDoubleValueFormat;
            // Pairs are exported in this order: channel, start time, sample interval, sample
            // count.
            return new[]
            {
              new KeyValuePair<string, string>(NationalInstruments.InstrumentFramework.Resources.Strings.PhysicalChannel, Source),
              new KeyValuePair<string, string>(NationalInstruments.InstrumentFramework.Resources.Strings.StartTime, this.RelativeWaveformData.StartTime.ToString(format)),
              new KeyValuePair<string, string>(NationalInstruments.InstrumentFramework.Resources.Strings.SampleInterval, this.RelativeWaveformData.SampleInterval.ToString(format)),
              new KeyValuePair<string, string>(NationalInstruments.InstrumentFramework.Resources.Strings.SampleCount, this.RelativeWaveformData.SampleCount.ToString(format))
            };
        }
    }
}
