using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Microsoft.WindowsAPICodePack.Dialogs;
using NationalInstruments.Core.IO;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// DialogUtilities class contains helper methods to open different type of dialogs.
    /// </summary>
    public static class DialogUtilities
    {
        /// <summary>
        /// Returns a directory path selected by the user.
        /// </summary>
        /// <param name="title">A string to Browse directory dialog title.</param>
        /// <param name="defaultDirectory">Specifies the default directory when Browse directory dialog opens.
        /// If this parameter is NOT a valid directory, the Browse File dialog will open to the current user's documents.</param>
        /// <returns>A string containing the selected directory.
        /// Returns null if the Browse File window is closed or cancelled by the user.</returns>
        public static string? BrowseForDirectory(string title, string? defaultDirectory)
        {
            return OpenBrowserDialog(title, defaultDirectory, true);
        }

        /// <summary>
        /// Returns a file path selected by the user.
        /// </summary>
        /// <param name="title">A string to Browse file dialog title.</param>
        /// <param name="defaultDirectory">Specifies the default directory when Browse file dialog opens.
        /// If this parameter is NOT a valid directory, the Browse File dialog will open to the current user's documents.</param>
        /// <param name="filterNameExtension">Dictionary of filter names and extensions.</param>
        /// <param name="defaultFilterExtension">Specifies the default file extension.</param>
        /// <returns>A string containing the selected filename with extension.
        /// Returns null if the Browse File window is closed or cancelled by the user.</returns>
        public static string? BrowseForFile(string title, string? defaultDirectory, IReadOnlyDictionary<string, string>? filterNameExtension = null, string? defaultFilterExtension = null)
        {
            return OpenBrowserDialog(title, defaultDirectory, false, filterNameExtension, defaultFilterExtension);
        }

        /// <summary>
        /// Launch Browse directory or Browse File dialog.
        /// </summary>
        /// <param name="title">A string to Browse directory dialog title.</param>
        /// <param name="defaultDirectory">Specifies the default directory when Browse directory dialog opens.
        /// If this parameter is NOT a valid directory, the Browse File dialog will open to the current user's documents.</param>
        /// <param name="isFolderPicker">Specifies if the dialog needs to be opened in fileSelect mode (or) folderSelect mode.</param>
        /// <param name="filterNameExtension">Dictionary of filter names and extensions.</param>
        /// <param name="defaultFilterExtension">Specifies the default file extension.</param>
        /// <returns>A string containing the selected filename with extension or directory Name.
        /// Returns null if the Browse File window is closed or cancelled by the user.</returns>
        private static string? OpenBrowserDialog(string title, string? defaultDirectory, bool isFolderPicker, IReadOnlyDictionary<string, string>? filterNameExtension = null, string? defaultFilterExtension = null)
        {
            // The using block disposes the dialog on every path, including cancel.
            using (var browserDialog = new CommonOpenFileDialog
            {
                IsFolderPicker = isFolderPicker,
                EnsureValidNames = true,
                EnsurePathExists = true,
                Title = title,
                AddToMostRecentlyUsedList = false,
                AllowNonFileSystemItems = false,
                Multiselect = false,
                ShowPlacesList = true
            })
            {
                if (filterNameExtension != null)
                {
                    foreach (var filter in filterNameExtension)
                    {
                        if (filter.Value == defaultFilterExtension)
                        {
                            // Inserting at index 0 makes this filter the first one, which the
                            // dialog selects. If several filters have the default extension, the
                            // last one enumerated ends up first.
                            browserDialog.Filters.Insert(0, new CommonFileDialogFilter(filter.Key, filter.Value)); // 0 to set the index of the filter as default, so that it will be highlighted when browse dialog opens.
                        }
                        else
                        {
                            // Other filters keep the dictionary's enumeration order.
                            browserDialog.Filters.Add(new CommonFileDialogFilter(filter.Key, filter.Value));
                        }
                    }
                }
                // The start folder is set only if it exists. Otherwise the dialog picks its own
                // start location.
                if (!string.IsNullOrEmpty(defaultDirectory) && LongPathDirectory.Exists(defaultDirectory))
                {
                    browserDialog.InitialDirectory = defaultDirectory;
                    browserDialog.DefaultDirectory = defaultDirectory;
                }
                if (!string.IsNullOrEmpty(defaultFilterExtension))
                {
                    // The dialog appends this extension when the user types a name without one.
                    browserDialog.DefaultExtension = defaultFilterExtension;
                }

                if (OpenBrowserDialogInModalWindow(browserDialog) == CommonFileDialogResult.Ok)
                {
                    // Multiselect is off, so FileName holds the single chosen path.
                    return browserDialog.FileName;
                }
            }
            // Cancel, close, or any result other than Ok returns null.
            return null;
        }

        /// <summary>
        /// Launches the file picker or folder picker in a modal dialog.
        /// </summary>
        /// <param name="browserDialog">The browser dialog to be opened in modal window.</param>
        /// <returns>The result of the browser dialog.</returns>
        private static CommonFileDialogResult OpenBrowserDialogInModalWindow(CommonOpenFileDialog browserDialog)
        {
            CommonFileDialogResult dialogResult = CommonFileDialogResult.None;

            // Application.Current.MainWindow must be set, and this must run on the UI thread.
            Window mainWindow = Application.Current.MainWindow;
            // A borderless, transparent host window the size of the main window, owned by it and
            // centered on it. The picker's modality therefore applies to the application window.
            Window window = new Window
            {
                Height = mainWindow.Height,
                Width = mainWindow.Width,
                Owner = mainWindow,
                Content = browserDialog,
                WindowStyle = WindowStyle.None,
                ShowInTaskbar = false,
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            dialogResult = CommonFileDialogResult.None;

            // The picker opens from Loaded, after the host window exists and can own it. Closing
            // the host afterwards ends the host's ShowDialog.
            window.Loaded += OnWindowLoaded;
            window.ShowDialog();
            // The handler is removed so the host window does not keep this closure.
            window.Loaded -= OnWindowLoaded;

            return dialogResult;

            void OnWindowLoaded(object sender, EventArgs e)
            {
                // The result is written to the captured local, which is returned after the host's
                // ShowDialog finishes.
                dialogResult = browserDialog.ShowDialog(window);
                window.Close();
            }
        }
    }
}
