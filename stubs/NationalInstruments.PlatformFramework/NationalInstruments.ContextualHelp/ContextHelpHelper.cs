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
            return new ContextHelpIdInfo(domain, id);
        }

        private sealed class ContextHelpIdInfo : IContextHelpInfoService
        {
            private readonly string _domain;
            private readonly string _id;

            public ContextHelpIdInfo(string domain, string id)
            {
                _domain = domain;
                _id = id;
            }

            public string GetHelpId() => string.IsNullOrEmpty(_domain) ? _id : _domain + "/" + _id;
        }
    }
}
