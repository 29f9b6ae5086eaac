/*
 * Supplies a fixed, unscaled unit description for integer values, built from a Units enum value.
 * Initialize looks the enum up in two static tables, one for the unit string and one for the
 * label. Every constructor, DeepCopy and configuration import goes through Initialize, so the
 * three fields change together. The one unit string also serves as the base, formatted and largest
 * units. The multiplier is 1.0, and the entry prefixes cannot be changed.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Internal
{
    // This class acts as a default IUnits business object to prevent exceptions where code paths rely on a non-null IUnits
    internal sealed class IntegerUnits : IUnits, IConfigurationExchange, System.IEquatable<Units>, IVerifyHelper
    {
        /// <summary>
        /// None and Divisions both map to an empty string. The label table below has the same nine
        /// keys.
        /// </summary>
        private static readonly IDictionary<Units, string> _stringForUnit = 
            new Dictionary<Units, string>
            {
                {NationalInstruments.InstrumentFramework.Units.None, string.Empty},
                {NationalInstruments.InstrumentFramework.Units.Samples, Strings.Samples},
                {NationalInstruments.InstrumentFramework.Units.Divisions, string.Empty},
                {NationalInstruments.InstrumentFramework.Units.Percent, Strings.PercentSign},
                {NationalInstruments.InstrumentFramework.Units.Pixels, Strings.Pixels},
                {NationalInstruments.InstrumentFramework.Units.Bits, Strings.Bits},
                {NationalInstruments.InstrumentFramework.Units.Bytes, Strings.Bytes},
                {NationalInstruments.InstrumentFramework.Units.Symbols, Strings.Symbols},
                {NationalInstruments.InstrumentFramework.Units.Chips, Strings.Chips},
            };

        // This dictionary maps the Units enum values to the appropriate label.
        private static readonly IDictionary<Units, string> _labelForUnit =
            new Dictionary<Units, string>
            {
                {NationalInstruments.InstrumentFramework.Units.None, string.Empty},
                {NationalInstruments.InstrumentFramework.Units.Samples, Strings.SamplesLabel},
                {NationalInstruments.InstrumentFramework.Units.Divisions, string.Empty},
                {NationalInstruments.InstrumentFramework.Units.Percent, Strings.PercentLabel},
                {NationalInstruments.InstrumentFramework.Units.Pixels, Strings.Pixels},
                {NationalInstruments.InstrumentFramework.Units.Bits, Strings.Bits},
                {NationalInstruments.InstrumentFramework.Units.Bytes, Strings.BytesLabel},
                {NationalInstruments.InstrumentFramework.Units.Symbols, Strings.SymbolsLabel},
                {NationalInstruments.InstrumentFramework.Units.Chips, Strings.ChipsLabel},
            };

        private string _units;
        private Units _unitEnum;
        private string _unitsLabel;

        /// <summary>
        /// Each instance creates its own helper, and this includes copies made by Duplicate.
        /// </summary>
        private readonly IVerifyHelper _verifyHelper = new VerifyHelper();

        public IntegerUnits() : this(NationalInstruments.InstrumentFramework.Units.None)
        {
        }

        public IntegerUnits(Units units)
        {
            Initialize(units);
        }

        /// <summary>
        /// Only the enum is copied; Initialize then rebuilds both strings from it.
        /// </summary>
        private IntegerUnits(IntegerUnits other) : this(other._unitEnum)
        {
        }

        #region IUnits properties

        public Units UnitEnum
        {
            get { return _unitEnum; }
        }

        public string Units
        {
            get { return _units; }
        }

        public string BaseUnits
        {
            get { return _units; }
        }

        public string FormattedUnits
        {
            get { return _units; }
        }

        public string UnitsLabel
        {
            get { return _unitsLabel; }
        }

        public string LargestUnits
        {
            get { return _units; }
        }

        public System.Collections.Generic.IEnumerable<MetricPrefix> SupportedEntryPrefixes
        {
            get { return MetricUnits.AllEntryPrefixes; }
        }

        public double ValueMultiplier
        {
            get { return 1.0; }
        }

        /// <summary>
        /// This is true for every value except None, including Divisions, whose display string is
        /// empty.
        /// </summary>
        public bool HasUnits => !UnitEnum.Equals(NationalInstruments.InstrumentFramework.Units.None);
        #endregion

        #region IUnits methods

        public void DeepCopy(IUnits other)
        {
            // A null argument throws NullReferenceException on the next line. An IUnits of any
            // other type throws InvalidCastException.
            var integerUnits = (IntegerUnits)other;
            Initialize(integerUnits.UnitEnum);
        }

        #endregion

        #region overrides

        public override string ToString()
        {
            return Units;
        }

        #endregion

        #region IConfigurationExchange Members

        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The cast is needed for UnitNumerator and throws InvalidCastException for a lexicon
            // that is not a BaseConfigurationLexicon. _unitEnum is passed by ref, so an import
            // writes the field directly.
            var concreteLexicon = (BaseConfigurationLexicon)lexicon;
            // Only the enum is exchanged; on import the strings are rebuilt from it by Initialize.
            lexicon.ExchangeConfiguration(container, concreteLexicon.UnitNumerator, ref _unitEnum, export);
            if (!export)
            {
                Initialize(_unitEnum);
            }
        }

        #endregion

        #region IVerifyHelper Members
        public void VerifyNotShared(object owner)
        {
            _verifyHelper.VerifyNotShared(owner);
        }
        #endregion

        #region IEquatable<Units> Members

        public bool Equals(Units units)
        {
            string expectedString;
            // This compares display strings, not enum values. An instance holding Divisions
            // returns true for Equals(None), since both map to an empty string. A key missing from
            // the table returns false.
            return _stringForUnit.TryGetValue(units, out expectedString) && string.Equals(expectedString, BaseUnits);
        }

        #endregion
        public IUnits Duplicate()
        {
            return new IntegerUnits(this);
        }

        public void UpdateSupportedEntryPrefixes(
            System.Collections.Generic.IEnumerable<NationalInstruments.InstrumentFramework.Converters.MetricPrefix>
                supportedEntryPrefixes)
        {
            // Prefixes are fixed at MetricUnits.AllEntryPrefixes, so any call throws.
            throw new System.NotSupportedException();
        }

        private void Initialize(Units units)
        {
            _unitEnum = units;
            // For a Units value absent from the tables, the indexer throws KeyNotFoundException.
            // By then _unitEnum is already set, but the two strings keep their old values.
            _units = _stringForUnit[units];
            _unitsLabel = _labelForUnit[units];
        }
    }
}
