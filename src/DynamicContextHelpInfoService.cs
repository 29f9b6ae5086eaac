using System.Threading.Tasks;
using NationalInstruments.ContextualHelp;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a service used for providing context-specific help for the instrument panels.
    /// </summary>
    public sealed class DynamicContextHelpInfoService : DefaultContextHelpInfoService
    {
        /// <summary>
        /// Returns a string containing the dynamically generated HTML for panels depending on the
        /// state of the instrument.
        /// </summary>
        public delegate string GetDynamicContextHelp(UIPosition mousePosition);

        private readonly GetDynamicContextHelp _getDynamicContextHelp;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicContextHelpInfoService"/> class.
        /// </summary>
        /// <param name="helpTitle">Title shown in the help window.</param>
        /// <param name="getDynamicContextHelp">
        /// Function to dynamically generate HTML for panel content based on context.
        /// </param>
        public DynamicContextHelpInfoService(string helpTitle, GetDynamicContextHelp getDynamicContextHelp)
            : base(null, helpTitle, true, true)
        {
            _getDynamicContextHelp = getDynamicContextHelp;
        }

        /// <inheritdoc />
        public override Task<string> RetrieveUserCreatedDocumentationAsync(string type, UIPosition mousePosition)
        {
            var tcs = new TaskCompletionSource<string>();
            // Only context-help requests run the generator; any other help type gets an empty
            // string without calling it.
            var result = type != HelpTypes.ContextHelp ? string.Empty : _getDynamicContextHelp(mousePosition);
            tcs.SetResult(result);
            // The help is produced synchronously, so the task is returned already completed.
            return tcs.Task;
        }
    }
}
