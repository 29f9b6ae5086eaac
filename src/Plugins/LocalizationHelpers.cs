using System;
using System.Globalization;
using System.Resources;

namespace NationalInstruments.InstrumentFramework.Plugins
{
    /// <summary>
    /// Looks up a plug-in's localized strings.
    /// </summary>
    public static class LocalizationHelpers
    {
        /// <summary>
        /// Gets the string of the key from the resources of the resource type, in the current UI culture.
        /// Gives the fallback when there is no resource type or no string for the key.
        /// </summary>
        public static string GetLocalizedString(Type? resourceType, string resourceKey, string fallback)
        {
            if (resourceType == null || string.IsNullOrEmpty(resourceKey))
            {
                return fallback;
            }

            try
            {
                var resourceManager = new ResourceManager(resourceType);
                return resourceManager.GetString(resourceKey, CultureInfo.CurrentUICulture) ?? fallback;
            }
            catch (MissingManifestResourceException)
            {
                return fallback;
            }
        }
    }
}
