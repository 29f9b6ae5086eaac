/*
 * Wraps a spectrum container and uses its start-frequency and frequency-increment fields as a time
 * axis. The start time fixed at construction, plus an adjustable offset, gives the shifted start
 * that is stored in the container. Every change to the offset rewrites that stored start, so
 * StartTime stays the unshifted basis while StartTimeWithOffset reads back the sum.
 */
using NationalInstruments.DataInfrastructure;

namespace NationalInstruments.InstrumentFramework
{
    public class RelativeWaveform<TValueType>
    {
        private readonly double _startTime;

        private double _timeOffset;

        public RelativeWaveform()
            : this(new Spectrum<TValueType>(0), 0)
        {
        }

        public RelativeWaveform(Spectrum<TValueType> graphableWaveform, double timeOffset)
        {
            GraphableWaveform = graphableWaveform;
            // Read before ApplyTimeOffset overwrites StartFrequency. For example, a container that
            // starts at 2.0 with an offset of 0.5 keeps StartTime 2.0 and shows
            // StartTimeWithOffset 2.5.
            _startTime = GraphableWaveform.StartFrequency;
            _timeOffset = timeOffset;
            ApplyTimeOffset();
        }

        // This is used to create a copy... The copy will be a new graphableWaveform with startTimeWithOffset set at the correct point.
        public RelativeWaveform(RelativeWaveform<TValueType> that)
        {
            // The source's unshifted _startTime is copied rather than the clone's StartFrequency,
            // which already holds the shifted start; the offset is then applied once to that
            // basis.
            GraphableWaveform = that.GraphableWaveform.Clone();
            _startTime = that._startTime;
            _timeOffset = that._timeOffset;
            ApplyTimeOffset();
            // The clone takes on the source's read-only state for its samples.
            if (that.GraphableWaveform.IsReadOnly)
            {
                GraphableWaveform.MakeSamplesReadOnly();
            }
        }

        public Spectrum<TValueType> GraphableWaveform { get; }

        // Getters and setters.
        public double StartTime
        {
            get { return _startTime; }
        }

        public double TimeOffset
        {
            get { return _timeOffset; }
            set
            {
                _timeOffset = value;
                ApplyTimeOffset();
            }
        }

        public double StartTimeWithOffset
        {
            get
            {
                return GraphableWaveform.StartFrequency;
            }
        }

        public double SampleInterval
        {
            get { return GraphableWaveform.FrequencyIncrement; }
        }

        public int SampleCount
        {
            get { return GraphableWaveform.SampleCount; }
        }

        // Useful functions for accessing data.
        public TValueType[] GetData()
        {
            return GraphableWaveform.GetData();
        }

        public Buffer<TValueType> GetBuffer(bool copy)
        {
            return GraphableWaveform.GetBuffer(copy);
        }

        // Internal function for applying the time offset.
        private void ApplyTimeOffset()
        {
            // "RealStartTime = basisTime + TimeOffset"..
            GraphableWaveform.StartFrequency = _startTime + _timeOffset;
        }
    }
}
