using System;
using System.IO;
using System.Xml.Serialization;
using System.Security.Principal;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Helper for saving instrument UI related preferences in a protected location.
    /// </summary>
    public sealed class ProtectedPreferences
    {
        internal static readonly string ProtectedPreferencesFilePath;

        static ProtectedPreferences()
        {
            // The file sits in the application directory, which usually needs administrator rights
            // to write; this is why Save requires elevation.
            ProtectedPreferencesFilePath = LongPath.Combine(LongPath.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "ProtectedPreferences.xml");
            ProtectedPreferencesSerializer = new XmlSerializer(typeof(ProtectedPreferences));
            // Loading runs once, in the static constructor, so changes to the file afterwards are
            // not seen until a restart.
            Current = LoadOrNew();
        }

        /// <summary>
        /// Gets the current singleton instance of <see cref="ProtectedPreferences"/>.
        /// </summary>
        [XmlIgnore]
        public static ProtectedPreferences Current { get; }

        /// <summary>
        /// Gets or sets whether the protected preference should save even if not in an elevated privilege context. This should only be done in tests.
        /// </summary>
        [XmlIgnore]
        internal static bool ForceSaveProtectedPreferences { get; set; } = false;

        private static XmlSerializer ProtectedPreferencesSerializer { get; }

        /// <summary>
        /// Gets or sets the additional plugins location.
        /// </summary>
        [XmlElement]
        public string AdditionalPluginsLocation { get; set; } = string.Empty;

        /// <summary>
        /// Saves protected preferences.
        /// </summary>
        public static void Save()
        {
            Save(Current);
        }

        /// <summary>
        /// Returns whether the host process has elevated privileges.
        /// </summary>
        public static bool IsApplicationElevated()
        {
            using var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        private static ProtectedPreferences LoadOrNew()
        {
            try
            {
                // A missing file or an exception the filter allows falls through to new defaults.
                // A file that deserializes to something other than this type gives null.
                if (LongPathFile.Exists(ProtectedPreferencesFilePath))
                {
                    using var readStream = LongPathFile.Open(ProtectedPreferencesFilePath, FileMode.Open, FileAccess.Read);
                    return ProtectedPreferencesSerializer.Deserialize(readStream) as ProtectedPreferences;
                }
            }
            catch (Exception ex) when (ex.ShouldExceptionBeCaught())
            {
                // Otherwise, just return a new ProtectedPreferences.
            }

            return new ProtectedPreferences();
        }

        private static void Save(ProtectedPreferences protectedPreferences)
        {
            // Without elevation, and when tests have not forced saving, callers get an exception
            // rather than a silent skip.
            if (ForceSaveProtectedPreferences || IsApplicationElevated())
            {
                try
                {
                    using var writeStream = LongPathFile.Open(ProtectedPreferencesFilePath, FileMode.Create, FileAccess.Write);
                    ProtectedPreferencesSerializer.Serialize(writeStream, protectedPreferences);
                }
                catch
                {
                    NIMessageBox.Show(Strings.CannotSaveProtectedPreferences, Strings.GenericErrorTitle, NIMessageBoxButton.OK);
                }
            }
            else
            {
                throw new InvalidOperationException(Strings.CannotSaveProtectedPreferences);
            }
        }
    }
}
