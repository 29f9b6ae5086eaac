// Stand-in for NationalInstruments.SystemModel.Symbols of the host's system model.
using System.Xml.Linq;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemModel
{
    /// <summary>
    /// The symbols of the system model's hardware properties.
    /// </summary>
    public static class Symbols
    {
        private static readonly XNamespace _xmlNamespace = XNamespace.Get("http://www.ni.com/SystemModel");

        /// <summary>The model name of the hardware.</summary>
        public static readonly DynamicPropertySymbol<string> ModelName = DynamicPropertySymbol.CreateBuilder<string>("ModelName", _xmlNamespace).ToSymbol();

        /// <summary>The product identifier of the hardware.</summary>
        public static readonly DynamicPropertySymbol<HardwareIdentifier> HardwareIdentifier = DynamicPropertySymbol.CreateBuilder<HardwareIdentifier>("HardwareIdentifier", _xmlNamespace).ToSymbol();

        /// <summary>The number of a slot.</summary>
        public static readonly DynamicPropertySymbol<int> SlotNumber = DynamicPropertySymbol.CreateBuilder<int>("SlotNumber", _xmlNamespace).ToSymbol();
    }
}
