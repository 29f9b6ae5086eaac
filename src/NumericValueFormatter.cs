using System;
using System.Globalization;
using System.Linq;
using NationalInstruments;
using NationalInstruments.Controls.Primitives;
using Newtonsoft.Json.Linq;
using InstrumentFrameworkStrings = NationalInstruments.InstrumentFramework.Resources.Strings;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A numeric value formatter that takes a value (currently limited to double or Complex) and performs the valuecast
    /// to convert a value formatted like "0.001" to "1 m" for measurements or "0.001" to "1e-3" depending on the formatter
    /// being used.  This should be used by attributes for cfg graphs formatting and any other numeric formatting required.
    /// </summary>
    public abstract class NumericValueFormatter : ValueFormatter, INumericValueFormatter
    {
        private IUnits _units;

        #region Constructors
        /// <summary>
        /// This is used by all the derived formatters.
        /// </summary>
        /// <param name="formatString">
        /// A value understood by ValuePresenter which makes up most of the formatting.
        /// </param>
        /// <param name="unit">
        /// The units for this attribute.
        /// </param>
        protected NumericValueFormatter(string formatString, IUnits unit)
        {
            _units = unit;
            GeneralFormatter = new GeneralFormatter(formatString);
        }

        /// <summary>
        /// Used by the derived classes to copy themselves.
        /// </summary>
        /// <param name="clone">
        /// The formatter to clone.
        /// </param>
        protected NumericValueFormatter(NumericValueFormatter clone)
        {
            // The units are duplicated so each formatter owns its own units, but the
            // GeneralFormatter object is shared with the clone.
            _units = clone._units.Duplicate();
            GeneralFormatter = clone.GeneralFormatter;
        }

        #endregion

        #region Properties

        #region INumericValueFormatter Members

        /// <summary>
        /// The actual concrete presenter for the runtime type.
        /// </summary>
        public ValueFormatter ConcreteFormatter => this;

        /// <summary>
        /// Gets and sets the units that the formatter will reformat to.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when the "value" being set is null.</exception>
        /// <exception cref="ArgumentException">Thrown when the "value" being set is of an invalid Units.</exception>
        public IUnits Units
        {
            get
            {
                return _units;
            }

            set
            {
                // Any value is accepted here, including null, which would make later reads of
                // Units.BaseUnits fail.
                _units = value;
            }
        }
        #endregion

        /// <summary>
        /// General format options for generically parsing the value's component parts
        /// i.e. for double sign, period  for decimal exponent value base, . . .
        /// </summary>
        protected GeneralFormatter GeneralFormatter { get; set; }

        #endregion

        #region Methods

        INumericValueFormatter INumericValueFormatter.Duplicate()
        {
            return ExplicitDuplicate();
        }

        /// <summary>
        /// An instance of the ValueFormatter
        /// </summary>
        /// <typeparam name="TData">
        /// The type of value to be formatted.
        /// </typeparam>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="args">
        /// Optional arbitrary arguments.
        /// </param>
        /// <returns>
        /// The instance of the formatter
        /// </returns>
        public override TData Parse<TData>(string value, ValuePresenterArgs args)
        {
            return GeneralFormatter.Parse<TData>(value, args);
        }

        /// <summary>
        /// Takes a string and attempts to convert it to a <typeparamref name="TData"/>.
        /// </summary>
        /// <typeparam name="TData">Type the string should be parsed in to.</typeparam>
        /// <param name="value">String to parse.</param>
        /// <param name="args">ValuePresenterArgs for the control that contains the visual presentation of this type as it being parsed.</param>
        /// <param name="parsedValue">The parsed result.  This will be default(TData) when the method returns false.</param>
        /// <returns>True if the string was successfully parsed, false otherwise.</returns>
        public override bool TryParse<TData>(string value, ValuePresenterArgs args, out TData parsedValue)
        {
            return GeneralFormatter.TryParse<TData>(value, args, out parsedValue);
        }

        /// <summary>
        /// Function the remove the units from the end of an input string and make sure it has the correct units:
        /// 1. Standard iso format unit that is in the range of m,u,n,p,k,M,G,T (ex. 1Mhz)
        /// 2. Standard unit without a metric prefix (ex. 1 mhz)
        /// </summary>
        /// <param name="input">The collection of text in the field.</param>
        /// <param name="culture">The current culture of the numeric field.</param>
        /// <exception cref="ArgumentNullException"><paramref name="culture"/> is <c>null</c>.</exception>
        /// <returns>
        /// True if an exception was not thrown trying to convert the numeric field, otherwise false.
        /// </returns>
        protected bool RemoveUnitFromInput(ref string input, CultureInfo culture)
        {
            int indexOfFullUnit = -1;
            int unitLength = 0;
            // Symbols in the input and in both unit strings are normalised the same way, so the
            // searches that follow compare like with like.
            input = ReplaceSymbols(input);
            string baseUnitsString = ReplaceSymbols(this.Units.BaseUnits);
            string unitsLabel = ReplaceSymbols(this.Units.UnitsLabel);

            // The full label, such as "mA", is searched first. The search ignores case, so "ma"
            // and "Ma" both match.
            if (!string.IsNullOrEmpty(unitsLabel))
            {
                // Example: mA is entered as ma or Ma in Current unit, need index of position after ma (like 50 ma) or Ma (like 50 Ma)
                indexOfFullUnit = culture.CompareInfo.LastIndexOf(input, unitsLabel, CompareOptions.IgnoreCase);
                unitLength = unitsLabel.Length;
            }

            // Don't check for temperature, as it's base unit is k
            if (!this.Units.BaseUnits.Equals(InstrumentFrameworkStrings.Kelvin) && indexOfFullUnit < 0 && !string.IsNullOrEmpty(baseUnitsString))
            {
                // Need index of position after the base unit. 200000001 A will remove the A making the last in the field ends at 200000001
                // For fixed unit, using the ICULastIndexOf method and case insensitive search to find last match
                indexOfFullUnit = culture.CompareInfo.LastIndexOf(input, baseUnitsString, CompareOptions.IgnoreCase);
                unitLength = baseUnitsString.Length;
            }

            if (indexOfFullUnit >= 0)
            {
                // Removed the unit from the input by using the index derived from the search combined with the len of the unit.
                input = input.Remove(indexOfFullUnit, unitLength);

                // The remainder is the text that followed the unit. For "15v" with "v" removed, it
                // is the empty string starting at index 2.
                string remainder = input.Substring(indexOfFullUnit);

                if (remainder == string.Empty || string.IsNullOrWhiteSpace(remainder))
                {
                    // This doesn't necessarily mean the input was valid, just that there wasn't something after the unit, i.e
                    // when parsing 15v (fixed, volt attribute)
                    // "15" gets parsed and "v" is removed, we should stop parsing now since there's nothing left and we
                    // don't know if there are going to be additional failure scenarios from parsing inconsistent/FormatException
                    return true;
                }

                // Any text after the unit, such as "15 v x", makes the input malformed.
                throw new FormatException(InstrumentFrameworkStrings.InputStringBadFormat);
            }

            // When no unit was found, the input counts as acceptable only if no letters remain.
            return Enumerable.All(input, c => !char.IsLetter(c));
        }

        private static string ReplaceSymbols(string input)
        {
            // The order of the replacements matters: each one runs on the output of the one
            // before.
            return input
                .Replace(InstrumentFrameworkStrings.Degrees, string.Empty)
                .Replace(InstrumentFrameworkStrings.Square, InstrumentFrameworkStrings.PowerTwo)
                .Replace(InstrumentFrameworkStrings.Dot, InstrumentFrameworkStrings.Dash);
        }

        /// <summary>
        /// Formats the value with the given unit.
        /// </summary>
        /// <typeparam name="TValue">The type of the numeric value being reformatted.</typeparam>
        /// <param name="value">The numeric value to be formatted.</param>
        /// <param name="args">
        /// ValuePresenterArgs used for formatting the numeric data.  Mainly used in the WPF space.
        /// Pass in null if it's not needed for your specific use cass.
        /// </param>
        /// <returns>The value as a string.</returns>
        public abstract string FormatValueWithUnit<TValue>(TValue value, ValuePresenterArgs args);

        /// <summary>
        /// Will reformat the current units and values to the nearest viable value based on the incoming value.
        /// </summary>
        /// <param name="value">The value to evaluate against.</param>
        /// <returns>Read only indicating how the units were modified.  Can Equal 1 (value unchanged),
        /// 1000 (decreased), 0.001 (increased)</returns>
        /// <exception cref="ArgumentException">Thrown if "value" is null.</exception>
        public abstract double UpdateUnit(double value);

        /// <summary>
        ///  Makes a copy and updates the internal variables of this class(Derived classes use and override)
        ///  based on the source material passed in.
        /// </summary>
        /// <param name="other">Contains the formatting data we will copy.</param>
        /// <exception cref="ArgumentNullException">Thrown when calling NumericValueFormatter.DeepCopy().</exception>
        public abstract void DeepCopy(INumericValueFormatter other);

        /// <summary>
        /// Used to create a copy of the numeric value formatter.
        /// </summary>
        /// <returns>A copy of this derived instance.</returns>
        protected abstract INumericValueFormatter ExplicitDuplicate();

        /// <summary>
        /// Exchanges configuration (including unit info).
        /// </summary>
        /// <param name="lexicon">Lexicon to use when exchanging values.</param>
        /// <param name="container">
        /// Container to export values to or import values from depending on the value of <paramref name="export"/>.
        /// </param>
        /// <param name="export">If true, export configuration, otherwise import configuration.</param>
        public abstract void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);

        #endregion
    }
}
