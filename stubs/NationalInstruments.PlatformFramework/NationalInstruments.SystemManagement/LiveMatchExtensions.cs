// Stand-in for the host's live-match query of system model content (NationalInstruments.SystemManagement).
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// Tells whether system model content stands for hardware that discovery found.
    /// </summary>
    public static class LiveMatchExtensions
    {
        /// <summary>
        /// Gets whether the host's discovery catalog holds hardware with the content's name and kind.
        /// </summary>
        public static bool IsMatchedToLive(this ISystemModelContent content)
        {
            return content.GetExactlyMatchingDiscoveryContent<ISystemModelContent>() != null;
        }
    }
}
