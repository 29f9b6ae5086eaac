using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Timestamp attributes are <see cref="Attribute{TValue}"/>
    /// specializations whose underlying value type is <see cref="PrecisionDateTime"/>.
    /// </summary>
    public class TimestampAttribute : Attribute<PrecisionDateTime>, ITimestampAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimestampAttribute"/> class.
        /// </summary>
        /// <param name="that">An already defined TimestampAttribute to base target object on</param>
        public TimestampAttribute(TimestampAttribute that)
            : base(that)
        {
            // The copy gets its own formatter created from the source's format, so changing the
            // format later does not affect the source.
            Initialize(that._valueFormatter.TimestampFormat);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimestampAttribute"/> class.
        /// </summary>
        /// <param name="accessBehavior">Type of access to allow for attribute.</param>
        /// <param name="updateBehavior">Types of updating behavior to allow for attribute.</param>
        /// <param name="helpSource">Location information to provide for documentation purposes.</param>
        /// <param name="value">The initial value for the attribute.</param>
        /// <param name="timestampFormat">The format with which the timestamp should be displayed.</param>
        public TimestampAttribute(
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            IHelpSource helpSource,
            PrecisionDateTime value,
            TimestampFormat timestampFormat)
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
            Initialize(timestampFormat);
        }

        /// <inheritdoc/>
        public string FormattedValue
        {
            get { return ValueFormatter.BuildFormatString(CurrentValue, new ValuePresenterArgs(null, CultureInfo.CurrentCulture)); }
        }

        /// <inheritdoc/>
        public TimestampFormat TimestampFormat
        {
            get
            {
                return ValueFormatter.TimestampFormat;
            }

            set
            {
                // Only a real change marks the attribute dirty, so setting the same format again
                // has no effect.
                if (!ValueFormatter.TimestampFormat.Equals(value))
                {
                    ValueFormatter.TimestampFormat = value;
                    MarkDirty();
                }
            }
        }

        /// <inheritdoc/>
        public ITimestampValueFormatter ValueFormatter
        {
            get { return _valueFormatter; }
        }

        /// <inheritdoc/>
        protected override JToken CurrentValueAsJson
        {
            // JSON stores a DateTime, so precision finer than DateTime is not kept through a save
            // and load.
            get { return JToken.FromObject(CurrentValue.ToDateTime()); }
            set { CurrentValue = PrecisionDateTime.FromDateTime(value.ToObject<DateTime>()); }
        }

        /// <inheritdoc/>
        public override string CollectConfiguration()
        {
            return ValueFormatter.BuildFormatString(CurrentValue, new ValuePresenterArgs(null, CultureInfo.CurrentCulture));
        }

        /// <inheritdoc/>
        public override IViewModelAttribute CreateViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent)
        {
            return CreateTimestampViewModelAttribute(attributeUpdateStrategy, parent, string.Empty);
        }

        /// <inheritdoc/>
        public ITimestampViewModelAttribute CreateTimestampViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name)
        {
            return new Internal.TimestampViewModelAttribute(attributeUpdateStrategy, this, parent, name);
        }

        /// <inheritdoc/>
        public ITimestampAttribute Duplicate()
        {
            return new TimestampAttribute(this);
        }

        /// <inheritdoc/>
        protected override void VerifyValue(PrecisionDateTime value)
        {
        }

        /// <inheritdoc/>
        protected override void ReformatFromValue(PrecisionDateTime value)
        {
        }

        /// <inheritdoc/>
        protected override void DeepCopyAttribute(Attribute<PrecisionDateTime> other)
        {
            var that = (TimestampAttribute)other;
            // The formatter is copied into this attribute's existing formatter, which is kept
            // rather than replaced.
            ValueFormatter.DeepCopy(that.ValueFormatter);
            ForceCurrentValue(that.CurrentValueInternal);
        }

        private void Initialize(TimestampFormat timestampFormat)
        {
            _valueFormatter = new Internal.TimestampValueFormatter(timestampFormat);
        }

        private ITimestampValueFormatter _valueFormatter;
    }
}
