// Stand-in for NationalInstruments.SystemDiagram.Design.ContextHelpService of the host's context help: it knows no help for an item.
using NationalInstruments.ContextualHelp;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// Finds the context help of the host's items.
    /// </summary>
    public static class ContextHelpService
    {
        /// <summary>
        /// The context help of the item; null, since the stand-in host has no help.
        /// </summary>
        public static IContextHelpInfoService GetContextHelpIdInfo(ISystemModelContent content, string[] viModelStrings, string driverGuid) => null;
    }
}
