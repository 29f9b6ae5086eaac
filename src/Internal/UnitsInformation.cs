/*
 * Stores a unit's symbol, its localized display name and the metric prefixes allowed with it; the
 * values are fixed at construction and exposed through get-only properties.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class UnitsInformation : IUnitsInformation
    {
        private readonly string _unitSymbol;
        private readonly string _localizedName;
        /// <summary>
        /// Holds the sequence passed to the constructor without copying it, so later changes the
        /// caller makes to it show through SupportedPrefixes.
        /// </summary>
        private readonly IEnumerable<MetricPrefix> _supportedPrefixes;

        public UnitsInformation(string unitSymbol, string localizedName, IEnumerable<MetricPrefix> supportedPrefixes)
        {
            _unitSymbol = unitSymbol;
            _localizedName = localizedName;
            _supportedPrefixes = supportedPrefixes;
        }

        public string UnitSymbol
        {
            get { return _unitSymbol; }
        }

        public string LocalizedName
        {
            get { return _localizedName; }
        }

        public IEnumerable<MetricPrefix> SupportedPrefixes
        {
            get { return _supportedPrefixes; }
        }
    }
}
