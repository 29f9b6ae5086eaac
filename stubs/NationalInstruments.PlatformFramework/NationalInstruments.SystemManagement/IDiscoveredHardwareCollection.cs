// Stand-in for NationalInstruments.SystemManagement.IDiscoveredHardwareCollection of the host's hardware discovery.
using System;
using System.Collections.Generic;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// A collection of discovered hardware.
    /// </summary>
    public interface IDiscoveredHardwareCollection
    {
        /// <summary>
        /// Gets the discovered hardware.
        /// </summary>
        IEnumerable<ISystemModelContent> Hardware { get; }

        /// <summary>
        /// Raised after each pass of discovery with the hardware it added, changed and removed.
        /// </summary>
        event EventHandler<BatchHardwareUpdateEventArgs> BatchHardwareUpdatesCompleted;
    }
}
