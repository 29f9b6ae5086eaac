using System.IO;
using System.Reflection;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class PreferencesTests
    {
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
                ProtectedPreferences.ForceSaveProtectedPreferences = true;
                ProtectedPreferences.Current.AdditionalPluginsLocation = "/opt/plugins/extra";
                ProtectedPreferences.Save();

                Assert.True(File.Exists(path));
                Assert.Equal("/opt/plugins/extra", LoadProtectedPreferencesFromFile().AdditionalPluginsLocation);

                File.WriteAllText(path, "<not the preferences");
                Assert.Equal(string.Empty, LoadProtectedPreferencesFromFile().AdditionalPluginsLocation);

                File.Delete(path);
                Assert.Equal(string.Empty, LoadProtectedPreferencesFromFile().AdditionalPluginsLocation);
            }
            finally
            {
                ProtectedPreferences.Current.AdditionalPluginsLocation = string.Empty;
                ProtectedPreferences.ForceSaveProtectedPreferences = false;
                File.Delete(path);
            }
        }
    }
}
