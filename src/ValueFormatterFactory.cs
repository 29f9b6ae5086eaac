using Newtonsoft.Json.Linq;
using NationalInstruments.DataManagement.Design;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A factory for formatters that are responsible for formatting and/or parsing numerical data.
    /// </summary>
    [ExportMeasurementValueFormatterFactory(FactoryIdentifier)]
    public class ValueFormatterFactory : IMeasurementValueFormatterFactory 
    {
        /// <summary>
        /// A unique identifier for this value formatter.
        /// </summary>
        public const string FactoryIdentifier = "{5D2CAE8E-815A-45DD-916D-F2E1456952FD}";

        /// <summary>
        /// These identifiers are matched with an ordinal, case-sensitive Equals against the JSON
        /// value, so stored parameters must use this exact text.
        /// </summary>
        private const string DoubleValueFormatterIdentifier = "{4B751ECC-EA82-47CA-954A-E28A3A7B3C40}";
        private const string IntegerValueFormatterIdentifier = "{9A298A22-2CE2-4703-87A4-EF14CB92CC66}";

        /// <summary>
        /// Creates a formatter that is responsible for formatting and/or parsing numerical data.
        /// </summary>
        /// <param name="serializedParameters">A JSON string holding the parameters the formatter uses to configure itself.</param>
        /// <returns>An instance of a formatter as defined by the parameters.</returns>
        public IMeasurementValueFormatter CreateFormatter(string serializedParameters)
        {
            INumericValueFormatter formatter;
            ValueFormatterLexicon lexicon = new ValueFormatterLexicon();
            // A parse failure is handled by BaseLexicon.ParseJson; the checks below only cover a
            // missing or unknown formatter identifier.
            JObject jObject = BaseLexicon.ParseJson(serializedParameters);
            if (!jObject.IsPropertyPresent(lexicon.FormatterIdentifier))
            {
                // Null rather than an exception tells the caller that these parameters name no
                // formatter from this factory.
                return null;
            }
            
            // If the property is present but holds JSON null, this cast gives null and the Equals
            // below throws.
            string formatterIdentifier = (string)jObject[lexicon.FormatterIdentifier];
            if (formatterIdentifier.Equals(DoubleValueFormatterIdentifier))
            {
                formatter = new DoubleValueFormatter();
            }
            else if (formatterIdentifier.Equals(IntegerValueFormatterIdentifier))
            {
                formatter = new IntegerValueFormatter();
            }
            else
            {
                // Unknown identifiers return null as well, so new formatter kinds must be added to
                // this chain.
                return null;
            }

            ((IConfigurationExchange)formatter).ExchangeConfiguration(lexicon, jObject, false);
            return formatter;
        }
    }
}
