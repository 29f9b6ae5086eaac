namespace NationalInstruments.InstrumentFramework
{
    using NationalInstruments.Controls;
    using NationalInstruments.Controls.Primitives;
    using NationalInstruments.InstrumentFramework.Internal;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Windows;

    /// <summary>
    /// Used along with <see cref="IntegerAttribute"/> for <see cref="IChannel"/>s and <see cref="IInstrument"/>s.
    /// </summary>
    public sealed class IntegerValueFormatter : NumericValueFormatter
    {
        /// <summary>
        /// The formatter identifier.
        /// Formerly known as FixedPointIntegerFormatter.
        /// </summary>
        public const string FormatterIdentifier = "{9A298A22-2CE2-4703-87A4-EF14CB92CC66}";

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerValueFormatter"/> class.
        /// </summary>
        public IntegerValueFormatter()
            : this(new IntegerUnits(NationalInstruments.InstrumentFramework.Units.None))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerValueFormatter"/> class with a specified base unit.
        /// </summary>
        /// <param name="baseUnit">The base unit that the integer is scaled to.</param>
        public IntegerValueFormatter(IUnits baseUnit)
            : base("F0", baseUnit)
        {
        }

        private IntegerValueFormatter(IntegerValueFormatter clone)
            : base(clone)
        {
        }

        /// <inheritdoc />
        public override void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            var configurationLexicon = (BaseConfigurationLexicon)lexicon;
            var identifier = FormatterIdentifier;
            // Always writes or reads the fixed formatter identifier; on import, the value read
            // into the local is discarded.
            lexicon.ExchangeConfiguration(container, configurationLexicon.FormatterIdentifier, ref identifier, export);

            // Only the identifier and units are exchanged; the general format is not stored.
            Units.ExchangeConfiguration(lexicon, container, export);
        }

        /// <summary>
        /// Returns a formatted string of the specified value.
        /// </summary>
        /// <typeparam name="TValue">The type of value passing in.</typeparam>
        /// <param name="value">The value which need to be formatted.</param>
        /// <param name="args">The information about how the value should be formatted.</param>
        /// <returns>Resulting string.</returns>
        public override string FormatValueWithUnit<TValue>(TValue value, ValuePresenterArgs args)
        {
            // When there are no units, the trailing space is left out so plain numbers carry no
            // padding.
            if (string.IsNullOrEmpty(Units.FormattedUnits))
            {
                return FormatCore(value, args);
            }
            else
            {
                return FormatCore(value, args) + " " + Units.FormattedUnits;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Returns a fixed tag, not the formatted value.
            return "MIVF";
        }

        /// <inheritdoc />
        public override double UpdateUnit(double number)
        {
            // Integer values are not rescaled by units.
            return number;
        }

        /// <inheritdoc />
        public override TData Parse<TData>(string value, ValuePresenterArgs args)
        {
            // The unit text is stripped first so input that includes units still parses.
            RemoveUnitFromInput(ref value, args.Culture);
            return base.Parse<TData>(value, args);
        }

        /// <inheritdoc/>
        public override bool TryParse<TData>(string value, ValuePresenterArgs args, out TData parsedValue)
        {
            RemoveUnitFromInput(ref value, args.Culture);
            return base.TryParse(value, args, out parsedValue);
        }

        /// <inheritdoc />
        public override void DeepCopy(INumericValueFormatter other)
        {
            var formatter = (IntegerValueFormatter)other;

            // Copies units and general formatter from the other instance; it must be an
            // IntegerValueFormatter or the cast throws.
            Units.DeepCopy(formatter.Units);
            GeneralFormatter = formatter.GeneralFormatter;
        }

        /// <summary>
        /// Returns an <see cref="IntegerValueFormatter"/> whose properties are a clone of this instance.
        /// </summary>
        /// <returns>
        /// A clone of this instance.
        /// </returns>
        public IntegerValueFormatter Duplicate()
        {
            return new IntegerValueFormatter(this);
        }

        /// <inheritdoc />
        protected override INumericValueFormatter ExplicitDuplicate()
        {
            return Duplicate();
        }

        /// <summary>
        /// Returns a formatted string of the specified value.
        /// </summary>
        /// <typeparam name="TData">The type of value passing in.</typeparam>
        /// <param name="value">The value which need to be formatted.</param>
        /// <param name="args">The information about how the value should be formatted.</param>
        /// <returns>Resulting string.</returns>
        protected override string FormatCore<TData>(TData value, ValuePresenterArgs args)
        {
            long longValue;
            try
            {
                // Any value Convert cannot turn into a long, including null or an overflowing
                // value, shows the null placeholder instead of throwing.
                longValue = Convert.ToInt64(value);
            }
            catch
            {
                return Resources.Strings.NullValueStringForCursorsAndMeasurements;
            }

            return GeneralFormatter.Format(longValue, args);
        }

        /// <inheritdoc />
        protected override Freezable CreateInstanceCore()
        {
            return new IntegerValueFormatter();
        }
    }
}
