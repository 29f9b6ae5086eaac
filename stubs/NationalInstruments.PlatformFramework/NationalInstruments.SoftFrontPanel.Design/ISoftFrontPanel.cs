// Stand-in for NationalInstruments.SoftFrontPanel.Design.ISoftFrontPanel of the host's UI shell: a plain stand-in.
using System.Xml.Linq;

namespace NationalInstruments.SoftFrontPanel.Design
{
    /// <summary>
    /// A kind of instrument panel that the host knows.
    /// </summary>
    public interface ISoftFrontPanel
    {
        /// <summary>The name of the panel.</summary>
        string Name { get; }

        /// <summary>The model definition type of the panel's instruments.</summary>
        XName ModelDefinitionType { get; }
    }
}
