/*
 * Exercises two preference stores whose state outlives a test. The first is the
 * protected-preferences file, which Save writes and which is read back by calling the private
 * LoadOrNew through reflection. The second is the pin-site-aware preferences page, whose committed
 * pin-map path is stored in global preferences. Each test undoes its changes in finally: the
 * value, the force flag, the file, the preference key and the temporary folder.
 */
using System.IO;
using System.Reflection;
using NationalInstruments.Core;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class PreferencesTests
    {
        /// <summary>
        /// Calls the non-public static LoadOrNew with no arguments, so each assertion sees what a
        /// fresh load of the file gives rather than the already loaded Current.
        /// </summary>
        private static ProtectedPreferences LoadProtectedPreferencesFromFile()
        {
            // The file is read once, when the type is first used; this runs that same load again.
            var loadOrNew = typeof(ProtectedPreferences).GetMethod("LoadOrNew", BindingFlags.NonPublic | BindingFlags.Static);
            return (ProtectedPreferences)loadOrNew.Invoke(null, null);
        }

        [Fact]
        public void ProtectedPreferencesSavedAreReadBackFromTheirFile()
        {
            var path = ProtectedPreferences.ProtectedPreferencesFilePath;
            try
            {
                // The force flag is set before Save, and the test then expects Save to have
                // written the file at ProtectedPreferencesFilePath.
                ProtectedPreferences.ForceSaveProtectedPreferences = true;
                ProtectedPreferences.Current.AdditionalPluginsLocation = "/opt/plugins/extra";
                ProtectedPreferences.Save();

                Assert.True(File.Exists(path));
                Assert.Equal("/opt/plugins/extra", LoadProtectedPreferencesFromFile().AdditionalPluginsLocation);

                // Malformed XML, and after it a missing file, both load as preferences whose
                // AdditionalPluginsLocation is empty instead of throwing.
                File.WriteAllText(path, "<not the preferences");
                Assert.Equal(string.Empty, LoadProtectedPreferencesFromFile().AdditionalPluginsLocation);

                File.Delete(path);
                Assert.Equal(string.Empty, LoadProtectedPreferencesFromFile().AdditionalPluginsLocation);
            }
            finally
            {
                // Current is shared by the whole process, so its value and the force flag are put
                // back even when an assertion fails.
                ProtectedPreferences.Current.AdditionalPluginsLocation = string.Empty;
                ProtectedPreferences.ForceSaveProtectedPreferences = false;
                File.Delete(path);
            }
        }

        [Fact]
        public void ChosenPinMapIsCommittedAndClearedAgain()
        {
            // The pin map sits in a new temporary subdirectory, so deleting that folder
            // recursively in finally removes it; its content is PinMapTests.PinMapXml.
            var path = Path.Combine(Directory.CreateTempSubdirectory("prefs").FullName, "Board.pinmap");
            File.WriteAllText(path, PinMapTests.PinMapXml);
            try
            {
                var page = new PinSiteAwarePreferences();
                page.DefaultPinMapFullFilePath.CurrentValue = path;
                Assert.True(page.CommitChanges());
                // A new page instance reads the committed path back, which shows the commit stored
                // it outside the page.
                Assert.Equal(path, new PinSiteAwarePreferences().DefaultPinMapFullFilePath.CurrentValue);
                Assert.True(PinSiteAwarePreferences.IsPinSiteAwareViewEnabled);
                // Committing a path turns on the pin-site-aware view and makes the global pin-map
                // service see an existing file.
                Assert.True(GlobalPreferencesPinMapService.Instance.FileExists);

                page.ResetToDefaults();
                Assert.True(page.CommitChanges());
                Assert.False(PinSiteAwarePreferences.IsPinSiteAwareViewEnabled);
                // A further commit with nothing changed since the previous one returns false.
                Assert.False(page.CommitChanges());
            }
            finally
            {
                // The stored key is cleared explicitly because resetting the page does not run if
                // an earlier assertion fails.
                PreferencesHelper.ClearPreference(typeof(PinSiteAwarePreferences), PinSiteAwarePreferences.DefaultPinMapFullFilePathKey);
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }
    }
}
