namespace NationalInstruments.InstrumentFramework.Converters
{
    /// <summary>
    /// Metric prefixes, ordered by exponent, so that a value is an index into the tables of MetricUnitsUtility.
    /// </summary>
    public enum MetricPrefix
    {
        Zepto,
        Atto,
        Femto,
        Pico,
        Nano,
        Micro,
        Milli,
        MetricNone,
        Kilo,
        Mega,
        Giga,
        Tera,
        None = MetricNone,
        Base = MetricNone,
        Hecto = MetricNone
    }
}
