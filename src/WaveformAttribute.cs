using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.DataInfrastructure;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents an instrument attribute backed by an <see cref="AnalogWaveform{TSampleType}"/>.
    /// </summary>
    /// <typeparam name="TSampleType">
    /// The type of the samples stored in the waveform.
    /// </typeparam>
    public abstract class WaveformAttribute<TSampleType> : Attribute<AnalogWaveform<TSampleType>>,
        IReferenceAttribute<AnalogWaveform<TSampleType>>
            where TSampleType : struct, IComparable<TSampleType>
    {
        /// <summary>
        /// Bounds are kept apart from the waveform and used to check samples in UpdateWaveform
        /// only; AppendWaveform does not check them.
        /// </summary>
        private TSampleType _minimum;
        private TSampleType _maximum;
        private IUnits _units;

        /// <intheritdoc />
        protected WaveformAttribute(WaveformAttribute<TSampleType> that)
            : base(that)
        {
            // The copy constructor shares the units instance and bounds of the source; the
            // waveform value is handled by the base constructor.
            Initialize(that._minimum, that._maximum, that._units);
        }

        /// <intheritdoc />
        protected WaveformAttribute(
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            IHelpSource helpSource,
            AnalogWaveform<TSampleType> value,
            TSampleType minimum,
            TSampleType maximum,
            IUnits units)
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
            Initialize(minimum, maximum, units);
        }

        /// <summary>
        /// Gets the minimum value allowed for each sample in the falue.
        /// </summary>
        /// <value>
        /// The minimum value allowed for each sample in the value.
        /// </value>
        public TSampleType Minimum
        {
            get { return _minimum; }
            private set
            {
                // MarkDirty is raised only on a real change, so setting the same bound again does
                // not dirty the attribute.
                if (!_minimum.Equals(value))
                {
                    _minimum = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Gets the maximum value allowed for each sample in the value.
        /// </summary>
        /// <value>
        /// The maximum value allowed for each sample in the falue.
        /// </value>
        public TSampleType Maximum
        {
            get { return _maximum; }
            private set
            {
                if (!_maximum.Equals(value))
                {
                    _maximum = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="IUnits"/> for each sample in the waveform.
        /// </summary>
        public IUnits Units
        {
            get { return _units; }
            private set
            {
                ArgumentNullException.ThrowIfNull(value, "value");

                // _units is set non-null in Initialize, so this Equals cannot meet a null
                // receiver.
                if (!_units.Equals(value))
                {
                    _units = value;
                    // The value is reformatted before MarkDirty so that observers of the dirty
                    // state see the new units applied; here ReformatFromValue does nothing.
                    ReformatFromValue(CurrentValueInternal);
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the waveform.
        /// </summary>
        public string Name
        {
            get { return CurrentValueInternal.ChannelName; }
            private set
            {
                // Throws if the current ChannelName is null. A null value passed in is assigned,
                // because Equals(null) is false.
                if (!CurrentValueInternal.ChannelName.Equals(value))
                {
                    CurrentValueInternal.ChannelName = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Updates the waveform.
        /// </summary>
        /// <param name="startTime">The start time of the waveform.</param>
        /// <param name="sampleInterval">The sample interval of the waveform.</param>
        /// <param name="samples">The samples of the waveform.</param>
        /// <param name="minimum">The minimum value for each sample.</param>
        /// <param name="maximum">The maximum value for each sample.</param>
        /// <param name="units">The <see cref="IUnits"/> for each sample.</param>
        /// <param name="name">The name of the waveform.</param>
        /// <exception cref="AttributeOutOfRangeException">
        /// One of the <paramref name="samples"/> was not between <paramref name="minimum"/> and <paramref name="maximum"/>.
        /// </exception>
        public void UpdateWaveform(PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval, TSampleType[] samples, 
            TSampleType minimum, TSampleType maximum, IUnits units, string name)
        {
            // Checking first means an out-of-range sample throws before any state changes, leaving
            // the old waveform in place.
            VerifyValueInRange(samples, minimum, maximum);

            var newValue = AnalogWaveform<TSampleType>.FromArray1D(samples);

            // A zero interval is accepted here; ClearWaveform relies on this for its empty
            // waveform.
            newValue.PrecisionTiming = PrecisionWaveformTiming.CreateWithRegularInterval(sampleInterval, startTime);
            
            UpdateWaveformAttributeMembers(newValue, minimum, maximum, units, name);
        }

        /// <summary>
        /// Clears the waveform.
        /// </summary>
        public void ClearWaveform()
        {
            // An empty sample array passes the range check with any bounds, so clearing never
            // throws on range.
            var emptyArray = new TSampleType[0];
            // Bounds, units and name are read back from the attribute so that clearing changes
            // only the samples and timing.
            UpdateWaveform(PrecisionDateTime.Now, PrecisionTimeSpan.FromSeconds(0), emptyArray,
                        Minimum, Maximum, Units, Name);
        }

        /// <summary>
        /// Appends onto an existing waveform ONLY IF the current waveform CONTAINS DATA.
        /// </summary>
        /// <remarks>
        /// The sample intervals of the waveform must match.  Neither the start time nor the channel name of the waveform will be changed.
        /// <br/>
        /// For internal use only.  This method is used for applying specifications in the repeat property loop.
        /// </remarks>
        /// <param name="startTime">The start time of the waveform.</param>
        /// <param name="sampleInterval">The sample interval of the waveform.</param>
        /// <param name="samples">The samples of the waveform.</param>
        /// <param name="minimum">The minimum value for each sample.</param>
        /// <param name="maximum">The maximum value for each sample.</param>
        /// <param name="units">The <see cref="IUnits"/> for each sample.</param>
        /// <param name="name">The name of the waveform.</param>
        public void AppendWaveform(PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval, TSampleType[] samples, TSampleType minimum, TSampleType maximum, IUnits units, string name)
        {
            // Samples are appended in place with no range check, then the timing is replaced.
            // Append's own rules on empty or mismatched waveforms apply.
            CurrentValue.Append(samples);
            CurrentValue.PrecisionTiming = PrecisionWaveformTiming.CreateWithRegularInterval(sampleInterval, startTime);
            UpdateAttributeMembers(minimum, maximum, units, name);
        }

        /// <summary>
        /// Updates the waveform.
        /// </summary>
        /// <param name="newValue">The value of the waveform.</param>
        /// <param name="minimum">The minimum value for each sample.</param>
        /// <param name="maximum">The maximum value for each sample.</param>
        /// <param name="units">The <see cref="IUnits"/> for each sample.</param>
        /// <param name="name">The name of the waveform.</param>
        /// <exception cref="AttributeOutOfRangeException">
        /// One of the <paramref name="newValue"/> was not between <paramref name="minimum"/> and <paramref name="maximum"/>.
        /// </exception>
        public void UpdateWaveform(AnalogWaveform<TSampleType> newValue, TSampleType minimum, TSampleType maximum, IUnits units, string name)
        {
            // The sample sequence is read lazily, once, during the range check.
            var allSamples = newValue.Samples.Select(x => x.Value);
            VerifyValueInRange(allSamples, minimum, maximum);
            UpdateWaveformAttributeMembers(newValue, minimum, maximum, units, name);
        }

        /// <inheritdoc />
        public virtual bool EqualsValue(AnalogWaveform<TSampleType> otherValue)
        {
            // First just check to see if the references are the same and return true if they are.
            if (CurrentValueInternal == otherValue)
            {
                // The same reference counts as equal; otherwise only samples are compared, so
                // timing, name and units do not affect equality.
                return true;
            }

            // Compare sample counts and make sure samples are equal
            if (CurrentValueInternal.SampleCount != otherValue.SampleCount)
            {
                // A null otherValue throws here because the reference check above already failed.
                return false;
            }

            // Buffers are read without copying and released by the using blocks even on an early
            // return.
            using (Buffer<TSampleType> otherBuffer = otherValue.GetBuffer(false))
            using (Buffer<TSampleType> currentValueBuffer = CurrentValueInternal.GetBuffer(false))
            {
                for (int i = 0; i < CurrentValueInternal.SampleCount; i++)
                {
                    if (!currentValueBuffer[i].Equals(otherBuffer[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <intheritdoc />
        public void DeepCopyValue(AnalogWaveform<TSampleType> otherValue)
        {
            // The value is cloned so that later changes to otherValue do not reach this attribute.
            var copiedValue = otherValue.Clone();
            ChangeBackingStore(copiedValue);
        }

        /// <inheritdoc />
        protected override void VerifyValue(AnalogWaveform<TSampleType> value)
        {
            ArgumentNullException.ThrowIfNull(value, "value");
        }

        /// <inheritdoc />
        protected override void ReformatFromValue(AnalogWaveform<TSampleType> value)
        {
            // Do nothing
        }

        /// <inheritdoc />
        protected override void DeepCopyAttribute(Attribute<AnalogWaveform<TSampleType>> other)
        {
            var that = (WaveformAttribute<TSampleType>)other;

            // The value is set first, because the Name setter writes into the current waveform's
            // channel name.
            ForceCurrentValue(that.CurrentValueInternal);
            Minimum = that.Minimum;
            Maximum = that.Maximum;
            Units = that.Units;
            Name = that.Name;

            // Read-only state is copied after Name is set; if it were copied earlier, writing the
            // channel name could hit a read-only waveform.
            if (((IWaveform)that.CurrentValueInternal).IsReadOnly)
            {
                ((IWaveform)CurrentValueInternal).MakeSamplesReadOnly();
            }
        }

        /// <summary>
        /// Makes sure each sample is between <paramref name="minimum"/> and <paramref name="maximum"/>.
        /// </summary>
        /// <param name="samples">The samples to verify.</param>
        /// <param name="minimum">The minimum value for each sample.</param>
        /// <param name="maximum">The maximum value for each sample.</param>
        /// <exception cref="AttributeOutOfRangeException">
        /// One of the <paramref name="samples"/> was not between <paramref name="minimum"/> and <paramref name="maximum"/>.
        /// </exception>
        protected virtual void VerifyValueInRange(IEnumerable<TSampleType> samples, TSampleType minimum, TSampleType maximum)
        {
            foreach (var sample in samples)
            {
                // Both bounds are inclusive. With minimum 0 and maximum 10, samples 0 and 10 pass
                // and 10.5 throws. If minimum is greater than maximum, every sample fails.
                if (sample.CompareTo(minimum) < 0 || sample.CompareTo(maximum) > 0)
                {
                    throw new AttributeOutOfRangeException(Strings.Value,
                        sample.ToString(),
                        String.Format(Strings.ValueOutsideRange, minimum, maximum));
                }
            }
        }

        private void UpdateWaveformAttributeMembers(AnalogWaveform<TSampleType> newValue, TSampleType minimum, TSampleType maximum, IUnits units, string name)
        {
            // Units and name are stamped on the new waveform before it becomes the backing store,
            // so the stored value never lacks them.
            newValue.UnitDescription = units.FormattedUnits;
            newValue.ChannelName = name;

            ChangeBackingStore(newValue);

            // These setters mark dirty only on change. The Name setter now compares against the
            // name just stamped, so it does nothing.
            Minimum = minimum;
            Maximum = maximum;
            Units = units;
            Name = name;
        }

        private void UpdateAttributeMembers(TSampleType minimum, TSampleType maximum, IUnits units, string name)
        {
            CurrentValueInternal.UnitDescription = units.FormattedUnits;
            CurrentValueInternal.ChannelName = name;

            Minimum = minimum;
            Maximum = maximum;
            Units = units;
            Name = name;

            // MarkDirty is called without condition, because the append changed the samples even
            // when no member changed.
            MarkDirty();
        }

        private void Initialize(TSampleType minimum, TSampleType maximum, IUnits units)
        {
            // Only units are checked. Bounds are stored without a check that minimum is at most
            // maximum.
            ArgumentNullException.ThrowIfNull(units, "units");

            _minimum = minimum;
            _maximum = maximum;
            _units = units;
        }
    }
}
