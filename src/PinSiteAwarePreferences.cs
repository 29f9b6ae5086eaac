using System.Collections.Generic;
using NationalInstruments.Controls.Shell;
using NationalInstruments.DataManagement;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework;

/// <summary>
/// Preferences that provide functionality for pin aware instruments.
/// </summary>
public sealed class PinSiteAwarePreferences : IAttributeUpdater
{
    /// <summary>
    /// This key is shared by the static getter, the commit path and the attribute's initial value;
    /// renaming it loses any stored preference.
    /// </summary>
    internal const string DefaultPinMapFullFilePathKey = "Default Pin Map Full File Path";

    /// <summary>
    /// Constructs the PinSiteAwarePreferences.
    /// </summary>
    public PinSiteAwarePreferences()
    {
        DefaultPinMapFullFilePath = CreateDefaultPinMapFullFilePathAttribute();
    }

    /// <summary>
    /// Gets the pin map file path to use in new instrument instances.
    /// </summary>
    public static string DefaultPinMapFilePath => PreferencesHelper.GetPreference(typeof(PinSiteAwarePreferences), DefaultPinMapFullFilePathKey, string.Empty);

    /// <summary>
    /// Gets the pin map file that the pin-site-aware view uses.
    /// </summary>
    public static string FilePath => DefaultPinMapFilePath;

    /// <summary>
    /// Gets whether the pin-site-aware view is enabled, that is whether a pin map file is chosen.
    /// </summary>
    public static bool IsPinSiteAwareViewEnabled => !string.IsNullOrEmpty(FilePath);

    /// <summary>
    /// Gets the DefaultPinMapFullFilePath attribute.
    /// </summary>
    public IStringAttribute DefaultPinMapFullFilePath { get; }

    /// <summary>
    /// The <see cref="IAttributeObserver"/> that should be called whenever anything happens to the preferences that
    /// needs to cause the document to display properly.
    /// </summary>
    public IAttributeObserver AttributeObserver { get; set; }

    /// <inheritdoc/>
    public bool CommitChanges()
    {
        // The comparison is by path name, so a value that only names the same path differently is
        // not written and reports no change.
        if (LongPath.PathNameEquals(DefaultPinMapFilePath, DefaultPinMapFullFilePath.CurrentValue))
        {
            return false;
        }

        PreferencesHelper.SetPreference(typeof(PinSiteAwarePreferences), DefaultPinMapFullFilePathKey, DefaultPinMapFullFilePath.CurrentValue);
        return true;
    }

    /// <summary>
    /// Reset the attributes to their default values.
    /// </summary>
    public void ResetToDefaults()
    {
        // Resets only the in-memory attribute; the stored preference changes only when
        // CommitChanges runs.
        DefaultPinMapFullFilePath.CurrentValue = string.Empty;
        var reloadNeededAttributes = new List<IAttribute>
        {
            DefaultPinMapFullFilePath
        }.AsReadOnly();
        // The observer is optional; without one, the reset is not reported.
        AttributeObserver?.OnChangeAttributes(this, reloadNeededAttributes);
    }

    private IStringAttribute CreateDefaultPinMapFullFilePathAttribute()
    {
        return AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately,
            new HelpSource(this, nameof(DefaultPinMapFullFilePath)),
            PreferencesHelper.GetPreference(typeof(PinSiteAwarePreferences), DefaultPinMapFullFilePathKey, string.Empty));
    }
}
