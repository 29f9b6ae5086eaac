using System;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides an attribute for an instrument Spectrum.
    /// </summary>
    /// <typeparam name="TSampleType">The type of the Spectrum sample.</typeparam>
    public abstract class SpectrumAttribute<TSampleType> : Attribute<Spectrum<TSampleType>>, IReferenceAttribute<Spectrum<TSampleType>>
        where TSampleType : struct, IComparable<TSampleType>
    {
        private TSampleType _minimum;
        private TSampleType _maximum;
        private IUnits _units;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpectrumAttribute&lt;TSampleType&gt;"/> class by deep copying another attribute.
        /// </summary>
        /// <param name="that">The attribute to deep copy.</param>
        protected SpectrumAttribute(SpectrumAttribute<TSampleType> that)
            : base(that)
        {
            // Copies only the range and units here; the base copy constructor handles the value.
            // Units are shared by reference, not duplicated.
            Initialize(that._minimum, that._maximum, that._units);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpectrumAttribute&lt;TSampleType&gt;"/> class.
        /// </summary>
        /// <param name="accessBehavior">The access behavior of this attribute.</param>
        /// <param name="updateBehavior">The update behavior of this attribute.</param>
        /// <param name="helpSource">The help source of this attribute.</param>
        /// <param name="value">The value of this attribute.</param>
        /// <param name="minimum">The minimum samples of this attribute.</param>
        /// <param name="maximum">The maximum samples of this attribute.</param>
        /// <param name="units">The units of this attribute.</param>
        protected SpectrumAttribute(
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            IHelpSource helpSource,
            Spectrum<TSampleType> value,
            TSampleType minimum,
            TSampleType maximum,
            IUnits units)
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
            Initialize(minimum, maximum, units);
        }

        /// <summary>
        /// Gets the minimum allowed sample value of this attribute.
        /// </summary>
        public TSampleType Minimum
        {
            get { return _minimum; }
            private set
            {
                // Only real changes mark the attribute dirty, which avoids needless change
                // notifications.
                if (!_minimum.Equals(value))
                {
                    _minimum = value;
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Gets the maximum allowed sample value of this attribute.
        /// </summary>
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
        /// Gets the units of this attribute.
        /// </summary>
        public IUnits Units
        {
            get { return _units; }
            private set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // _units is never null because Initialize rejects null, so Equals is safe to call
                // on it.
                if (!_units.Equals(value))
                {
                    _units = value;
                    // With new units, the current value is reformatted before being marked dirty;
                    // ReformatFromValue does nothing in this class.
                    ReformatFromValue(CurrentValueInternal);
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the channel name of this attribute
        /// </summary>
        public string Name
        {
            get { return CurrentValue.ChannelName; }
            private set
            {
                // Assumes the current spectrum and its channel name are not null; the name is
                // changed in place on the current value rather than through a new spectrum.
                if (!CurrentValue.ChannelName.Equals(value))
                {
                    CurrentValue.ChannelName = value;
                    MarkDirty();
                }
            }
        }

        /// <inheritdoc />
        protected override JToken CurrentValueAsJson
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Updates the spectrum with a new isntance of spectrum.  Attribute metadata is also updated.
        /// </summary>
        /// <param name="newValue">The new spectrum for this attribute.</param>
        /// <param name="minimum">The new minimum sample value for this attribute.</param>
        /// <param name="maximum">The new maximum sample value for this attribute.</param>
        /// <param name="units">The new units for this attribute.</param>
        /// <param name="name">The new name for the attribute.</param>
        public void UpdateSpectrum(Spectrum<TSampleType> newValue, TSampleType minimum, TSampleType maximum, IUnits units, string name)
        {
            // Stamped onto the incoming spectrum before it is stored, so the stored value already
            // carries the new units text and channel name.
            newValue.UnitDescription = units.FormattedUnits;
            newValue.ChannelName = name;
            // Range is updated before validation so the new spectrum is checked against the new
            // limits. If that check throws, Minimum and Maximum keep the new values while the
            // spectrum and units stay old.
            Minimum = minimum;
            Maximum = maximum;
            // By now newValue.ChannelName already equals name, so the Name setter that follows
            // finds no change and does not mark dirty a second time.
            UpdateSpectrum(newValue);
            Units = units;
            Name = name;
        }

        /// <summary>
        /// Updates the spectrum with a new instance of a spectrum.
        /// </summary>
        /// <param name="newValue">The new spectrum for this attribute.</param>
        public void UpdateSpectrum(Spectrum<TSampleType> newValue)
        {
            // Throws on the first sample outside the inclusive Minimum to Maximum range and stores
            // nothing. An empty spectrum always passes.
            VerifyValueInRange(newValue, Minimum, Maximum);
            ChangeBackingStore(newValue);
        }

        /// <summary>
        /// Updates the spectrum to a new instance matching the existing metadata.
        /// </summary>
        public void ClearWaveform()
        {
            // A zero-length spectrum always passes the range check. It does not carry over the
            // channel name or unit description.
            UpdateSpectrum(new Spectrum<TSampleType>(0));
        }

        /// <inheritdoc />
        public bool EqualsValue(Spectrum<TSampleType> otherValue)
        {
            // Always reports unequal, so any value comparison made through this interface treats
            // every value as changed.
            return false;
        }

        /// <inheritdoc />
        public void DeepCopyValue(Spectrum<TSampleType> otherValue)
        {
            // Clones before storing so later changes to the caller's spectrum do not reach this
            // attribute.
            Spectrum<TSampleType> newSpectrum = otherValue.Clone();
            ChangeBackingStore(newSpectrum);
        }

        /// <inheritdoc />
        public override string CollectConfiguration()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        protected override void VerifyValue(Spectrum<TSampleType> value)
        {
            return;
        }

        /// <inheritdoc />
        protected override void ReformatFromValue(Spectrum<TSampleType> value)
        {
            return;
        }

        /// <inheritdoc />
        protected override void DeepCopyAttribute(Attribute<Spectrum<TSampleType>> other)
        {
            SpectrumAttribute<TSampleType> theOther = (SpectrumAttribute<TSampleType>)other;
            // The value is forced in first; Minimum and Maximum are copied afterwards, so the
            // copied value is not checked against any range.
            ForceCurrentValue(theOther.CurrentValueInternal);
            Minimum = theOther.Minimum;
            Maximum = theOther.Maximum;
            Units = theOther.Units;
        }

        /// <summary>
        /// Verifies that all samples of the spectrum are within the specified range.
        /// </summary>
        /// <param name="spectrum">The spectrum to verify.</param>
        /// <param name="minimum">The minimum sample of the range.</param>
        /// <param name="maximum">The maximum sample of the range.</param>
        protected virtual void VerifyValueInRange(Spectrum<TSampleType> spectrum, TSampleType minimum, TSampleType maximum)
        {
            foreach (TSampleType sample in spectrum.Samples)
            {
                // Bounds are inclusive: a sample equal to minimum or maximum is accepted.
                if (sample.CompareTo(minimum) < 0 || sample.CompareTo(maximum) > 0)
                {
                    throw new AttributeOutOfRangeException(Strings.Value, sample.ToString(), string.Format(Strings.ValueOutsideRange, minimum, maximum));
                }
            }
        }

        private void Initialize(TSampleType minimum, TSampleType maximum, IUnits units)
        {
            // Units is the only argument validated; minimum and maximum are not checked against
            // each other.
            if (units == null)
            {
                throw new ArgumentNullException(nameof(units));
            }

            _minimum = minimum;
            _maximum = maximum;
            _units = units;
        }
    }
}
