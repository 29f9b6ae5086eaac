/*
 * Describes a measurement unit, which is a numerator with an optional denominator taken from the
 * Units enum plus a metric prefix, and derives its display strings, label and width placeholder
 * from them. A static table maps each Units value to its symbol, localized name and the prefixes
 * that unit accepts. Every constructor, DeepCopy and configuration import passes through
 * Initialize, which looks both units up in that table, builds the cached strings and chooses the
 * supported prefix list. ScaleValueAndForceMetrixPrefix picks a prefix from a value's magnitude,
 * stores it through ForceMetricPrefixFromExponent, which refreshes only the prefix-dependent
 * strings, and returns the value rescaled by ValueMultiplier. Instances are mutable, so the prefix
 * chosen by the last scaling call stays in the object and shows in FormattedUnits.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Converters;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NationalInstruments.InstrumentFramework.Resources;
using UnitsEnum = NationalInstruments.InstrumentFramework.Units;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// The numerator, denominator, pin flag and current prefix are the inputs, and every string
    /// field is derived from them by Initialize and UpdateFormattedUnitsString. Code that changes
    /// an input must call one of those two, or the cached strings no longer match the units.
    /// Equality compares the inputs and the supported prefix list, not the derived strings.
    /// </summary>
    internal sealed class MetricUnits :
            IUnits,
            IConfigurationExchange,
            IEquatable<Units>,
            IVerifyHelper

    {
        // The numerator and denominator units are stored as Units types.
        // This is because possibilities are fairly controlled, and the Units
        // composition is very easy to understand
        private Units _unitNumerator;
        /// <summary>
        /// UnitsEnum.None here means a plain unit with no division. The string builders branch on
        /// that value, and so does the dimensionless check in ScaleValueAndForceMetrixPrefix.
        /// </summary>
        private Units _unitDenominator;
        /// <summary>
        /// When true, the numerator is shown bare and the prefix is moved, with its exponent
        /// negated, onto the denominator. It also makes Initialize take the default prefix list
        /// from the denominator's table entry instead of the numerator's.
        /// </summary>
        private bool _pinNumerator;
        /// <summary>
        /// The current display prefix. It drives ValueMultiplier, FormattedUnits and the hash, but
        /// it never feeds into _unitString or _unitLabel.
        /// </summary>
        private MetricPrefix _metricPrefix = MetricPrefix.None;
        /// <summary>
        /// Table symbols are looked up once in Initialize and cached here, so a prefix change only
        /// has to concatenate strings again rather than look anything up.
        /// </summary>
        private string _unitNumeratorString;
        private string _unitDenominatorString;
        /// <summary>
        /// The label followed by the unprefixed symbols in parentheses. ToString and the Units
        /// property return it, and it does not reflect _metricPrefix.
        /// </summary>
        private string _unitString;
        private string _unitLabel;
        /// <summary>
        /// A run of '#' characters sized from _unitString by LargestStringForUnits, used as width
        /// text for display.
        /// </summary>
        private string _largestUnitString;
        /// <summary>
        /// Each assignment goes through ToList, so this list belongs to the instance and is not
        /// shared with callers or with the static table. It is non-null once a constructor has run.
        /// </summary>
        private IList<MetricPrefix> _supportedEntryPrefixes;
        /// <summary>
        /// The prefixed symbol text, rebuilt by UpdateFormattedUnitsString on every prefix or unit
        /// change.
        /// </summary>
        private string _formattedUnits;
        /// <summary>
        /// The symbols with no prefix, with numerator and denominator joined by a slash.
        /// Equals(Units) compares this against table symbols.
        /// </summary>
        private string _baseUnits;
        /// <summary>
        /// Ownership checks are delegated to this helper. Duplicate builds a new instance with a
        /// new helper, and DeepCopy leaves this field alone, so ownership is not carried across
        /// copies.
        /// </summary>
        private readonly IVerifyHelper _verifyHelper = new VerifyHelper();

        /// <summary>
        /// Every value of the MetricPrefix enum, in the order Enum.GetValues returns them, which is
        /// sorted by underlying value. It must stay declared above UnitsInformations, because
        /// static field initializers run in textual order and many table entries read this field,
        /// which would still be null if the order were swapped. Every entry that uses it shares
        /// this one list instance, which is why Initialize copies it with ToList.
        /// </summary>
        internal static readonly IList<MetricPrefix> AllEntryPrefixes = Enum.GetValues(typeof(MetricPrefix)).Cast<MetricPrefix>().ToList();
        /// <summary>
        /// Maps each supported Units value to its symbol, localized name and the prefixes a user
        /// may enter for it. Initialize indexes this dictionary directly, so a Units value missing
        /// here makes construction throw KeyNotFoundException, whereas Equals(Units) uses
        /// TryGetValue and returns false instead. Entries that list only MetricPrefix.None allow no
        /// scaling: ScaleValueAndForceMetrixPrefix resets any nonzero exponent to 0 for them before
        /// coercion. Entries such as MilliVolts and MilliMeters build the prefix into the symbol by
        /// string concatenation and therefore allow only None.
        /// </summary>
        internal static readonly IDictionary<Units, IUnitsInformation> UnitsInformations = new Dictionary<Units, IUnitsInformation>
        {
            {
                UnitsEnum.None, new UnitsInformation(
                    unitSymbol: string.Empty,
                    localizedName: string.Empty,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Amps, new UnitsInformation(
                    unitSymbol: Strings.A,
                    localizedName: Strings.AmpsLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.AmpsRMS, new UnitsInformation(
                   unitSymbol: Strings.Arms,
                   localizedName: Strings.ArmsLabel,
                   supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.AmpsPeakToPeak, new UnitsInformation(
                    unitSymbol: Strings.AmpsPeakToPeak,
                    localizedName: Strings.AmpsPeakToPeakLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.Atmospheres, new UnitsInformation(
                    unitSymbol: Strings.Atmospheres,
                    localizedName: Strings.AtmospheresLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Chips, new UnitsInformation(
                    unitSymbol: Strings.Chips,
                    localizedName: Strings.ChipsLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Coulombs, new UnitsInformation(
                    unitSymbol: Strings.Coulombs,
                    localizedName: Strings.CoulombsLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.PicoCoulombs, new UnitsInformation(
                    unitSymbol: Strings.PicoCoulombs,
                    localizedName: Strings.PicoCoulombsLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Db, new UnitsInformation(
                    unitSymbol: Strings.Db,
                    localizedName: Strings.DbLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.Dbc, new UnitsInformation(
                    unitSymbol: Strings.Dbc,
                    localizedName: Strings.DbcLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.DbFS, new UnitsInformation(
                    unitSymbol: Strings.DbFS,
                    localizedName: Strings.DbFSLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.Dbm, new UnitsInformation(
                    unitSymbol: Strings.Dbm,
                    localizedName: Strings.DbmLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.DbmPerHertz, new UnitsInformation(
                    unitSymbol: Strings.DbmPerHz,
                    localizedName: Strings.DbmPerHzLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.DbmPerMegaHertz, new UnitsInformation(
                    unitSymbol: Strings.DbmPerMHz,
                    localizedName: Strings.DbmPerMHzLabel,
                     supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.DbmV, new UnitsInformation(
                    unitSymbol: Strings.DbmV,
                    localizedName: Strings.DbmVLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.DbuV, new UnitsInformation(
                    unitSymbol: Strings.DbuV,
                    localizedName: Strings.DbuVLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.DbV, new UnitsInformation(
                    unitSymbol: Strings.DbV,
                    localizedName: Strings.DbVLabel,
                     supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
              {
                UnitsEnum.DbW, new UnitsInformation(
                    unitSymbol: Strings.DbW,
                    localizedName: Strings.DbWLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.DegreesCelsius, new UnitsInformation(
                    unitSymbol: Strings.DegreesCelsius,
                    localizedName: Strings.DegreesCelsiusLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Divisions, new UnitsInformation(
                    unitSymbol: Strings.Divisions,
                    localizedName: Strings.DivisionsLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Frames, new UnitsInformation(
                    unitSymbol: Strings.F,
                    localizedName: Strings.FramesLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Gravity, new UnitsInformation(
                    unitSymbol: Strings.Gravity,
                    localizedName: Strings.GravityLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Hertz, new UnitsInformation(
                    unitSymbol: Strings.Hz,
                    localizedName: Strings.HzLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None,
                        MetricPrefix.Kilo,
                        MetricPrefix.Mega,
                        MetricPrefix.Giga,
                        MetricPrefix.Tera
                    })
            },
            {
                UnitsEnum.HertzPerDiv, new UnitsInformation(
                    unitSymbol: Strings.HzPerDiv,
                    localizedName: Strings.HzPerDivLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None,
                        MetricPrefix.Kilo,
                        MetricPrefix.Mega,
                        MetricPrefix.Giga,
                        MetricPrefix.Tera
                    })
            },
            {
                UnitsEnum.HertzPerMicroSecond, new UnitsInformation(
                    unitSymbol: Strings.HertzPerMicroSecond,
                    localizedName: Strings.HertzPerMicroSecondLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.Kelvin, new UnitsInformation(
                    unitSymbol: Strings.Kelvin,
                    localizedName: Strings.KelvinLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Meters, new UnitsInformation(
                    unitSymbol: Strings.Meters,
                    localizedName: Strings.MetersLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.Pico,
                        MetricPrefix.Nano,
                        MetricPrefix.Micro,
                        MetricPrefix.Milli,
                        MetricPrefix.None,
                        MetricPrefix.Kilo
                    })
            },
            {
                UnitsEnum.MetersPerSecond, new UnitsInformation(
                    unitSymbol: Strings.MetersPerSecond,
                    localizedName: Strings.MetersPerSecondLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.Pico,
                        MetricPrefix.Nano,
                        MetricPrefix.Micro,
                        MetricPrefix.Milli,
                        MetricPrefix.None,
                        MetricPrefix.Kilo
                    })
            },
            {
                UnitsEnum.MetersPerSecondSquared, new UnitsInformation(
                    unitSymbol: Strings.MetersPerSecondSquared,
                    localizedName: Strings.MetersPerSecondSquaredLabel,
                    supportedPrefixes: new List<MetricPrefix>
                     {
                        MetricPrefix.Pico,
                        MetricPrefix.Nano,
                        MetricPrefix.Micro,
                        MetricPrefix.Milli,
                        MetricPrefix.None,
                        MetricPrefix.Kilo
                    })
            },
            {
                UnitsEnum.Microns, new UnitsInformation(
                    unitSymbol: Strings.Microns,
                    localizedName: Strings.MicronsLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.MilliVolts, new UnitsInformation(
                    unitSymbol: Strings.Milli + Strings.V,
                    localizedName: Strings.MilliLabel + Strings.VoltsLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.MilliVoltsPerVolt, new UnitsInformation(
                    unitSymbol: Strings.MilliVoltsPerVolt,
                    localizedName: Strings.MilliVoltsPerVoltLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Newtons, new UnitsInformation(
                    unitSymbol: Strings.Newtons,
                    localizedName: Strings.NewtonsLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.NewtonMeter, new UnitsInformation(
                    unitSymbol: Strings.NewtonMeter,
                    localizedName: Strings.NewtonMeterLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.Ng, new UnitsInformation(
                    unitSymbol: Strings.Ng,
                    localizedName: Strings.NgLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Ohms, new UnitsInformation(
                    unitSymbol: Strings.Ohms,
                    localizedName: Strings.OhmsLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.Pascals, new UnitsInformation(
                    unitSymbol: Strings.Pascals,
                    localizedName: Strings.PascalsLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.Percent, new UnitsInformation(
                    unitSymbol: Strings.PercentSign,
                    localizedName: Strings.PercentLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.PercentCP, new UnitsInformation(
                    unitSymbol: Strings.PercentCP,
                    localizedName: Strings.PercentCPLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.PowerLineCycles, new UnitsInformation(
                    unitSymbol: Strings.PLC,
                    localizedName: Strings.PowerLineCyclesLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Ppm, new UnitsInformation(
                    unitSymbol: Strings.Ppm,
                    localizedName: Strings.Ppm,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Samples, new UnitsInformation(
                    unitSymbol: Strings.Samples,
                    localizedName: Strings.SamplesLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.Seconds, new UnitsInformation(
                    unitSymbol: Strings.S,
                    localizedName: Strings.SecondsLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.Siemens, new UnitsInformation(
                    unitSymbol: Strings.SiemensSymbol,
                    localizedName: Strings.SiemensLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.Slots, new UnitsInformation(
                    unitSymbol: Strings.Slots,
                    localizedName: Strings.Slots,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Strain, new UnitsInformation(
                    unitSymbol: Strings.Strain,
                    localizedName: Strings.StrainLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.Micro,
                        MetricPrefix.Milli,
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Subframes, new UnitsInformation(
                    unitSymbol: Strings.Subframes,
                    localizedName: Strings.SubframesLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Symbol, new UnitsInformation(
                    unitSymbol: Strings.Symbol,
                    localizedName: Strings.SymbolLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.VoltsDb, new UnitsInformation(
                    unitSymbol: Strings.VoltsDb,
                    localizedName: Strings.VoltsDbLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Volts, new UnitsInformation(
                    unitSymbol: Strings.V,
                    localizedName: Strings.VoltsLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.VoltsOverVolts, new UnitsInformation(
                    unitSymbol: Strings.VoltsOverVolts,
                    localizedName: Strings.VoltsOverVoltsLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.VoltsPerRootHertz, new UnitsInformation(
                    unitSymbol: Strings.VoltsPerRootHertz,
                    localizedName: Strings.VoltsPerRootHertzLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.VoltsPeakToPeak, new UnitsInformation(
                    unitSymbol: Strings.VoltagePeakToPeak,
                    localizedName: Strings.VoltsPeakToPeakLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.VoltsRMS, new UnitsInformation(
                    unitSymbol: Strings.Vrms,
                    localizedName: Strings.VrmsLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.VoltsSquared, new UnitsInformation(
                    unitSymbol: Strings.VoltsSquared,
                    localizedName: Strings.VoltsSquaredLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Bar, new UnitsInformation(
                    unitSymbol: Strings.Bar,
                    localizedName: Strings.BarLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.Milli,
                        MetricPrefix.None,
                        MetricPrefix.Kilo
                    })
            },
            {
                UnitsEnum.KilogramForce, new UnitsInformation(
                    unitSymbol: Strings.KilogramForce,
                    localizedName: Strings.KilogramForceLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.MilliMeters, new UnitsInformation(
                    unitSymbol: Strings.Milli + Strings.Meters,
                    localizedName: Strings.MilliMetersLabel ,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                       MetricPrefix.None
                    })
            },
            {
                 UnitsEnum.MilliMetersPerSecond, new UnitsInformation(
                    unitSymbol: Strings.Milli + Strings.MetersPerSecond,
                    localizedName: Strings.MilliMetersPerSecondLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                       MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Watts, new UnitsInformation(
                    unitSymbol: Strings.W,
                    localizedName: Strings.WattsLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.AngleDegrees, new UnitsInformation(
                    unitSymbol: Strings.AngleDegrees,
                    localizedName: Strings.DegreesLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Radians, new UnitsInformation(
                    unitSymbol: Strings.Radians,
                    localizedName: Strings.RadiansLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.DegreesPerSecond, new UnitsInformation(
                    unitSymbol: Strings.DegreesPerSecond,
                    localizedName: Strings.DegreesPerSecondLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.RadiansPerSecond, new UnitsInformation(
                    unitSymbol: Strings.RadiansPerSecond,
                    localizedName: Strings.RadiansPerSecondLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Ticks, new UnitsInformation(
                    unitSymbol: Strings.Ticks,
                    localizedName: Strings.TicksLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.Bytes, new UnitsInformation(
                    unitSymbol: Strings.B,
                    localizedName: Strings.BytesLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None,
                        MetricPrefix.Kilo,
                        MetricPrefix.Mega,
                        MetricPrefix.Giga,
                        MetricPrefix.Tera
                    })
            },
             {
                UnitsEnum.Farad, new UnitsInformation(
                    unitSymbol: Strings.Farad,
                    localizedName: Strings.FaradLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.Femto,
                        MetricPrefix.Pico,
                        MetricPrefix.Nano,
                        MetricPrefix.Micro,
                        MetricPrefix.Milli,
                        MetricPrefix.None,
                        MetricPrefix.Kilo
                    })
            },
            {
                UnitsEnum.Henry, new UnitsInformation(
                    unitSymbol: Strings.Henry,
                    localizedName: Strings.HenryLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.Micro,
                        MetricPrefix.Milli,
                        MetricPrefix.None,
                        MetricPrefix.Kilo
                    })
            },
            {
                UnitsEnum.Times, new UnitsInformation(
                    unitSymbol: Strings.X,
                    localizedName: Strings.X,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.SamplesPerSecond, new UnitsInformation(
                    unitSymbol: Strings.SamplesPerSecond,
                    localizedName: Strings.SamplesPerSecondLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None,
                        MetricPrefix.Kilo,
                        MetricPrefix.Mega,
                        MetricPrefix.Giga,
                        MetricPrefix.Tera
                    })
            },
             {
                UnitsEnum.DbmA, new UnitsInformation(
                    unitSymbol: Strings.DbmA,
                    localizedName: Strings.DbmALabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.AmpsPerMicroSecond, new UnitsInformation(
                    unitSymbol: Strings.AmpsPerMicroSecond,
                    localizedName: Strings.AmpsPerMicroSecondLabel,
                    supportedPrefixes: AllEntryPrefixes)
            },
            {
                UnitsEnum.DegreesFahrenheit, new UnitsInformation(
                    unitSymbol: Strings.DegreesFahrenheit,
                    localizedName: Strings.DegreesFahrenheitLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.DegreesRankine, new UnitsInformation(
                    unitSymbol: Strings.DegreesRankine,
                    localizedName: Strings.DegreesRankineLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.Inches, new UnitsInformation(
                    unitSymbol: Strings.Inches,
                    localizedName: Strings.InchesLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.InchesPerSecond, new UnitsInformation(
                    unitSymbol: Strings.InchesPerSecond,
                    localizedName: Strings.InchesPerSecondLabel,
                     supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.InchesPerSecondSquared, new UnitsInformation(
                    unitSymbol: Strings.InchesPerSecondSquared,
                    localizedName: Strings.InchesPerSecondSquaredLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
             {
                UnitsEnum.Mils, new UnitsInformation(
                    unitSymbol: Strings.Mils,
                    localizedName: Strings.MilsLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.OunceInch, new UnitsInformation(
                    unitSymbol: Strings.OunceInch,
                    localizedName: Strings.OunceInchLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.PoundFoot, new UnitsInformation(
                    unitSymbol: Strings.PoundFoot,
                    localizedName: Strings.PoundFootLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.Pounds, new UnitsInformation(
                    unitSymbol: Strings.PoundsForce,
                    localizedName: Strings.PoundsForceLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.PoundInch, new UnitsInformation(
                    unitSymbol: Strings.PoundInch,
                    localizedName: Strings.PoundInchLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.PoundsPerSquareInch, new UnitsInformation(
                    unitSymbol: Strings.PoundsPerSquareInch,
                    localizedName: Strings.PoundsPerSquareInchLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            },
            {
                UnitsEnum.RevolutionsPerMinute, new UnitsInformation(
                    unitSymbol: Strings.RPM,
                    localizedName: Strings.RPMLabel,
                    supportedPrefixes: new List<MetricPrefix>
                    {
                        MetricPrefix.None
                    })
            }
        };

        /// <summary>
        /// Constructs the MetricUnits object with the specified initial metric units.
        /// </summary>
        /// <param name="units">Initial units value of the MetricUnit.</param>
        /// <param name="supportedEntryPrefixes">The prefixes supported by the units, where null indicates all prefixes are supported.</param>
        public MetricUnits(Units units, IEnumerable<MetricPrefix> supportedEntryPrefixes = null)
          : this(MetricPrefix.None, units, supportedEntryPrefixes)
        {
        }

        /// <summary>
        /// Constructs a MetricUnits object.
        /// </summary>
        /// <param name="prefix">The initial metric prefix.</param>
        /// <param name="units">The initial units.</param>
        /// <param name="supportedEntryPrefixes">The prefixes supported by the units, where null indicates all prefixes are supported.</param>
        public MetricUnits(MetricPrefix prefix, Units units, IEnumerable<MetricPrefix> supportedEntryPrefixes = null)
          : this(units, UnitsEnum.None, false, prefix, supportedEntryPrefixes)
        {
        }

        /// <summary>
        /// Constructs the MetricUnits object with the specified initial metric units.
        /// </summary>
        /// <param name="unitNumerator">Initial numerator value of the MetricUnit.</param>
        /// <param name="unitDenominator">Initial denominator value of the MetricUnit.</param>
        /// <param name="pinNumerator">Boolean value indicating whether or not to priortize the display of the numerator or denominator if we must remove metric prefixes.</param>
        public MetricUnits(Units unitNumerator, Units unitDenominator, bool pinNumerator)
          : this(unitNumerator, unitDenominator, pinNumerator, MetricPrefix.None, null)
        {
        }

        /// <summary>
        /// Constructs the MetricUnits object with the specified units and metric prefix.
        /// </summary>
        /// <param name="unitNumerator">Initial numerator value of the MetricUnit.</param>
        /// <param name="unitDenominator">Initial denominator value of the MetricUnit.</param>
        /// <param name="pinNumerator">Boolean value indicating whether or not to priortize the display of the numerator or denominator if we must remove metric prefixes.</param>
        /// <param name="prefix">Initial Metric Prefix.</param>
        /// <param name="supportedEntryPrefixes">The prefixes supported by the units, where null indicates all prefixes are supported.</param>
        public MetricUnits(
            Units unitNumerator,
            Units unitDenominator,
            bool pinNumerator,
            MetricPrefix prefix,
            IEnumerable<MetricPrefix> supportedEntryPrefixes = null)
        {
            // Every other constructor chains to this one. The four inputs must be assigned before
            // Initialize runs, because Initialize reads them to build each derived string and to
            // choose the default prefix list.
            _unitNumerator = unitNumerator;
            _unitDenominator = unitDenominator;
            _pinNumerator = pinNumerator;
            _metricPrefix = prefix;
            // With a null argument, Initialize takes the prefixes from the table entry of the
            // numerator, or of the denominator when pinned. The copy constructor passes the
            // source's own list instead, so a custom restriction survives cloning, and Initialize
            // copies it so the two instances do not share it.
            Initialize(supportedEntryPrefixes);
        }

        /// <summary>
        /// Constructs the MetricUnits object by cloning from another.
        /// </summary>
        /// <param name="other">Another MetricUnits object to copy from.</param>
        public MetricUnits(MetricUnits other)
            : this(other._unitNumerator, other._unitDenominator, other._pinNumerator, other._metricPrefix, other._supportedEntryPrefixes)
        {
        }

        /// <summary>
        /// Gets the numerator of the units.
        /// </summary>
        /// <value>The numerator of the units.</value>
        public Units Numerator
        {
            get
            {
                return _unitNumerator;
            }
        }

        /// <summary>
        /// Gets the denominator of the units.
        /// </summary>
        /// <value>The denominator of the units.</value>
        public Units Denominator
        {
            get
            {
                return _unitDenominator;
            }
        }

        /// <summary>
        /// Gets the flag indicating whether or not to prioritize the unit numerator
        /// during string conversions with the largest metric prefix applied.
        /// </summary>
        public bool PinNumerator
        {
            get
            {
                return _pinNumerator;
            }
        }

        /// <summary>
        /// Gets the representation of the units as a string.
        /// </summary>
        /// <value>The representation of the units as a string.</value>
        public string Units
        {
            get
            {
                // The cached label-plus-symbol string, without _metricPrefix applied. Read
                // FormattedUnits for the prefixed form.
                return _unitString;
            }
        }

        /// <summary>
        /// Gets the base unit string without any metric prefix.
        /// </summary>
        public string BaseUnits
        {
            get
            {
                // Rebuilt together with FormattedUnits, but it stays the same whatever prefix is
                // current.
                return _baseUnits;
            }
        }

        /// <summary>
        /// Gets the formatted units without the base unit.
        /// </summary>
        public string FormattedUnits
        {
            get
            {
                // Prefix-dependent text. For example, with a numerator whose symbol is "V", no
                // denominator and a prefix whose string is "m", this holds "mV". When pinned, it
                // holds the numerator symbol over the prefixed denominator.
                return _formattedUnits;
            }
        }

        /// <summary>
        /// UnitsLabel for this MetricUnits.
        /// </summary>
        public string UnitsLabel
        {
            get
            {
                // Only localized names: the single unit's name, or "numerator name/denominator
                // name" for a ratio, with no symbols.
                return _unitLabel;
            }
        }

        /// <summary>
        /// The largest string, at 100% zoom, required to display the units.
        /// </summary>
        public string LargestUnits
        {
            get
            {
                // Its length is derived from the unprefixed _unitString, so a prefix change does
                // not alter it.
                return _largestUnitString;
            }
        }

        /// <summary>
        /// Gets the prefixes supported by the units.
        /// </summary>
        public IEnumerable<MetricPrefix> SupportedEntryPrefixes
        {
            get
            {
                // Returns the instance's own list rather than a copy, typed as an enumerable so
                // outside callers do not get the list interface.
                return SupportedEntryPrefixesInternal;
            }
        }

        /// <summary>
        /// Gets the multiplier used to extract SI values out of an engineering value.
        /// E.g. convert 25 mA to 0.0025 A.
        /// </summary>
        public double ValueMultiplier
        {
            get
            {
                // Raises 10 to the negated exponent of the current prefix. For a prefix whose
                // exponent is -3, this gives 10^3 = 1000, so ScaleValueAndForceMetrixPrefix turns
                // 0.025 into 25. For None, the exponent 0 gives a multiplier of 1.
                return Math.Pow(10.0, -1 * MetricUnitsUtility.ExponentForPrefix(_metricPrefix));
            }
        }

        /// <summary>
        /// Gets a flag indicating whether or not the current state of the IVIUnits
        /// represents something that requies the reinterpretation of the value.
        /// </summary>
        public bool HasUnits
        {
            get
            {
                // Looks only at the numerator, so an instance with a None numerator and a real
                // denominator reports no units.
                return !_unitNumerator.Equals(UnitsEnum.None);
            }
        }

        internal IList<MetricPrefix> SupportedEntryPrefixesInternal
        {
            get
            {
                // The same list that SupportedEntryPrefixes returns, exposed as IList for internal
                // callers such as CoerceIntoSupportedPrefixRange.
                return _supportedEntryPrefixes;
            }
        }

        /// <summary>
        /// Returns a string representing the current state of the
        /// object.
        /// </summary>
        /// <returns>A string representing the current state of the
        /// object.</returns>
        public override string ToString()
        {
            // Returns the label with the unprefixed symbols, not FormattedUnits.
            return this.Units;
        }

        /// <summary>
        /// Returns a boolean value indicating whether or not the instances
        /// of the object describe the same units.
        /// </summary>
        /// <param name="otherObject">Another MetricUnits object to compare against.</param>
        /// <returns>Boolean value indicating whether or not the units describe the same units.</returns>
        public override bool Equals(object otherObject)
        {
            if (otherObject == null)
            {
                return false;
            }

            // Same reference short-circuits before the field comparisons and the list walk.
            if (ReferenceEquals(this, otherObject))
            {
                return true;
            }

            // Any other IUnits implementation, and any other type, compares unequal.
            MetricUnits otherUnits = otherObject as MetricUnits;
            if (otherUnits == null)
            {
                return false;
            }

            // SequenceEqual is order-sensitive, so two instances that allow the same prefixes
            // listed in a different order compare unequal. The cached strings are not compared
            // because they follow from these inputs. _supportedEntryPrefixes is non-null on both
            // sides after construction, so the call does not meet null.
            var equal = _unitNumerator == otherUnits._unitNumerator &&
                  _unitDenominator == otherUnits._unitDenominator &&
                  _metricPrefix == otherUnits._metricPrefix &&
                  _pinNumerator == otherUnits._pinNumerator &&
                  _supportedEntryPrefixes.SequenceEqual(otherUnits._supportedEntryPrefixes);

            return equal;
        }

        /// <summary>
        /// Gets the hash code representing the current state of the
        /// object.
        /// </summary>
        /// <returns>The hash code representing the current state
        /// of the object.</returns>
        public override int GetHashCode()
        {
            // Leaving the prefix list out of the hash still keeps equal objects at equal hashes,
            // because Equals only adds conditions on top of these four fields. XOR is
            // order-insensitive, so Volts over Seconds and Seconds over Volts hash alike, while
            // Equals still tells them apart. The hash changes whenever the prefix is forced, since
            // _metricPrefix is part of it.
            return _unitNumerator.GetHashCode() ^
                   _unitDenominator.GetHashCode() ^
                   _metricPrefix.GetHashCode() ^
                   _pinNumerator.GetHashCode();
        }

        /// <summary>
        /// Scales the given value as required to induce the configured metric prefix and
        /// return the de-scaled number to the caller.
        /// </summary>
        /// <param name="value">The value provided by the measurement engine.</param>
        /// <param name="digits">The number of digits of precision to use when finding the
        /// proper scale factor.</param>
        /// <returns>The corresponding engineering value for the hardware value.</returns>
        public double ScaleValueAndForceMetrixPrefix(double value, int digits)
        {
            // Dimensionless units need to stand on their own as unscaled, so we
            // make no modification here.
            if ((_unitNumerator == UnitsEnum.None) &&
                (_unitDenominator == UnitsEnum.None))
            {
                // Only when both units are None. A None numerator with a real denominator still
                // goes through the prefix selection below.
                return value;
            }

            // Dynamically select the best unit for the value being displayed
            int exponent = MetricUnitsUtility.GetExponent(value);

            // A step of 10^(exponent - digits + 1) rounds the value to the requested significant
            // digits, so the exponent reflects the number as it will be displayed. For example,
            // with value 999.6, digits 3 and an exponent of 2, the step is 10^0 = 1. The value
            // rounds to 1000, whose exponent is 3, so the value lands under a thousands prefix
            // rather than being shown as "1000" with no prefix.
            double checkRounding = Math.Pow(10.0, exponent - digits + 1);
            // Math.Pow overflows to infinity only for an enormous exponent. That is the case the
            // else branch handles by dropping the prefix.
            if (!double.IsInfinity(checkRounding))
            {
                // MidpointRounding.AwayFromZero sends ties such as 99.95 at 3 digits up to 100.0,
                // which can move the exponent up by one decade.
                exponent = MetricUnitsUtility.GetExponent(Math.Round(value / checkRounding, MidpointRounding.AwayFromZero) * checkRounding);
            }
            else
            {
                // If this condition is true, then the value is infinity, and we
                // prefer to use no prefix in that case.
                exponent = 0;
            }

            // Math.Floor, not truncation, is what makes negative exponents round toward the
            // smaller prefix. For example, -4 gives floor(-1.33) * 3 = -6, so 0.0005 is shown as
            // 500 with the -6 prefix rather than 0.5 with the -3 prefix. The zero case yields 0
            // either way.
            int forcedExponent = exponent == 0 ? 0 : (int)(Math.Floor(exponent / 3.0) * 3);

            // An exponent with no matching prefix, or a prefix this instance does not allow, is
            // reset to 0. Coercion then starts from the unscaled position instead of from an
            // unsupported one.
            if (!MetricUnitsUtility.TryGetMetricPrefixForExponent(forcedExponent, out MetricPrefix desiredPrefix) || !SupportedEntryPrefixes.Contains(desiredPrefix))
            {
                forcedExponent = 0;
            }

            // The coercion receives the instance's own allowed list, so a unit whose table entry
            // omits None, such as Meters, which lists None, or Strain, can still be moved to a
            // permitted exponent.
            var coercedExponent = MetricUnitsUtility.CoerceIntoSupportedPrefixRange(forcedExponent, SupportedEntryPrefixesInternal);

            // A side effect: the chosen prefix is stored and FormattedUnits is rebuilt, so the
            // instance keeps displaying this prefix after the call returns.
            ForceMetricPrefixFromExponent(coercedExponent);

            // The multiplier now reflects the prefix just forced. Continuing the earlier example,
            // if the forced exponent is 3, then 999.6 * 10^-3 = 0.9996, which displays as 1.00 at
            // three digits.
            return value * ValueMultiplier;
        }

        /// <summary>
        /// Forces the given metric prefix.
        /// </summary>
        /// <param name="metricExponent">The exponent of the string to be forced.</param>
        public void ForceMetricPrefixFromExponent(int metricExponent)
        {
            MetricPrefix desiredPrefix;
            // No check against the supported list happens here. ScaleValueAndForceMetrixPrefix
            // does that before calling, and other callers can force any prefix that has a mapping.
            if (MetricUnitsUtility.TryGetMetricPrefixForExponent(metricExponent, out desiredPrefix))
            {
                _metricPrefix = desiredPrefix;
            }
            else
            {
                // An exponent with no matching prefix silently falls back to no prefix rather than
                // throwing.
                _metricPrefix = MetricPrefix.None;
            }

            // Only the prefix-dependent strings are rebuilt. The label, the Units string, the
            // width text and the supported list stay as they were.
            UpdateFormattedUnitsString();
        }

        /// <summary>
        /// Deep copies the units units parameter reference.
        /// </summary>
        /// <param name="other">Another MetricUnits object to copy from.</param>
        public void DeepCopy(IUnits other)
        {
            // The direct cast throws InvalidCastException for any other IUnits implementation. A
            // null argument passes the cast and fails on the next line.
            MetricUnits otherUnits = (MetricUnits)other;
            _unitNumerator = otherUnits.Numerator;
            _unitDenominator = otherUnits.Denominator;
            _pinNumerator = otherUnits.PinNumerator;
            // Read through the private field because no public member exposes the prefix.
            _metricPrefix = otherUnits._metricPrefix;
            // Passing the source's list keeps its prefix restriction. Initialize copies that list
            // and rebuilds every cached string from the fields just assigned.
            Initialize(otherUnits.SupportedEntryPrefixes);
        }

        /// <summary>
        /// Create and return a copy of this object.
        /// </summary>
        public IUnits Duplicate()
        {
            // The new instance has its own prefix list and its own ownership helper.
            return new MetricUnits(this);
        }

        /// <summary>
        /// Imports or exports the endpoint owner's configuration between the
        /// endpoint and the configuration DTO using the configuration
        /// persistence API.
        /// </summary>
        /// <param name="lexicon">A reference to the configuration lexicon for this context.</param>
        /// <param name="container">The top-level DTO container for this context.</param>
        /// <param name="export">Truth value indicating the direction of the data flow.</param>
        public void ExchangeConfiguration(
            IConfigurationLexicon lexicon,
            JContainer container,
            bool export)
        {
            // The lexicon must be a BaseConfigurationLexicon, or this cast throws
            // InvalidCastException. The cast is needed only to reach the key names.
            var local_lexicon = (BaseConfigurationLexicon)lexicon;
            // The fields are passed by ref so that one call writes them out when export is true
            // and overwrites them when it is false. The prefix and the supported prefix list are
            // not part of the exchange.
            lexicon.ExchangeConfiguration(container, local_lexicon.UnitNumerator, ref _unitNumerator, export);
            lexicon.ExchangeConfiguration(container, local_lexicon.UnitDenominator, ref _unitDenominator, export);
            lexicon.ExchangeConfiguration(container, local_lexicon.UnitPin, ref _pinNumerator, export);

            // After an import, the cached strings must be rebuilt from the newly read units.
            if (!export)
            {
                // Called without a list, so an import replaces any custom prefix restriction with
                // the table default for the imported units, while the current _metricPrefix is
                // kept.
                Initialize();
            }
        }

        /// <summary>
        /// Verifies that the specified owner is the current owner and then
        /// claims the object for the specified owner.
        /// </summary>
        /// <param name="owner">The new owner.</param>
        public void VerifyNotShared(object owner)
        {
            _verifyHelper.VerifyNotShared(owner);
        }

        /// <summary>
        /// Returns a boolean indicating whether or not the MetricUnits
        /// is equivalent to the specified engineering units.
        /// </summary>
        /// <param name="units">Units to compare to.</param>
        /// <returns>Boolean indicating whether or not the MetricUnits
        /// matches the engineering units.</returns>
        public bool Equals(Units units)
        {
            // TryGetValue, unlike the indexer used in Initialize, turns an unknown Units value
            // into false instead of an exception.
            if (!UnitsInformations.TryGetValue(units, out IUnitsInformation unitsInformation))
            {
                return false;
            }

            // Compares table symbols with the unprefixed BaseUnits, so the current prefix is
            // ignored: a Volts instance forced to a kilo prefix still equals UnitsEnum.Volts. A
            // ratio's BaseUnits contains a slash, so it matches only a table entry whose symbol is
            // exactly that text.
            return unitsInformation.UnitSymbol == BaseUnits;
        }

        /// <summary>
        /// Updates the member prefix list supported by the units.
        /// </summary>
        /// <param name="supportedEntryPrefixes">The prefixes supported by the units, where null indicates all prefixes are supported.</param>
        public void UpdateSupportedEntryPrefixes(IEnumerable<MetricPrefix> supportedEntryPrefixes)
        {
            // A null argument allows every prefix.
            _supportedEntryPrefixes = (supportedEntryPrefixes ?? AllEntryPrefixes).ToList();
        }

        /// <summary>
        /// Gets the largest string to be represented for the units without metric prefixes included.
        /// </summary>
        /// <param name="units">String containing the units.</param>
        /// <returns>Largest string to be represented for the units.</returns>
        private static string LargestStringForUnits(string units)
        {
            int numberOfCharacters = units.Length;
            // Every string except the exact text "%" gets one extra character of width. For
            // example, "Volts (V)" has 9 characters and yields 10 '#' characters.
            if (!units.Equals("%"))
            {
                numberOfCharacters = numberOfCharacters + 1;
            }

            return new string('#', numberOfCharacters);
        }

        /// <summary>
        /// Initializes the units and prefix strings associated with this MetricUnits.
        /// </summary>
        private void Initialize(IEnumerable<MetricPrefix> supportedEntryPrefixes = null)
        {
            // Both lookups use the indexer, so a numerator or denominator missing from
            // UnitsInformations throws KeyNotFoundException here. A None denominator resolves
            // through the table's None entry.
            _unitNumeratorString = UnitsInformations[_unitNumerator].UnitSymbol;
            _unitDenominatorString = UnitsInformations[_unitDenominator].UnitSymbol;

            // This must run after the two symbol lookups above, because it only concatenates those
            // cached strings with the prefix.
            UpdateFormattedUnitsString();

            if (_unitDenominator == UnitsEnum.None)
            {
                _unitLabel = UnitsInformations[_unitNumerator].LocalizedName;

                // Produces "label (symbol)". For example, a label "Volts" with the symbol "V"
                // gives "Volts (V)".
                _unitString = $"{_unitLabel} ({_unitNumeratorString})";
            }
            else
            {
                // Joins the two localized names with a plain slash. Unlike the symbols, the names
                // are not wrapped in parentheses.
                _unitLabel = $"{UnitsInformations[_unitNumerator].LocalizedName}/{UnitsInformations[_unitDenominator].LocalizedName}";

                // The symbol part goes through the same parenthesizing rule as FormattedUnits, so
                // a denominator symbol containing, for example, a space or "°" is bracketed.
                _unitString = $"{_unitLabel} ({FormatUnitsStringWithDivision(_unitNumeratorString, _unitDenominatorString)})";
            }

            // Has to follow the branches above, since it measures the freshly built _unitString.
            _largestUnitString = LargestStringForUnits(_unitString);

            if (supportedEntryPrefixes == null)
            {
                // When pinned, the prefix is displayed on the denominator, so that unit's table
                // entry decides which prefixes are allowed. ToList keeps the shared table list
                // from being exposed to changes through this instance.
                _supportedEntryPrefixes = UnitsInformations[_pinNumerator ? _unitDenominator : _unitNumerator].SupportedPrefixes.ToList();
            }
            else
            {
                // Copies the caller's sequence, so later changes to the caller's collection do not
                // affect this instance.
                _supportedEntryPrefixes = supportedEntryPrefixes.ToList();
            }
        }

        /// <summary>
        /// Updates the formatted strings associated with the units
        /// based on the current metric prefix and unit values.
        /// </summary>
        private void UpdateFormattedUnitsString()
        {
            // The prefix's string and exponent are both read here. The exponent is needed only for
            // the pinned case, where the prefix is inverted.
            string prefixString = MetricUnitsUtility.StringForPrefix(_metricPrefix);

            int exponent = MetricUnitsUtility.ExponentForPrefix(_metricPrefix);

            if (_unitDenominator == UnitsEnum.None)
            {
                // Plain unit: the prefix goes directly in front of the numerator symbol, with no
                // parenthesizing.
                _formattedUnits = prefixString + _unitNumeratorString;
                _baseUnits = _unitNumeratorString;
            }
            else
            {
                // The base form joins the raw symbols without the parenthesizing that
                // FormatUnitsStringWithDivision applies.
                _baseUnits = _unitNumeratorString + "/" + _unitDenominatorString;

                if (_pinNumerator)
                {
                    // Negating the exponent keeps the displayed quantity correct when the prefix
                    // moves to the denominator. If the current prefix has exponent 3 and
                    // MetricPrefixForExponent maps -3 to milli, a value of 5000 V/s is scaled to 5
                    // and labelled "V/ms", and 5 V/ms equals 5000 V/s.
                    string oppositePrefixString = MetricUnitsUtility.StringForPrefix(MetricUnitsUtility.MetricPrefixForExponent(-1 * exponent));
                    _formattedUnits = FormatUnitsStringWithDivision(_unitNumeratorString, oppositePrefixString + _unitDenominatorString);
                }
                else
                {
                    // Unpinned: the prefix attaches to the numerator, and the prefixed numerator
                    // is what the regex checks, so a "µ" prefix alone causes the numerator to be
                    // parenthesized.
                    _formattedUnits = FormatUnitsStringWithDivision(prefixString + _unitNumeratorString, _unitDenominatorString);
                }
            }
        }

        /// <summary>
        /// Formats the given units and denominator strings based on the presence of special characters that would
        /// otherwise be confusing to the user on the front panel.
        /// </summary>
        /// <param name="numerator">The numerator string for the unit.</param>
        /// <param name="denominator">The denominator string for the unit.</param>
        /// <returns>A formatted string based on the numerator and denominator naming for unit conventions.</returns>
        private string FormatUnitsStringWithDivision(string numerator, string denominator)
        {
            // The character class matches a slash, "µ", a space, "*", "°" or a literal hyphen
            // (placed last so it is not read as a range). Any of these inside a side of a ratio
            // would make the division ambiguous to read.
            string specialCharacterRegEx = @"[\/µ\ \*°-]";

            // Regex.Match searches anywhere in the string, so a single special character wraps the
            // whole numerator.
            if (Regex.Match(numerator, specialCharacterRegEx).Success)
            {
                numerator = "(" + numerator + ")";
            }

            // For example, the denominator "µs" becomes "(µs)", giving "V/(µs)", while "ms" stays
            // bare as in "V/ms".
            if (Regex.Match(denominator, specialCharacterRegEx).Success)
            {
                denominator = "(" + denominator + ")";
            }

            // Each side is parenthesized independently, so the result can bracket one side, both
            // sides or neither.
            return $"{numerator}/{denominator}";
        }
    }
}
