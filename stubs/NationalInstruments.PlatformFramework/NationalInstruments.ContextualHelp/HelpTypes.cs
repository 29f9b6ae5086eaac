// Stand-in for NationalInstruments.ContextualHelp.HelpTypes of the host's context help.
namespace NationalInstruments.ContextualHelp
{
    /// <summary>
    /// The kinds of help the help window asks for.
    /// </summary>
    public static class HelpTypes
    {
        /// <summary>The context help of the item under the mouse.</summary>
        public const string ContextHelp = "ContextHelp";
    }
}
