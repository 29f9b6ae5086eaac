// Stand-in for NationalInstruments.SoftFrontPanel.Design.ISoftFrontPanelProvider of the host's UI shell: a plain stand-in.
using System;
using System.Collections.Generic;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SoftFrontPanel.Design
{
    /// <summary>
    /// The instrument panels that the host knows.
    /// </summary>
    public interface ISoftFrontPanelProvider
    {
        /// <summary>Every panel the host knows.</summary>
        IEnumerable<Lazy<ISoftFrontPanel>> SoftFrontPanels { get; }

        /// <summary>The panels that support the piece of hardware.</summary>
        IEnumerable<Lazy<ISoftFrontPanel>> GetSupportedSoftFrontPanels(ISystemModelContent content);
    }
}
