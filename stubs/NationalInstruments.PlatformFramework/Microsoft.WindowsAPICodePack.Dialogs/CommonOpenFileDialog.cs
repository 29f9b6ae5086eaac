// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog of the Windows API code pack, which no served package has: it shows the WPF open file and open folder dialogs.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// A dialog that picks one existing file or folder.
    /// </summary>
    public class CommonOpenFileDialog : IDisposable
    {
        /// <summary>Gets or sets a value indicating whether the dialog picks a folder instead of a file.</summary>
        public bool IsFolderPicker { get; set; }

        /// <summary>Gets or sets a value indicating whether the names typed must be valid.</summary>
        public bool EnsureValidNames { get; set; }

        /// <summary>Gets or sets a value indicating whether the path chosen must exist.</summary>
        public bool EnsurePathExists { get; set; }

        /// <summary>Gets or sets the dialog's title.</summary>
        public string Title { get; set; }

        /// <summary>Gets or sets a value indicating whether the choice is added to the recent items.</summary>
        public bool AddToMostRecentlyUsedList { get; set; }

        /// <summary>Gets or sets a value indicating whether items outside the file system can be picked.</summary>
        public bool AllowNonFileSystemItems { get; set; }

        /// <summary>Gets or sets a value indicating whether several items can be picked.</summary>
        public bool Multiselect { get; set; }

        /// <summary>Gets or sets a value indicating whether the places list is shown.</summary>
        public bool ShowPlacesList { get; set; }

        /// <summary>Gets the filters; the first one is selected when the dialog opens.</summary>
        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        /// <summary>Gets or sets the folder the dialog opens in.</summary>
        public string InitialDirectory { get; set; }

        /// <summary>Gets or sets the folder the dialog opens in when it has no recent folder.</summary>
        public string DefaultDirectory { get; set; }

        /// <summary>Gets or sets the extension added to a name typed without one.</summary>
        public string DefaultExtension { get; set; }

        /// <summary>Gets the path chosen.</summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Shows the dialog, owned by the given window.
        /// </summary>
        public CommonFileDialogResult ShowDialog(Window ownerWindow)
        {
            CommonItemDialog dialog;
            if (IsFolderPicker)
            {
                dialog = new OpenFolderDialog { Multiselect = Multiselect };
            }
            else
            {
                dialog = new OpenFileDialog
                {
                    Multiselect = Multiselect,
                    CheckPathExists = EnsurePathExists,
                    CheckFileExists = EnsurePathExists,
                    Filter = string.Join("|", Filters.Select(f => f.ToFilterString())),
                    DefaultExt = new CommonFileDialogFilter(string.Empty, DefaultExtension ?? string.Empty).Extensions.FirstOrDefault() ?? string.Empty
                };
            }
            dialog.Title = Title;
            dialog.ValidateNames = EnsureValidNames;
            dialog.AddToRecent = AddToMostRecentlyUsedList;
            dialog.InitialDirectory = InitialDirectory;
            dialog.DefaultDirectory = DefaultDirectory;

            if (dialog.ShowDialog(ownerWindow) != true)
            {
                return CommonFileDialogResult.Cancel;
            }
            FileName = dialog is OpenFolderDialog folderDialog ? folderDialog.FolderName : ((OpenFileDialog)dialog).FileName;
            return CommonFileDialogResult.Ok;
        }

        /// <summary>
        /// Releases the dialog.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
