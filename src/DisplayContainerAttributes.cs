using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Attributes that belong to instrument display containers.
    /// </summary>
    public sealed class DisplayContainerAttributes : IConfigurationExchange
    {
        /// <summary>
        /// Constructor for DisplayContainerAttributes.
        /// </summary>
        /// <param name="preferredProportionDefault">The display default value for PreferredProportion.</param>
        public DisplayContainerAttributes(double preferredProportionDefault)
        {
            // Collapse state is always writable and starts expanded (false).
            IsContentCollapsed = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource("DisplayContainerAttributes.IsContentCollapsed"), false);
            // Proportion is read-only through the attribute and limited to the range 0 to
            // infinity. Its default comes from the caller.
            PreferredProportion = AttributeFactory.CreateDoubleAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.UpdateImmediately, new HelpSource("DisplayContainerAttributes.PreferredProportion"),  UnitsFactory.CreateMetricUnits(Units.None), 0, double.PositiveInfinity, preferredProportionDefault);
        }

        /// <summary>
        /// Gets whether the content portion is collapsed when instrument is deserialized.
        /// </summary>
        public IBooleanAttribute IsContentCollapsed { get; }

        /// <summary>
        /// Gets the relative amount of preferred proportion of height to be set by the user for the display.
        /// </summary>
        public IDoubleAttribute PreferredProportion { get; }

        /// <inheritdoc />
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Cast is no-op in operation.
            var baseConfigurationLexicon = (BaseConfigurationLexicon)lexicon;

            // The lexicon must be a BaseConfigurationLexicon, or the cast above throws. The key
            // order here is the exchange order for both import and export.
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.DisplayContainerIsContentCollapsed, IsContentCollapsed, export);
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.DisplayContainerPreferredProportion, PreferredProportion, export);
        }

        /// <inheritdoc />
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // The same two attributes as above. A new attribute must be added both here and to the
            // exchange.
            return new List<IAttribute>
            {
                IsContentCollapsed,
                PreferredProportion
            };
        }
    }
}
