using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary> Class encapsulates information about the Live view devices preset on the target of the Project.</summary>
    ///
    /// <seealso cref="NationalInstruments.InstrumentFramework.IEnvoy" />
    public interface IEnvoy
    {
        /// <summary> Query if we are targeting the Live view.</summary>
        ///
        /// <value> true if we are targeting the live view, false otherwise.</value>
        bool IsTargetingLiveView { get; }

        /// <summary> Gets the discovery catalog.</summary>
        ///
        /// <value> The discovery catalog.</value>
        IDiscoveryCatalog DiscoveryCatalog { get; }

        /// <summary> Gets the design hardware 'root tree'.</summary>
        ///
        /// <value> The design hardware 'root tree'.</value>
        ITree DesignHardwareRootTree { get; }

        /// <summary> Gets the design hardware on target.</summary>
        ///
        /// <value> The design hardware on target.</value>
        IEnumerable<ISystemModelContent> DesignHardwareOnTarget { get; }

        /// <summary>
        /// Provide access to the system diagram definition 
        /// </summary>
        Element ProjectSystemDiagramDefinition { get; }
    }
}
