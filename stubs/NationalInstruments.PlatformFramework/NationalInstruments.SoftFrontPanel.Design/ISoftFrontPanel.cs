// Stand-in for NationalInstruments.SoftFrontPanel.Design.ISoftFrontPanel of the host: a panel type the host knows.
using System.Xml.Linq;

namespace NationalInstruments.SoftFrontPanel.Design
{
    /// <summary>
    /// A soft front panel type: its name and the model definition type it shows.
    /// </summary>
    public interface ISoftFrontPanel
    {
        /// <summary>
        /// Gets the name of the panel.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the model definition type; its local name names the instrument.
        /// </summary>
        XName ModelDefinitionType { get; }
    }
}
