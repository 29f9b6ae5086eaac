using System.Collections.Generic;
using System.ComponentModel.Composition.Primitives;
using System.Threading.Tasks;
using NationalInstruments.InstrumentFramework.Plugins;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides information about the hosted content for a particular plugin.
    /// </summary>
    /// <remarks>
    /// This interface is used by the application designer to help populate
    /// the UI for a HostApplication component definition.
    /// </remarks>
    public interface IDiscoverHostedContent
    {
        /// <summary>
        /// Returns the type of plugin implemented by this plugin.
        /// </summary>
        string PluginType { get; }

        /// <summary>
        /// Returns a fully qualified name of the definition type used by this plugin.
        /// </summary>
        /// <remarks>
        /// Expected versioned spec.
        /// </remarks>
        string DefinitionType { get; }

        /// <summary>
        /// Returns a fully qualified name of the model objects that this plugin renders.
        /// </summary>
        /// <remarks>
        /// Expected versioned spec.
        /// </remarks>
        string ModelDefinitionType { get; }

        /// <summary>
        /// Queries the panel plugin for information about available panels and their capabilities.
        /// </summary>
        /// <returns>
        /// Returns a collection of information objects.
        /// </returns>
        /// <remarks>
        /// <para>
        /// When this method is called, the plugin may return information about all the
        /// available panels, or may apply a heuristic to select a specific subset of panels
        /// that are more appropriate for the context described by the currently selected model objects.
        /// </para>
        /// <para>
        /// The information returned is intended to provide a full set of defaults about the panel's
        /// rendering capabilities. Users of this interface are encouraged to write their own logic
        /// to present a subset of these options appropriate for their specific context.
        /// </para>
        /// </remarks>
        Task<IEnumerable<IPanelPluginInformation>> QueryPluginInformationAsync();
    }
}
