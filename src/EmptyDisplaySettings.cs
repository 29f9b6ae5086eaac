using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.InstrumentFramework.Timing;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class implements a class that includes some of the same attributes as HistoryRetentionSettings,
    /// but with a GraphHistoryLength and EstimatedMemoryUsage that are always disabled. This class is for
    /// drivers that use the History plug-in API but do not perform retention.
    /// </summary>
    public sealed class EmptyDisplaySettings : IDisplaySettings
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public EmptyDisplaySettings()
        {
            // HideGraph is read-only and starts false; it is also the only attribute returned for
            // synchronization.
            HideGraph = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource(nameof(HideGraph)),
                false);

            // Only one option is offered, so ShouldHideGraph can hold no value other than Hide.
            ShouldHideGraph = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateThenReinitialize,
                new HelpSource(nameof(ShouldHideGraph)),
                new Dictionary<HideGraphOptions, string>()
                {
                    { HideGraphOptions.Hide, Strings.NoPlot }
                },
                HideGraphOptions.Hide);
        }

        /// <inheritdoc/>
        public IDoubleAttribute GraphHistoryLength => throw new NotImplementedException();

        /// <inheritdoc/>
        public IDoubleAttribute EstimatedMemoryUsage => throw new NotImplementedException();

        /// <inheritdoc/>
        public IBooleanAttribute HideGraph { get; private set; }

        /// <inheritdoc/>
        public IEnumAttribute<HideGraphOptions> ShouldHideGraph { get; private set;  }

        /// <inheritdoc/>
        public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            // No attribute here ever changes layout, so callers get an empty sequence rather than
            // null.
            return Enumerable.Empty<IAttribute>();
        }

        /// <inheritdoc/>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
        }

        /// <inheritdoc/>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // HideGraph is the only attribute shared for synchronization; ShouldHideGraph is never
            // included.
            return new List<IAttribute>() { HideGraph };
        }

        /// <inheritdoc/>
        public void UpdateHistoryAttributes(TimingConfiguration timingConfiguration, double throughputInMegabytes)
        {
            // Reading GraphHistoryLength or EstimatedMemoryUsage, or calling this method, throws,
            // so callers must not treat these settings as retention-capable.
            throw new NotImplementedException();
        }
    }
}
