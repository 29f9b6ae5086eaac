using NationalInstruments.Semiconductor.Specifications;
using System.Collections.Generic;

#pragma warning disable CA1716 // Identifiers should not match keywords

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    ///     Describes an object that encapsulates pin-site-specific configuration.
    /// </summary>
    public interface IPinSiteConfiguration : IConfigurationExchange
    {
        /// <summary>
        ///     Gets the name of the pin site this configuration instance is associated with.
        /// </summary>
        string PinSiteName { get; }

        /// <summary>
        ///     Gets the alias of the iterator hardware channel this pin site configuration instance is associated with.
        /// </summary>
        IStringAttribute CachedAlias { get; }

        /// <summary>
        ///     Gets the pin name associated with the iterator channel.
        /// </summary>
        IStringAttribute Pin { get; }

        /// <summary>
        ///     Gets the site number associated with the iterator channel.
        /// </summary>
        IIntegerAttribute Site { get; }

        /// <summary>
        ///     Gets the site number that we are selecting to switch.
        /// </summary>
        IIntegerAttribute ChosenSite { get; }

        /// <summary>
        ///     Gets an attribute on the configuration channel that indicates whether
        ///     the pin is selected for switching.
        /// </summary>
        IBooleanAttribute IsPinSelected { get; }

        /// <summary>
        ///     Gets whether the channel is mapped to the currently selected site.
        /// </summary>
        bool MappedToCurrentlySelectedSite { get; }

        /// <summary>
        ///     Gets a value indicating whether this channel represents switch instrument.
        /// </summary>
        bool IsSwitchedChannel { get; }

        /// <summary>
        /// Gets a dictionary representing the mapping of hardware connections to sites.Each key in the
        /// dictionary represents a site number, with the corresponding value being a list of connections
        /// that are associated with that site.The dictionary may be empty if no connections are mapped to any sites.
        /// </summary>
        IReadOnlyDictionary<int, IReadOnlyList<IConnection>> MappedConnections { get; }

        /// <summary>
        ///     Updates the <see cref="IPinSiteConfiguration" /> instance with the parameters of the supplied channel.
        /// </summary>
        /// <param name="channel">The source of the copy.</param>
        void Update(IHardwareChannel channel);

        /// <summary>
        ///     Updates <see cref="ChosenSite" /> with the supplied chosen site.
        /// </summary>
        /// <param name="chosenSite">The chosen site.</param>
        void UpdateChosenSite(int chosenSite);

        /// <summary>
        ///     Updates <see cref="CachedAlias" /> value for Pin Aware entries with the supplied value.
        /// </summary>
        /// <param name="aliasAttribute">The value to be substituted into the <see cref="CachedAlias" /> attribute.</param>
        void UpdateAliasForPinAware(IStringAttribute aliasAttribute);

        /// <summary>
        ///     Updates <see cref="IsPinSelected" /> with the supplied <see cref="bool" /> value.
        /// </summary>
        /// <param name="isPinSelected">The Pin Selected setting.</param>
        void UpdateIsPinSelected(bool isPinSelected);
        /// <summary>
        /// Returns the attributes that have to be kept in step across pin-site configurations.
        /// </summary>
        IEnumerable<IAttribute> CollectSynchronizedPinSiteConfigurationAttributes();
        /// <summary>
        /// Returns the attributes whose change affects the panel layout.
        /// </summary>
        IEnumerable<IAttribute> GetAttributesCausingLayoutChange();
        /// <summary>
        /// Returns a new IPinSiteConfiguration instance built from this one.
        /// </summary>
        IPinSiteConfiguration Duplicate();

        /// <summary>
        /// Shared empty mapping for implementations that have no site connections; all callers
        /// share this single instance.
        /// </summary>
        public static IReadOnlyDictionary<int, IReadOnlyList<IConnection>> NoMappedConnections { get; } =
            new Dictionary<int, IReadOnlyList<IConnection>>();
    }
}
