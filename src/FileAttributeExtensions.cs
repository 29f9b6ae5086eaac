using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core.IO;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Contains static extension methods for attributes related to file selection.
    /// </summary>
    public static class FileAttributeExtensions
    {
        /// <summary>
        /// Returns true if the attribute represents an invalid path or an invalid file content; otherwise false.
        /// </summary>
        /// <param name="attribute">The attribute to act on.</param>
        /// <returns>true or false indicating if there is an error.</returns>
        public static bool HasError(this IFilePathAttribute attribute) => !(attribute.IsContentValid && attribute.IsPathValid);

        /// <summary>
        /// Returns the corresponding waveform file type depending on the file extension.
        /// </summary>
        /// <param name="attribute">The attribute to act on.</param>
        /// <returns> The corresponding waveform file type depending on file extension.</returns>
        public static WaveformFileType GetWaveformFileType(this IFilePathAttribute attribute)
        {
            // The extension includes the leading dot, for example ".tdms".
            var fileExtension = LongPath.GetExtension(attribute.CurrentValue);

            if (string.IsNullOrEmpty(fileExtension))
            {
                return WaveformFileType.None;
            }

            foreach (var fileTypeKeyPair in Constants.WaveformFileTypeExtensions.ExtensionsForWaveformFileType)
            {
                // Each entry is a list of patterns separated by semicolons. Removing the first
                // character of each pattern turns "*.ext" into ".ext", so it can be compared with
                // the extension taken from the path.
                foreach (var waveformFileName in fileTypeKeyPair.Value.Split(@";"))
                {
                    var waveformFileExtension = waveformFileName.Remove(0, 1);
                    // The comparison ignores case, so ".TDMS" matches ".tdms". The first matching
                    // type is the one returned.
                    if (string.Equals(fileExtension, waveformFileExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        return fileTypeKeyPair.Key;
                    }
                }
            }

            return WaveformFileType.None;
        }

        /// <summary>
        /// Opens the browse for file dialog.
        /// </summary>
        /// <param name="filePathAttribute">The file path attribute to act on.</param>
        /// <param name="filePathViewModelAttribute">The string view model attribute.</param>
        /// <param name="supportedFileExtensions">The supported file extensions.</param>
        /// <param name="defaultWaveformFileTypeExtension">The default waveform file type extension.</param>
        /// <returns>The selected file path; otherwise null.</returns>
        public static string BrowseForFile(this IFilePathAttribute filePathAttribute, IStringViewModelAttribute filePathViewModelAttribute,
            IReadOnlyDictionary<string, string> supportedFileExtensions, WaveformFileType defaultWaveformFileTypeExtension)
        {
            var defaultDirectory = string.Empty;
            // Throws KeyNotFoundException if the default type has no entry in the extension table.
            var defaultFileFilter = Constants.WaveformFileTypeExtensions.ExtensionsForWaveformFileType[defaultWaveformFileTypeExtension];

            // With an empty path the dialog opens without a starting directory and uses the
            // default filter.
            if (!string.IsNullOrEmpty(filePathViewModelAttribute.CurrentValue))
            {
                defaultDirectory = LongPath.GetDirectoryName(filePathViewModelAttribute.CurrentValue);

                var waveformFileType = filePathAttribute.GetWaveformFileType();
                // The filter that matches the current file is used only if that filter is among
                // the supported extensions; otherwise the default filter stays.
                if (waveformFileType != WaveformFileType.None && supportedFileExtensions.Values.Contains(Constants.WaveformFileTypeExtensions.ExtensionsForWaveformFileType[waveformFileType]))
                {
                    defaultFileFilter = Constants.WaveformFileTypeExtensions.ExtensionsForWaveformFileType[waveformFileType];                 
                }
            }

            return DialogUtilities.BrowseForFile(NationalInstruments.InstrumentFramework.Resources.Strings.ChooseFile, defaultDirectory, supportedFileExtensions, defaultFileFilter);
        }

        /// <summary>
        /// Opens a load file browser if the user selects a file, then the file path attribute and the associated string view model attribute are updated.
        /// </summary>
        /// <param name="filePathAttribute">The file path attribute that act upon.</param>
        /// <param name="filePathViewModelAttribute">The string view model attribute.</param>
        /// <param name="supportedFileExtensions">The supported file extensions.</param>
        /// <param name="defaultFileExtension">The default file extension.</param>
        public static void LoadFile(this IFilePathAttribute filePathAttribute, IStringViewModelAttribute filePathViewModelAttribute, IReadOnlyDictionary<string, string> supportedFileExtensions,
            WaveformFileType defaultFileExtension)
        {
            var fileToLoadFullPath = BrowseForFile(filePathAttribute, filePathViewModelAttribute, supportedFileExtensions, defaultFileExtension);

            // Null means the dialog was cancelled, and then nothing is changed.
            if (fileToLoadFullPath != null)
            {
                filePathViewModelAttribute.CurrentValue = fileToLoadFullPath;
                // Marks the attribute dirty so the new path is committed through the attribute
                // update.
                filePathAttribute.MarkDirty();
            }
        }
    }
}
