using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a <see cref="Double"/> relative waveform model attribute.
    /// </summary>
    /// 
    /// <threadsafety static="public" instance="public"/>
    /// 
    /// <remarks>
    /// Attributes expose data to the programmer using a three-layer approach that decouples
    /// instrumentation data from the UI and from the instrument out-of-the-box. Models store
    /// instrument data. Update strategies move data from the model to the view model, which acts
    /// as an intermediary layer between data in the instrument and data for the UI.
    /// </remarks>
    public class DoubleRelativeWaveformAttribute :
        RelativeWaveformAttribute<double>, IDoubleRelativeWaveformAttribute
    {
        //****************************
        // Member variables
        //****************************
        private double _averagedStartTime;
        /// <summary>
        /// This counts the waveforms already in the average and stays below or equal to the last
        /// desired denominator; zero means no average yet.
        /// </summary>
        private int _currentAveragingDenominator;
        /// <summary>
        /// The buffer starts at length 2 and is resized to the first waveform's sample count, and
        /// that resize also resets averaging.
        /// </summary>
        private double[] _averagingBuffer = new double[2];

        //********************
        // con-/destructors
        //********************

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleRelativeWaveformAttribute"/> class from an existing <see cref="DoubleRelativeWaveformAttribute"/>.
        /// </summary>
        /// <param name="that">The <see cref="DoubleRelativeWaveformAttribute"/> from which to initialize this class.</param>
        /// <remarks>
        /// Your implementation of <see cref="Attribute{T}.CollectConfiguration()"/> must return a string
        /// that you can use to initialize this class.
        /// </remarks>
        public DoubleRelativeWaveformAttribute(DoubleRelativeWaveformAttribute that) 
            : base(that)
        {
        }

        /// <summary> 
        /// Initializes a new instance of the <see cref="DoubleRelativeWaveformAttribute"/> class, setting explicit values for all of the
        /// constructor parameters.
        /// </summary>
        /// <param name="accessBehavior">Determines if the relative waveform attribute is read only, write only, or both.</param>
        /// <param name="updateBehavior">Determines if the underlying hardware (driver) should wait each time a configuration parameter is set or wait for a group of parameters to be configured.</param>
        /// <param name="helpSource">The Help location for the relative waveform attribute.</param>
        public DoubleRelativeWaveformAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource) 
            : base(accessBehavior, updateBehavior, helpSource)
        {
        }

        //**********************
        // public properties
        //**********************

        /// <summary>
        /// Gets a value indicating whether the data of the <see cref="RelativeWaveform{T}"/>
        /// has been averaged.
        /// </summary>
        /// 
        /// <value>
        /// <c>true</c> if the data of the <see cref="RelativeWaveform{T}"/>
        /// has been averaged; otherwise, <c>false</c>.
        /// </value>
        public bool IsAveraged
        {
            get { return _currentAveragingDenominator > 0; }
        }

        //**********************
        // public methods
        //**********************

        /// <summary>
        /// Copies this attribute into a new attribute so that it can be passed to a seperate thread.
        /// </summary>
        /// <returns>A copy of this attribute that can be passed to a seperate thread.</returns>
        public virtual IDoubleRelativeWaveformAttribute Duplicate()
        {
            // The copy constructor does not carry over the averaging buffer or its state, so the
            // duplicate starts with no averaging history.
            DoubleRelativeWaveformAttribute attr = new DoubleRelativeWaveformAttribute(this);

            return attr;
        }

        /// <summary>
        /// Averages CurrentValue.
        /// </summary>
        /// <param name="desiredDenominator">The denominator used to average CurrentValue.</param>
        /// <param name="currentDataToAveragedDataSkew">The index skew between CurrentValue and _averageBuffer</param>
        public void Average(int desiredDenominator, int currentDataToAveragedDataSkew)
        {
            int sampleCount = CurrentValue.SampleCount;
            
            // A change in sample count drops the history, because old buffer entries no longer
            // match the new samples by index.
            if (_averagingBuffer.Length != sampleCount)
            {
                Array.Resize(ref _averagingBuffer, sampleCount);
                ResetAverage();
                currentDataToAveragedDataSkew = 0;
            }

            // A positive skew shifts new data to later buffer slots and a negative skew to earlier
            // ones; only overlapping indices are updated, and slots outside the overlap keep their
            // old averages.
            int lowerAverageBufferIndex = Math.Max(currentDataToAveragedDataSkew, 0);
            int upperAverageBufferIndex =  Math.Min(currentDataToAveragedDataSkew, 0) + sampleCount - 1;

            // Once the desired count has been reached, the weight stays at desired-1 for a running
            // average; for example, with desired 4 each new sample gets a weight of 1/4.
            int currentDenominator = _currentAveragingDenominator < desiredDenominator 
                                   ? _currentAveragingDenominator 
                                   : desiredDenominator - 1;

            var currentWaveformDataArray = CurrentValue.GetData();

            for (int averageBufferIndex = lowerAverageBufferIndex; averageBufferIndex <= upperAverageBufferIndex; averageBufferIndex++)
            {
                int currentWaveformIndex = averageBufferIndex - currentDataToAveragedDataSkew;
                _averagingBuffer[averageBufferIndex] = UpdateAveragedValue(_averagingBuffer[averageBufferIndex], currentWaveformDataArray[currentWaveformIndex], currentDenominator);
            }
  
            // The averaged buffer overwrites the waveform's own data array in place before the
            // waveform is rebuilt from it.
            Array.Copy(_averagingBuffer, currentWaveformDataArray, sampleCount);
            _averagedStartTime = UpdateAveragedValue(_averagedStartTime, CurrentValue.StartTime, currentDenominator);

            UpdateWaveform(_averagedStartTime, CurrentValue.TimeOffset, CurrentValue.SampleInterval, AcquisitionMode, currentWaveformDataArray);
            // This is capped at desiredDenominator, so lowering the desired value shrinks the
            // weighting on the next call.
            _currentAveragingDenominator = Math.Min(_currentAveragingDenominator + 1, desiredDenominator);
        }

        /// <summary>
        /// Resets the averaging data so averaging can be done again for new data.
        /// </summary>
        public void ResetAverage()
        {
            _currentAveragingDenominator = 0;
            // The start time average restarts from the current waveform, so later averages ignore
            // older start times.
            _averagedStartTime = CurrentValue.StartTime;
        }

        /// <summary>
        /// Calculates the average of an averaged value with the new data in the currentWaveform
        /// based on the current denominator.
        /// </summary>
        /// <param name="averagedValue">Averaged value.</param>
        /// <param name="newValue">Current data from a currentWaveform.</param>
        /// <param name="currentDenominator">Current denominator</param>
        /// <returns>The next averaged value based on the averagedValue and newValue and the currentDenominator.</returns>
        private static double UpdateAveragedValue(double averagedValue, double newValue, int currentDenominator)
        {
            // With denominator 0 this returns newValue; for example, average 2 with weight 3 plus
            // new value 6 gives (6+6)/4 = 3.
            return ((averagedValue * currentDenominator) + newValue) / (currentDenominator + 1);
        }
    }
}
