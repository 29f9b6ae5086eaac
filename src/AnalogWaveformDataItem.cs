using NationalInstruments.InstrumentFramework.DataCapture;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represent a piece of <see cref="AnalogWaveform{T}"/> data.
    /// </summary>
    public sealed class AnalogWaveformDataItem : BaseDataItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnalogWaveformDataItem"/> class.
        /// </summary>
        /// <param name="source">Source name.</param>
        /// <param name="waveformData">An analog waveform.</param>
        public AnalogWaveformDataItem(string source, AnalogWaveform<double> waveformData) : base(source)
        {
            WaveformData = waveformData;
        }

        /// <summary>
        /// Gets the analog waveform.
        /// </summary>
        public AnalogWaveform<double> WaveformData { get; }

        /// <summary>
        /// A string representing different information regarding the data formatting.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Returns a dictionary of meta-data associated with the given data.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> AggregateMetaData => CollectMetaData();

        /// <summary>
        /// Double dispatch: the visitor receives this item through its analog-waveform overload.
        /// </summary>
        public override void Accept(IDataCaptureVisitor dataCaptureVisitor)
        {
            dataCaptureVisitor.VisitAnalogWaveformData(this);
        }

        public override bool HasData()
        {
            // An item holding a waveform with zero samples counts as having no data.
            return WaveformData.SampleCount > 0;
        }

        /// <summary>
        /// Builds a fresh array on each read of AggregateMetaData, so the values always reflect the
        /// current waveform.
        /// </summary>
        IEnumerable<KeyValuePair<string, string>> CollectMetaData()
        {
            // Order is fixed: channel, start time, sample interval in seconds, sample count. For a
            // 1 kHz rate the interval entry is 0.001 seconds.
            return new[]
            {
                new KeyValuePair<string, string>(Resources.Strings.PhysicalChannel, Source),
                new KeyValuePair<string, string>(Resources.Strings.StartTime,
                    WaveformData.PrecisionTiming.StartTime.ToString(DataCaptureUtilities.DateTimeFormat)),
                new KeyValuePair<string, string>(Resources.Strings.SampleInterval,
                    WaveformData.PrecisionTiming.SampleInterval.TotalSeconds.ToString(DataCaptureUtilities.RawDoubleValueFormat)),
                new KeyValuePair<string, string>(Resources.Strings.SampleCount,
                    WaveformData.SampleCount.ToString(DataCaptureUtilities.RawDoubleValueFormat))
            };
        }
    }
}
