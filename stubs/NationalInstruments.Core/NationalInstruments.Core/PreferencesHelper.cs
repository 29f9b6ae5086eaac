// Stand-in for NationalInstruments.Core.PreferencesHelper of the maker's core assembly: keeps the preferences in an XML file under the user's profile.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Stores preferences by the type that owns them and a key.
    /// </summary>
    public static class PreferencesHelper
    {
        private static readonly object _fileLock = new object();

        private static readonly string _preferencesFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
            "National Instruments",
            "InstrumentFramework",
            "Preferences.xml");

        /// <summary>
        /// Gets the stored value of the preference, or the default when none is stored or it can't be read as T.
        /// </summary>
        public static T GetPreference<T>(Type qualifier, string key, T defaultValue)
        {
            lock (_fileLock)
            {
                var element = FindPreference(Load(), qualifier, key);
                if (element == null)
                {
                    return defaultValue;
                }

                try
                {
                    return (T)Convert.ChangeType(element.Value, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Stores the value of the preference.
        /// </summary>
        public static void SetPreference<T>(Type qualifier, string key, T value)
        {
            lock (_fileLock)
            {
                var document = Load();
                var element = FindPreference(document, qualifier, key);
                if (element == null)
                {
                    element = new XElement("Preference", new XAttribute("Qualifier", qualifier.FullName), new XAttribute("Key", key));
                    document.Root.Add(element);
                }

                element.Value = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
                Save(document);
            }
        }

        /// <summary>
        /// Removes the preference, so that reading it gives the default again.
        /// </summary>
        public static void ClearPreference(Type qualifier, string key)
        {
            lock (_fileLock)
            {
                var document = Load();
                var element = FindPreference(document, qualifier, key);
                if (element != null)
                {
                    element.Remove();
                    Save(document);
                }
            }
        }

        private static XElement FindPreference(XDocument document, Type qualifier, string key)
        {
            return document.Root.Elements("Preference").FirstOrDefault(
                e => (string)e.Attribute("Qualifier") == qualifier.FullName && (string)e.Attribute("Key") == key);
        }

        private static XDocument Load()
        {
            if (File.Exists(_preferencesFilePath))
            {
                try
                {
                    return XDocument.Load(_preferencesFilePath);
                }
                catch (System.Xml.XmlException)
                {
                    // An unreadable file is replaced by the next save.
                }
            }

            return new XDocument(new XElement("Preferences"));
        }

        private static void Save(XDocument document)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_preferencesFilePath));
            document.Save(_preferencesFilePath);
        }
    }
}
