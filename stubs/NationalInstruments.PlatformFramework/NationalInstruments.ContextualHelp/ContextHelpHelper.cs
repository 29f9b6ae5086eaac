// Stand-in for NationalInstruments.ContextualHelp.ContextHelpHelper of the host's context help.
namespace NationalInstruments.ContextualHelp
{
    /// <summary>
    /// Creates context help services.
    /// </summary>
    public static class ContextHelpHelper
    {
        /// <summary>
        /// Creates the context help of the help id in the domain.
        /// </summary>
        public static IContextHelpInfoService CreateContextHelpIdInfo(string domain, string id, string topic, string webHelpUrl, string webHelpNIEvernetPath)
        {
            return new DefaultContextHelpInfoService(string.IsNullOrEmpty(domain) ? id : domain + "/" + id, null, false, false);
        }
    }
}
