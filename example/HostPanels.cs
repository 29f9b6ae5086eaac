/*
 * Registered by Program as the soft front panel provider, it reports no panels, whether asked for
 * all of them or for given content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SoftFrontPanel.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework.Example
{
    /// <summary>
    /// The host's instrument panels: this host shows none.
    /// </summary>
    internal sealed class HostPanels : ISoftFrontPanelProvider
    {
        public IEnumerable<Lazy<ISoftFrontPanel>> SoftFrontPanels => Enumerable.Empty<Lazy<ISoftFrontPanel>>();

        /// <summary>
        /// The content is not examined; the empty list is returned either way.
        /// </summary>
        public IEnumerable<Lazy<ISoftFrontPanel>> GetSupportedSoftFrontPanels(ISystemModelContent content) => SoftFrontPanels;
    }
}
