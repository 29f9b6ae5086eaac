// Stand-in for NationalInstruments.SoftFrontPanel.SystemModel.SoftFrontPanelSymbols of the host's system model.
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SoftFrontPanel.SystemModel
{
    /// <summary>
    /// The symbols of the soft front panel properties of hardware.
    /// </summary>
    public static class SoftFrontPanelSymbols
    {
        /// <summary>The names of the soft front panels that support the hardware.</summary>
        public static readonly DynamicPropertySymbol<IEnumerable<string>> SupportedSoftFrontPanels = DynamicPropertySymbol
            .CreateBuilder<IEnumerable<string>>("SupportedSoftFrontPanels", XNamespace.Get("http://www.ni.com/SoftFrontPanel/SystemModel"))
            .ToSymbol();
    }
}
