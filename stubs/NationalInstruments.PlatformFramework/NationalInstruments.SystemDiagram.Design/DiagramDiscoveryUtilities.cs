// Stand-in for NationalInstruments.SystemDiagram.Design.DiagramDiscoveryUtilities of the host's system diagram.
using System.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// Finds the discovered hardware that system model content stands for.
    /// </summary>
    public static class DiagramDiscoveryUtilities
    {
        /// <summary>
        /// Gets whether the content sits under a remote system.
        /// </summary>
        public static bool IsInRemoteSystem(ISystemModelContent content)
        {
            return content.AncestorContent.Any(ancestor => ancestor.IsKind<RemoteSystemKind>());
        }

        /// <summary>
        /// Gets the item of the host's discovery catalog with the content's name and kind, or the content itself when
        /// the catalog has none.
        /// </summary>
        public static ISystemModelContent FindMatchingDiscoveryContent(this ISystemModelContent content)
        {
            return content.GetExactlyMatchingDiscoveryContent<ISystemModelContent>() ?? content;
        }

        /// <summary>
        /// Gets the item of the host's discovery catalog with the content's name and kind, or null.
        /// </summary>
        public static T GetExactlyMatchingDiscoveryContent<T>(this ISystemModelContent content)
            where T : class, ISystemModelContent
        {
            var catalog = content.Curator?.Host?.GetSharedExportedValueOrDefault<IDiscoveryCatalog>();
            return catalog?.Hardware
                .OfType<T>()
                .FirstOrDefault(item => item.Name == content.Name && Equals(item.Kind?.GetType(), content.Kind?.GetType()));
        }
    }
}
