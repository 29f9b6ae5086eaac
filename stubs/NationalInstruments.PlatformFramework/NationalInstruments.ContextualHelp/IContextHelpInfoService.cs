// Stand-in for NationalInstruments.ContextualHelp.IContextHelpInfoService of the host's context help.
namespace NationalInstruments.ContextualHelp
{
    /// <summary>
    /// Gives the context help of an item.
    /// </summary>
    public interface IContextHelpInfoService
    {
        /// <summary>
        /// Gets the help id of the item.
        /// </summary>
        string GetHelpId();
    }
}
