// Stand-in for the sample storage the maker's AnalogWaveform<T> and Spectrum<T> share.
using System;
using System.Collections.Generic;
using NationalInstruments.DataInfrastructure;

namespace NationalInstruments
{
    /// <summary>
    /// Samples with a channel name and a unit description, which can be made read-only.
    /// </summary>
    public abstract class Waveform<T> : IWaveform
    {
        /// <summary>
        /// Creates the waveform over the samples.
        /// </summary>
        protected Waveform(T[] samples)
        {
            SampleArray = samples;
            ChannelName = string.Empty;
            UnitDescription = string.Empty;
        }

        /// <summary>
        /// Gets the number of samples.
        /// </summary>
        public int SampleCount => SampleArray.Length;

        /// <summary>
        /// Gets or sets the name of the channel the samples come from.
        /// </summary>
        public string ChannelName
        {
            get => (string)ExtendedProperties["NI_ChannelName"];
            set => ExtendedProperties["NI_ChannelName"] = value;
        }

        /// <summary>
        /// Gets or sets the unit of the samples.
        /// </summary>
        public string UnitDescription
        {
            get => (string)ExtendedProperties["NI_UnitDescription"];
            set => ExtendedProperties["NI_UnitDescription"] = value;
        }

        /// <summary>
        /// Gets the properties that travel with the waveform, such as its channel name and unit in a file.
        /// </summary>
        public IDictionary<string, object> ExtendedProperties { get; } = new Dictionary<string, object>();

        /// <inheritdoc />
        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// Gets the samples.
        /// </summary>
        protected T[] SampleArray { get; set; }

        /// <inheritdoc />
        public void MakeSamplesReadOnly() => IsReadOnly = true;

        /// <summary>
        /// Gets a buffer over the samples; with <paramref name="copy"/>, over a copy of them.
        /// </summary>
        public Buffer<T> GetBuffer(bool copy) => new Buffer<T>(copy ? (T[])SampleArray.Clone() : SampleArray);

        /// <summary>
        /// Gets a copy of the samples.
        /// </summary>
        public T[] GetRawData() => (T[])SampleArray.Clone();

        /// <summary>
        /// Copies the name and unit of <paramref name="other"/>.
        /// </summary>
        protected void CopyPropertiesFrom(Waveform<T> other)
        {
            ChannelName = other.ChannelName;
            UnitDescription = other.UnitDescription;
        }

        /// <summary>
        /// Throws when the samples are read-only.
        /// </summary>
        protected void VerifyWritable()
        {
            if (IsReadOnly)
            {
                throw new InvalidOperationException();
            }
        }
    }
}
