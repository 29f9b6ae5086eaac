/*
 * Parses one data item as a double using current-culture rules, returning false on failure.
 */
namespace NationalInstruments.InstrumentFramework
{
    public static class DataItemParserUtility
    {
        public static bool TryParseDoubleDataItem(string data, out double result)
        {
            return double.TryParse(data, out result);
        }
    }
}
