// Stand-in for NationalInstruments.ContextualHelp.DefaultContextHelpInfoService of the host's context help.
using System.Threading.Tasks;

namespace NationalInstruments.ContextualHelp
{
    /// <summary>
    /// The context help of an item: its help id, and the documentation the user wrote for it.
    /// </summary>
    public class DefaultContextHelpInfoService : IContextHelpInfoService
    {
        private readonly string _helpId;

        /// <summary>
        /// Creates the context help with the help id; the stand-in has no help window, so it keeps no title or documentation flags.
        /// </summary>
        public DefaultContextHelpInfoService(string helpId, string helpTitle, bool showsUserCreatedDocumentation, bool isDocumentationHtml)
        {
            _helpId = helpId;
        }

        /// <inheritdoc />
        public string GetHelpId() => _helpId;

        /// <summary>
        /// Gets the documentation the user wrote for the help of the type at the mouse position; none by default.
        /// </summary>
        public virtual Task<string> RetrieveUserCreatedDocumentationAsync(string type, UIPosition mousePosition)
        {
            return Task.FromResult(string.Empty);
        }
    }
}
