/*
 * Holds a time-shifted waveform as an attribute value, together with its acquisition mode.
 * UpdateWaveform builds a new read-only container from a sample array and swaps it in as the
 * backing store. UpdateTimeOffset shifts the current value in place and marks the attribute dirty.
 * The mode setter marks the attribute dirty only when the mode actually changes.
 */
using System;
using System.Linq;
using NationalInstruments.PlatformFramework;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.DataInfrastructure;

namespace NationalInstruments.InstrumentFramework
{
    public class RelativeWaveformAttribute<TSampleType> : Attribute<RelativeWaveform<TSampleType>>, IRelativeWaveformAttribute<TSampleType>
    where TSampleType : struct, IComparable<TSampleType>
    {
        private AcquisitionMode _acquisitionMode;

        public RelativeWaveformAttribute(RelativeWaveformAttribute<TSampleType> that)
            : base(that)
        {
            Initialize(that._acquisitionMode);
        }

        public RelativeWaveformAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource)
            : base(accessBehavior, updateBehavior, helpSource, new RelativeWaveform<TSampleType>())
        {
            Initialize(AcquisitionMode.Sample);
        }

        public AcquisitionMode AcquisitionMode
        {
            get { return _acquisitionMode; }
            private set
            {
                // Comparing first stops repeated updates that pass the same mode from marking the
                // attribute dirty.
                if (!_acquisitionMode.Equals(value))
                {
                    _acquisitionMode = value;
                    MarkDirty();
                }
            }
        }

        public void DeepCopyValue(RelativeWaveform<TSampleType> otherValue)
        {
            // RelativeWaveform deep copies its underlying data in its copy constructor
            var newWaveform = new RelativeWaveform<TSampleType>(otherValue);
            ChangeBackingStore(newWaveform);
        }

        public bool EqualsValue(RelativeWaveform<TSampleType> otherValue)
        {
            if (ReferenceEquals(CurrentValueInternal, otherValue))
            {
                return true;
            }

            // These cheap axis checks run first, so the sample walk only happens for waveforms of
            // equal length and timing. StartTime is the unshifted basis, and TimeOffset is
            // compared on its own.
            if (CurrentValueInternal.SampleCount != otherValue.SampleCount ||
                CurrentValueInternal.SampleInterval != otherValue.SampleInterval ||
                CurrentValueInternal.StartTime != otherValue.StartTime ||
                CurrentValueInternal.TimeOffset != otherValue.TimeOffset)
            {
                return false;
            }

            var graphableWaveform = otherValue.GraphableWaveform;
            try
            {
                using (var readableSamples = graphableWaveform.Samples.GetReadable())
                {
                    // Compares the samples one by one with the default equality for the sample
                    // type; the first mismatch ends the check.
                    if (!CurrentValueInternal.GraphableWaveform.Samples.SequenceEqual(readableSamples))
                    {
                        return false;
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // One of the waveforms has been disposed of on the previous update.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resets the waveform to default.
        /// </summary>
        public void ClearWaveform()
        {
            // Passes the current acquisition mode back in, so the mode setter leaves the dirty
            // flag alone; the time, offset and interval become zero and the samples are empty.
            UpdateWaveform(0, 0, 0, _acquisitionMode, new TSampleType[0]);
        }

        public void UpdateWaveform(double startTime, double timeOffset, double sampleInterval, AcquisitionMode acquisitionMode, TSampleType[] samples)
        {
            var graphableWaveform = Spectrum<TSampleType>.FromArray1D(samples);
            graphableWaveform.StartFrequency = startTime;
            graphableWaveform.FrequencyIncrement = sampleInterval;
            AcquisitionMode = acquisitionMode;
            // Made read-only before wrapping, so copies taken through the copy constructor are
            // read-only as well.
            graphableWaveform.MakeSamplesReadOnly();
            var newWaveform = new RelativeWaveform<TSampleType>(graphableWaveform, timeOffset);
            ChangeBackingStore(newWaveform);
        }

        public void UpdateTimeOffset(double timeOffset)
        {
            // The offset changes inside the existing value and no backing-store swap happens, so
            // MarkDirty is called explicitly.
            CurrentValueInternal.TimeOffset = timeOffset;
            MarkDirty();
        }

        /// <summary>
        /// The index is counted from the unshifted StartTime. For example, a StartTime of 1.0, a
        /// SampleInterval of 0.5 and 2.25 seconds give 2.5, which rounds away from zero to 3.
        /// </summary>
        public int GetIndexAtTimeInSeconds(double seconds)
            => (int)Math.Round((seconds - CurrentValueInternal.StartTime) / CurrentValueInternal.SampleInterval, MidpointRounding.AwayFromZero);

        protected override void DeepCopyAttribute(Attribute<RelativeWaveform<TSampleType>> other)
        {
            // Throws InvalidCastException unless the other attribute has this same generic type.
            var waveformAttr = (RelativeWaveformAttribute<TSampleType>)other;

            ForceCurrentValue(waveformAttr.CurrentValueInternal);
            AcquisitionMode = waveformAttr.AcquisitionMode;
        }

        protected override void ReformatFromValue(RelativeWaveform<TSampleType> value)
        {
        }

        protected override void VerifyValue(RelativeWaveform<TSampleType> value)
        {
        }

        private void Initialize(AcquisitionMode acquisitionMode)
        {
            AcquisitionMode = acquisitionMode;
        }
    }
}
