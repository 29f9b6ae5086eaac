// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogFilter of the Windows API code pack, which no served package has.
using System.Linq;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// A named filter of a file dialog.
    /// </summary>
    public class CommonFileDialogFilter
    {
        /// <summary>
        /// Creates a filter from a display name and a list of extensions separated by ';' or ',' ("*.csv", ".csv" or "csv").
        /// </summary>
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            Extensions = extensionList.Split(';', ',').Select(e => e.Trim().TrimStart('*').TrimStart('.')).Where(e => e.Length > 0).ToArray();
        }

        /// <summary>
        /// Gets the name shown for the filter.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Gets the extensions of the filter, without the leading "*.".
        /// </summary>
        public string[] Extensions { get; }

        /// <summary>
        /// Gets the filter in the form "name|*.a;*.b" of the WPF file dialogs.
        /// </summary>
        internal string ToFilterString() => DisplayName + "|" + string.Join(";", Extensions.Select(e => "*." + e));
    }
}
