using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This is the persisted preferences for plugins.
    /// </summary>
    public sealed class PluginsPreferences : IAttributeUpdater
    {
        /// <summary>
        /// The boolean is kept in the ordinary preferences store, while the plugin location goes
        /// into the protected file, which needs elevation to save.
        /// </summary>
        private const bool AddVISearchPathsForGPluginsDefault = false;
        private const string AddVISearchPathsForGPluginsKey = "Add VI Search Paths For G Plugins";

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginsPreferences"/> class.
        /// </summary>
        public PluginsPreferences()
        {
            AddVISearchPathsForGPlugins = CreateBooleanAttribute(
                this,
                "Plugins.AddVISearchPathsForGPlugins",
                PreferencesHelper.GetPreference<bool>(typeof(PluginsPreferences), AddVISearchPathsForGPluginsKey, AddVISearchPathsForGPluginsDefault)); //Preference: Instrument Plugins Tab

            AdditionalPluginsLocation = CreateFullFilePathAttribute();
        }

        /// <summary>
        /// Gets whether the "Add VI Search Paths for G Plugins" is enabled.
        /// </summary>
        public static bool AddVISearchPathsForGPluginsEnabled => PreferencesHelper.GetPreference<bool>(typeof(PluginsPreferences), AddVISearchPathsForGPluginsKey, AddVISearchPathsForGPluginsDefault);

        /// <summary>
        /// Gets the boolean attribute to display and change "Add VI Search Paths for G Plugins" in application preferences.
        /// </summary>
        public IBooleanAttribute AddVISearchPathsForGPlugins { get; }

        /// <summary>
        /// Gets the attribute for editable field for the additional plugins location during settings.
        /// </summary>
        public IStringAttribute AdditionalPluginsLocation { get; }

        /// <summary>
        /// Gets or sets the attribute observer.
        /// </summary>
        public IAttributeObserver AttributeObserver { get; set; }

        /// <summary>
        /// Tell the preferences to save their values.
        /// </summary>
        public bool CommitChanges()
        {
            bool commitComplete = false;

            // Each setting is written only when it changed, so unchanged values never trigger a
            // protected save.
            if (AddVISearchPathsForGPluginsEnabled != AddVISearchPathsForGPlugins.CurrentValue)
            {
                PreferencesHelper.SetPreference(typeof(PluginsPreferences), AddVISearchPathsForGPluginsKey, AddVISearchPathsForGPlugins.CurrentValue);
                commitComplete = true;
            }

            if (ProtectedPreferences.Current.AdditionalPluginsLocation != AdditionalPluginsLocation.CurrentValue)
            {
                var previousPluginsLocation = ProtectedPreferences.Current.AdditionalPluginsLocation;
                ProtectedPreferences.Current.AdditionalPluginsLocation = AdditionalPluginsLocation.CurrentValue;
                // This throws InvalidOperationException when the process is not elevated, so the
                // in-memory protected value is restored before the exception propagates.
                try
                {
                    ProtectedPreferences.Save();
                }
                catch
                {
                    ProtectedPreferences.Current.AdditionalPluginsLocation = previousPluginsLocation;
                    throw;
                }
                commitComplete = true;
            }

            return commitComplete;
        }

        /// <summary>
        /// Resets values to their default values.
        /// </summary>
        public bool ResetToDefaults()
        {
            var defaultsResetList = new List<IAttribute>();
            var defaultsReset = false;

            // Only attributes whose values actually changed are reset and reported.
            if (AddVISearchPathsForGPlugins.CurrentValue != AddVISearchPathsForGPluginsDefault)
            {
                AddVISearchPathsForGPlugins.CurrentValue = AddVISearchPathsForGPluginsDefault;
                defaultsReset = true;

                defaultsResetList.Add(AddVISearchPathsForGPlugins);
            }

            if (!string.IsNullOrEmpty(AdditionalPluginsLocation.CurrentValue))
            {
                AdditionalPluginsLocation.CurrentValue = string.Empty;
                defaultsReset = true;

                defaultsResetList.Add(AdditionalPluginsLocation);
            }

            // The observer is told even when the list is empty.
            AttributeObserver?.OnChangeAttributes(this, defaultsResetList.AsReadOnly());

            return defaultsReset;
        }

        private static IBooleanAttribute CreateBooleanAttribute(object helpSourceParent, string helpSource, bool value)
        {
            return AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource(helpSourceParent, helpSource), value);
        }

        private IStringAttribute CreateFullFilePathAttribute()
        {
            return AttributeFactory.CreateStringAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource(this, nameof(AdditionalPluginsLocation)),
                ProtectedPreferences.Current.AdditionalPluginsLocation);
        }
    }
}
