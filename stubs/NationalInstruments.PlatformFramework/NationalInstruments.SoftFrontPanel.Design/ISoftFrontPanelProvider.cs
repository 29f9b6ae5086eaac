// Stand-in for NationalInstruments.SoftFrontPanel.Design.ISoftFrontPanelProvider of the host.
using System;
using System.Collections.Generic;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SoftFrontPanel.Design
{
    /// <summary>
    /// The soft front panels the host offers.
    /// </summary>
    public interface ISoftFrontPanelProvider
    {
        /// <summary>
        /// Gets every panel.
        /// </summary>
        IEnumerable<Lazy<ISoftFrontPanel>> SoftFrontPanels { get; }

        /// <summary>
        /// Gets the panels that support the device.
        /// </summary>
        IEnumerable<Lazy<ISoftFrontPanel>> GetSupportedSoftFrontPanels(ISystemModelContent content);
    }
}
