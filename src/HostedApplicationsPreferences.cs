using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Preferences related to Hosted Applications
    /// </summary>
    public sealed class HostedApplicationsPreferences : IAttributeUpdater
    {
        /// <summary>
        /// Both preferences default to off, so a missing stored value and ResetToDefaults leave
        /// hosted applications and plugins blocked.
        /// </summary>
        private const bool HostedApplicationsAllowedDefault = false;
        /// <summary>
        /// This key is the stored identity of the preference; renaming it orphans values users have
        /// already saved.
        /// </summary>
        private const string HostedApplicationsAllowedKey = "Hosted Applications Allowed";

        private const bool LabviewPluginsAllowedDefault = false;
        private const string LabviewPluginsAllowedKey = "LabVIEW Plugins Allowed";

        /// <summary>
        /// Default constructor
        /// </summary>
        public HostedApplicationsPreferences()
        {
            // The attributes are seeded from the stored preferences once, at construction, so
            // later external changes are not reflected in an existing instance.
            HostedApplicationsAllowed = CreateBooleanAttribute(this, @"HostedApplicationsPreferences.HostedApplicationsAllowed",
                PreferencesHelper.GetPreference(typeof(HostedApplicationsPreferences), HostedApplicationsAllowedKey, HostedApplicationsAllowedDefault));

            LabviewPluginsAllowed = CreateBooleanAttribute(this, @"HostedApplicationsPreferences.LabviewPluginsAllowed",
                PreferencesHelper.GetPreference(typeof(HostedApplicationsPreferences), LabviewPluginsAllowedKey, LabviewPluginsAllowedDefault));
        }

        /// <summary>
        /// Flag for if Hosted Applications are allowed. When false, no application is allowed to load. When false, no LabVIEW plugins are allowed to load.
        /// </summary>
        public static bool AreHostedApplicationsAllowed => PreferencesHelper.GetPreference(typeof(HostedApplicationsPreferences), HostedApplicationsAllowedKey, HostedApplicationsAllowedDefault);

        /// <summary>
        /// Flag for if LabVIEW Hosted Applications are allowed. When false, no LabVIEW plugins are allowed to load. Requires AreHostedApplicationsAllowed to be true.
        /// </summary>
        public static bool AreLabviewPluginsAllowed => PreferencesHelper.GetPreference(typeof(HostedApplicationsPreferences), LabviewPluginsAllowedKey, LabviewPluginsAllowedDefault);

        /// <inheritdoc />
        public IBooleanAttribute HostedApplicationsAllowed { get; }

        /// <inheritdoc />
        public IBooleanAttribute LabviewPluginsAllowed { get; }

        /// <inheritdoc />
        public IAttributeObserver AttributeObserver { get; set; }

        /// <inheritdoc />
        public void CommitChanges()
        {
            // Edits to the attributes are only persisted here; until CommitChanges runs, the
            // static Are...Allowed properties still return the previously stored values.
            PreferencesHelper.SetPreference(typeof(HostedApplicationsPreferences), HostedApplicationsAllowedKey, HostedApplicationsAllowed.CurrentValue);
            PreferencesHelper.SetPreference(typeof(HostedApplicationsPreferences), LabviewPluginsAllowedKey, LabviewPluginsAllowed.CurrentValue);
        }

        /// <inheritdoc />
        public void ResetToDefaults()
        {
            // Resetting changes only the in-memory attributes; nothing is stored until
            // CommitChanges is called.
            HostedApplicationsAllowed.CurrentValue =  HostedApplicationsAllowedDefault;
            LabviewPluginsAllowed.CurrentValue = LabviewPluginsAllowedDefault;
            // The observer is notified of both attributes at once after both values are set, so it
            // never sees one reset and the other not.
            AttributeObserver?.OnChangeAttributes(this, new IAttribute[] { HostedApplicationsAllowed, LabviewPluginsAllowed});
        }

        /// <summary>
        /// The first argument is passed through as the help source parent for the attribute's help
        /// lookup.
        /// </summary>
        private static IBooleanAttribute CreateBooleanAttribute(object hekpSourceParent, string helpSource, bool value)
        {
            return AttributeFactory.CreateBooleanAttribute(
            AttributeAccessBehavior.AlwaysReadWrite,
            UpdateBehavior.UpdateImmediately,  
            new HelpSource(hekpSourceParent, helpSource),
            value);
        }
    }
}
