/*
 * Tracks one hardware channel's pin and site state as derived from the pin map service. Update
 * looks up the channel's source in the service's connections. If the source is found and the
 * channel matches, it keeps those per-site connections; otherwise it falls back to the all-sites
 * sentinel with an empty pin. Update and UpdateChosenSite both work out Site and Pin from
 * ChosenSite through UpdateCurrentlyMappedSiteFromChosenSite. PinSiteName and
 * UpdateAliasForPinAware turn this state into the name shown for the channel.
 * ExchangeConfiguration persists only CachedAlias and IsPinSelected; Site, Pin and ChosenSite are
 * derived again on later updates.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework;

/// <summary>
/// PinSiteConfiguration contains the underlying attributes used to drive Pin Site aware logic.
/// </summary>
public sealed class PinSiteConfiguration : IPinSiteConfiguration, IConfigurationExchange
{
    /// <summary>
    /// Sentinel for "all sites". As the Site value it means the channel is not mapped to one site;
    /// as the ChosenSite value it means any mapped site may be used.
    /// </summary>
    private const int AllSitesSiteNumber = -32768;

    private string _source;
    /// <summary>
    /// Starts out as the shared empty value; Update replaces it only when the channel's source is
    /// in the pin map and the channel matches the first connection.
    /// </summary>
    private IReadOnlyDictionary<int, IReadOnlyList<IConnection>> _mappedConnections = IPinSiteConfiguration.NoMappedConnections;

    /// <summary>
    /// Constructs the PinSiteConfiguration
    /// </summary>
    /// <param name="channel">The IHardwareChannel IConfigurationExchangeInitiator that attributes are associated with.</param>
    /// <param name="pinMapService">The IPinMapService that is queried to update the attributes.</param>
    /// <param name="chosenSite">The active site loaded from the live file</param>
    public PinSiteConfiguration(IHardwareChannel channel, IPinMapService pinMapService, int chosenSite)
    {
        // Seeded from the channel's current alias so that alias can be shown again while the pin
        // map is not valid.
        CachedAlias = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.ClearAndUpdateThenResume,
            new HelpSource("PinSiteConfiguration.CachedAlias"), channel.Alias.CurrentValue);
        // Site starts at the all-sites sentinel until Update finds a mapping.
        Site = AttributeFactory.CreateIntegerAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.ClearAndUpdateThenResume,
            new HelpSource("PinSiteConfiguration.Site"), UnitsFactory.CreateIntegerUnits(Units.None), int.MinValue, int.MaxValue, AllSitesSiteNumber);
        Pin = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.ClearAndUpdateThenResume, new HelpSource("PinSiteConfiguration.Pin"),
            string.Empty);
        ChosenSite = AttributeFactory.CreateIntegerAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.ClearAndUpdateThenResume,
            new HelpSource("PinSiteConfiguration.Site"), UnitsFactory.CreateIntegerUnits(Units.None), int.MinValue, int.MaxValue, chosenSite);
        IsPinSelected = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.ClearAndUpdateThenResume,
            new HelpSource("PinSiteConfiguration.IsPinSelected"), true);
        PinMapService = pinMapService;
        // Update runs last because it reads PinMapService and writes Site and Pin, so all of these
        // must already be assigned.
        Update(channel);
    }

    /// <summary>
    /// Each attribute is copied with Duplicate, while the service and the mapped-connection
    /// dictionary are assigned by reference and so are shared with the source object.
    /// </summary>
    private PinSiteConfiguration(PinSiteConfiguration clone)
    {
        CachedAlias = clone.CachedAlias.Duplicate();
        Site = clone.Site.Duplicate();
        Pin = clone.Pin.Duplicate();
        ChosenSite = clone.ChosenSite.Duplicate();
        IsPinSelected = clone.IsPinSelected.Duplicate();
        PinMapService = clone.PinMapService;
        IsSwitchedChannel = clone.IsSwitchedChannel;
        _source = clone._source;
        _mappedConnections = clone._mappedConnections;
    }

    /// <inheritdoc />
    public string PinSiteName
    {
        get
        {
            // Switched channel pin names are the full switched channel path.
            if (IsSwitchedChannel)
            {
                return _source;
            }

            // Site -1 marks a system pin, which is named by its pin alone with no site number.
            if (Site.CurrentValue == -1)
            {
                return string.Format(CultureInfo.CurrentCulture, Strings.SystemPinFormatString, Pin.CurrentValue);
            }

            // For an unmapped channel, the cached alias is used while the map is invalid;
            // otherwise the raw source is used.
            if (Site.CurrentValue == AllSitesSiteNumber)
            {
                if (!PinMapService.FileIsValid)
                {
                    return CachedAlias.CurrentValue;
                }

                return _source;
            }

            // A channel mapped to site 2, for example, is named from the text "2" and its pin name
            // through the site-pin format string.
            return string.Format(CultureInfo.CurrentCulture, Strings.SitePinFormatString, Site.CurrentValue.ToString(), Pin.CurrentValue);
        }
    }

    /// <inheritdoc />
    public IStringAttribute CachedAlias { get; }

    /// <inheritdoc />
    public IStringAttribute Pin { get; }

    /// <inheritdoc />
    public IIntegerAttribute Site { get; }

    /// <inheritdoc />
    public IIntegerAttribute ChosenSite { get; }

    /// <inheritdoc />
    public IBooleanAttribute IsPinSelected { get; }

    private IPinMapService PinMapService { get; }

    /// <inheritdoc />
    public bool MappedToCurrentlySelectedSite => ChosenSite.CurrentValue == AllSitesSiteNumber || ChosenSite.CurrentValue == Site.CurrentValue || Site.CurrentValue == -1;

    /// <inheritdoc />
    public bool IsSwitchedChannel { get; private set; }

    /// <inheritdoc />
    public IReadOnlyDictionary<int, IReadOnlyList<IConnection>> MappedConnections => _mappedConnections;

    /// <inheritdoc />
    public void Update(IHardwareChannel channel)
    {
        // The source is stored before the validity check because PinSiteName returns it for
        // switched and unmapped channels.
        _source = channel.Source.CurrentValue;

        if (!PinMapService.FileIsValid)
        {
            SetToAllSites();
            return;
        }

        var foundPinMapping = false;
        // The outer key is the channel source; the inner dictionary maps each site number to its
        // connections.
        if (PinMapService.ConnectionsBySourceAndSite.TryGetValue(_source, out var mappedConnections))
        {
            // Only the first connection of the first site entry is checked against the channel.
            // That connection's switch virtual device alone decides whether the channel counts as
            // switched.
            var biConnection = mappedConnections.First().Value.First();
            if (channel.MatchesPinMapConnection(biConnection))
            {
                _mappedConnections = mappedConnections;
                IsSwitchedChannel = biConnection.SwitchExecutiveVirtualDevice != null;
                // Site and Pin are worked out again against the connections just stored.
                UpdateCurrentlyMappedSiteFromChosenSite();
                foundPinMapping = true;
            }
        }

        if (!foundPinMapping)
        {
            SetToAllSites();
        }
    }

    /// <summary>
    /// Resets the channel to the unmapped state; ChosenSite and IsPinSelected keep their values.
    /// </summary>
    private void SetToAllSites()
    {
        Pin.CurrentValue = string.Empty;
        Site.CurrentValue = AllSitesSiteNumber;

        IsSwitchedChannel = false;
        _mappedConnections = IPinSiteConfiguration.NoMappedConnections;
    }

    /// <inheritdoc />
    public void UpdateChosenSite(int chosenSite)
    {
        // ChosenSite is stored first because the method called next reads it.
        ChosenSite.CurrentValue = chosenSite;
        UpdateCurrentlyMappedSiteFromChosenSite();
    }

    /// <inheritdoc />
    public void UpdateAliasForPinAware(IStringAttribute aliasAttribute)
    {
        // Access is restored before the value is written, since an earlier call with a valid map
        // may have marked the attribute read-only.
        aliasAttribute.UpdateReadWriteAccess();
        if (PinMapService.FileIsValid)
        {
            // With a valid map the alias is replaced by the pin-site name and locked so it cannot
            // be edited.
            aliasAttribute.CurrentValue = PinSiteName;
            aliasAttribute.MarkReadOnly();
        }
        else
        {
            aliasAttribute.CurrentValue = CachedAlias.CurrentValue;
        }
    }

    /// <inheritdoc />
    public void UpdateIsPinSelected(bool isPinSelected)
    {
        IsPinSelected.CurrentValue = isPinSelected;
    }

    /// <inheritdoc />
    public IEnumerable<IAttribute> CollectSynchronizedPinSiteConfigurationAttributes()
    {
        // Builds a new list on each call; it holds the same five attributes as
        // GetAttributesCausingLayoutChange.
        return new List<IAttribute>
        {
            CachedAlias,
            Site,
            Pin,
            ChosenSite,
            IsPinSelected
        };
    }

    /// <inheritdoc />
    public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
    {
        return new List<IAttribute>
        {
            CachedAlias,
            Site,
            Pin,
            ChosenSite,
            IsPinSelected
        };
    }

    /// <inheritdoc />
    public IPinSiteConfiguration Duplicate() => new PinSiteConfiguration(this);

    /// <inheritdoc />
    public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
    {
        // The cast throws unless the lexicon is a BaseConfigurationLexicon, because the lexicon's
        // CachedAlias and IsPinSelected entries are needed.
        var pinAwareLexicon = (BaseConfigurationLexicon) lexicon;
        lexicon.ExchangeConfiguration(container, pinAwareLexicon.CachedAlias, CachedAlias, export);
        lexicon.ExchangeConfiguration(container, pinAwareLexicon.IsPinSelected, IsPinSelected, export);
    }

    private void UpdateCurrentlyMappedSiteFromChosenSite()
    {
        // With no mapped connections, Site and Pin keep their current values.
        if (!_mappedConnections.Keys.Any())
        {
            return;
        }

        var found = false;
        // For example, with mapped sites {0, 1}: a ChosenSite of -32768 picks the dictionary's
        // first key, which is 0. A ChosenSite of 1 picks site 1. A ChosenSite of 5 matches
        // nothing, so Site and Pin stay unchanged.
        if (ChosenSite.CurrentValue == AllSitesSiteNumber)
        {
            Site.CurrentValue = _mappedConnections.Keys.First();
            found = true;
        }
        else if (_mappedConnections.ContainsKey((int) ChosenSite.CurrentValue))
        {
            Site.CurrentValue = ChosenSite.CurrentValue;
            found = true;
        }

        if (found)
        {
            // The pin name is taken from the first connection of the site that was picked.
            Pin.CurrentValue = _mappedConnections[(int) Site.CurrentValue].First().Pin.Name;
        }
    }
}
