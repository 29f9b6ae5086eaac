// Stand-in for NationalInstruments.Shell.IShellWindowInitializer of the host's UI shell.
namespace NationalInstruments.Shell
{
    /// <summary>
    /// An exported part that the shell calls as each of its windows opens and closes.
    /// </summary>
    public interface IShellWindowInitializer
    {
        /// <summary>
        /// Called when a shell window opens.
        /// </summary>
        void InitializeShellWindow(DocumentEditSite editSite);

        /// <summary>
        /// Called when a shell window closes.
        /// </summary>
        void CleanUpInitializer(DocumentEditSite editSite);
    }
}
