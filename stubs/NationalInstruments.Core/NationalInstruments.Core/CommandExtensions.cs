// Stand-in for NationalInstruments.Core.CommandExtensions of the maker's core assembly.
using System.Windows.Input;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Command helpers.
    /// </summary>
    public static class CommandExtensions
    {
        /// <summary>
        /// Asks the commands to check again whether they can execute.
        /// </summary>
        public static void InvalidateRequerySuggested()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
