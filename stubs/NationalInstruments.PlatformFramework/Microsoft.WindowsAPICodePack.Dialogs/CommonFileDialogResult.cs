// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult of the Windows API code pack, which no served package has.
namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// How a file dialog was closed.
    /// </summary>
    public enum CommonFileDialogResult
    {
        /// <summary>The dialog has not been shown.</summary>
        None = 0,

        /// <summary>The user chose an item.</summary>
        Ok = 1,

        /// <summary>The user cancelled or closed the dialog.</summary>
        Cancel = 2
    }
}
