/*
 * Provides a pin and site configuration that holds attributes but never acts on them. The public
 * constructor creates five read-write attributes with fixed starting values. The private copy
 * constructor, reached through Duplicate, rebuilds them from the source's attributes. Every update
 * method and ExchangeConfiguration has an empty body. The fixed answers are an empty pin site
 * name, mapping to the selected site, no switched channel, and the interface's shared
 * no-connections map.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework
{
    public sealed class NoopPinSiteConfiguration : IPinSiteConfiguration, IConfigurationExchange
    {
        public NoopPinSiteConfiguration()
        {
            // Pin and CachedAlias both start as empty strings.
            Pin = AttributeFactory.CreateStringAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("PinSiteConfiguration.Pin"),
                string.Empty);

            CachedAlias = AttributeFactory.CreateStringAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("PinSiteConfiguration.CachedAlias"),
                string.Empty);

            // Site accepts the full int range and starts at -32768, the same starting value as
            // ChosenSite.
            Site = AttributeFactory.CreateIntegerAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("PinSiteConfiguration.Site"),
                UnitsFactory.CreateIntegerUnits(Units.None),
                int.MinValue,
                int.MaxValue,
                -32768);

            // Reuses the "PinSiteConfiguration.Site" help key, so ChosenSite shows the same help
            // entry as Site.
            ChosenSite = AttributeFactory.CreateIntegerAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("PinSiteConfiguration.Site"),
                UnitsFactory.CreateIntegerUnits(Units.None),
                int.MinValue,
                int.MaxValue,
                -32768);

            // Starts true, and UpdateIsPinSelected never changes it.
            IsPinSelected = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource("PinSiteConfiguration.IsPinSelected"),
                true);
        }

        /// <summary>
        /// Each attribute comes from Duplicate on the matching source attribute, in the same order
        /// as the public constructor.
        /// </summary>
        private NoopPinSiteConfiguration(NoopPinSiteConfiguration clone)
        {
            Pin = clone.Pin.Duplicate();
            CachedAlias = clone.CachedAlias.Duplicate();
            Site = clone.Site.Duplicate();
            ChosenSite = clone.ChosenSite.Duplicate();
            IsPinSelected = clone.IsPinSelected.Duplicate();
        }

        /// <inheritdoc cref="IPinAwareness.PinSiteName"/>
        public string PinSiteName => string.Empty;

        /// <inheritdoc cref="IPinSiteConfiguration.CachedAlias"/>
        public IStringAttribute CachedAlias { get; }

        /// <inheritdoc cref="IPinSiteConfiguration.Pin"/>
        public IStringAttribute Pin { get; }

        /// <inheritdoc cref="IPinSiteConfiguration.Site"/>
        public IIntegerAttribute Site { get; }

        /// <inheritdoc cref="IPinSiteConfiguration.ChosenSite"/>
        public IIntegerAttribute ChosenSite { get; }

        /// <inheritdoc cref="IPinSiteConfiguration.IsPinSelected"/>
        public IBooleanAttribute IsPinSelected { get; }

        /// <inheritdoc cref="IPinSiteConfiguration.MappedToCurrentlySelectedSite"/>
        public bool MappedToCurrentlySelectedSite => true;

        /// <inheritdoc cref="IPinSiteConfiguration.IsSwitchedChannel"/>
        public bool IsSwitchedChannel => false;

        /// <inheritdoc cref="IPinSiteConfiguration.MappedConnections"/>
        public IReadOnlyDictionary<int, IReadOnlyList<IConnection>> MappedConnections => IPinSiteConfiguration.NoMappedConnections;

        /// <inheritdoc cref="IPinSiteConfiguration.Update(IHardwareChannel)"/>
        public void Update(IHardwareChannel channel)
        {
        }

        /// <inheritdoc cref="IPinSiteConfiguration.UpdateChosenSite(int)"/>
        public void UpdateChosenSite(int chosenSite)
        {
        }

        /// <summary>
        /// Is a no-op as no update relevant strategy is used for Pin Site Configuration in the Noop scenario.
        /// </summary>
        /// <param name="aliasAttribute"></param>
        public void UpdateAliasForPinAware(IStringAttribute aliasAttribute)
        {
        }

        /// <summary>
        /// Is a no-op as no update relevant strategy is used for Pin Site Configuration in the Noop scenario.
        /// </summary>
        /// <param name="isPinSelected"></param>
        public void UpdateIsPinSelected(bool isPinSelected)
        {
        }

        /// <inheritdoc cref="IPinSiteConfiguration.CollectSynchronizedPinSiteConfigurationAttributes"/>
        public IEnumerable<IAttribute> CollectSynchronizedPinSiteConfigurationAttributes()
        {
            // IsPinSelected is left out, so only the four pin and site attributes are
            // synchronized.
            return new List<IAttribute> { Pin, CachedAlias, Site, ChosenSite };
        }

        /// <inheritdoc cref="IPinSiteConfiguration.GetAttributesCausingLayoutChange()"/>
        public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            // No attribute here triggers a layout change, so an empty sequence is returned.
            return Enumerable.Empty<IAttribute>();
        }

        /// <inheritdoc cref="IPinSiteConfiguration.Duplicate"/>
        public IPinSiteConfiguration Duplicate()
        {
            return new NoopPinSiteConfiguration(this);
        }

        /// <summary>
        /// On export nothing is added to the container, and on import nothing is read from it.
        /// </summary>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
        }
    }
}
