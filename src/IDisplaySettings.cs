using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Timing;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface for display settings for IInstrument plots
    /// </summary>
    public interface IDisplaySettings : IConfigurationExchange
    {
        /// <summary>
        /// Controls the graph history length of the fixed history plot mode
        /// </summary>
        IDoubleAttribute GraphHistoryLength { get; }

        /// <summary>
        /// Controls the eye symbol on the plot
        /// </summary>
        IBooleanAttribute HideGraph { get; }

        /// <summary>
        /// Controls whether the plot is hidden or shown via the plot visibility overlay
        /// </summary>
        IEnumAttribute<HideGraphOptions> ShouldHideGraph { get; }

        /// <summary>
        /// Gets a enumerable containing attributes called during a relayout
        /// </summary>
        /// <returns></returns>
        IEnumerable<IAttribute> GetAttributesCausingLayoutChange();

        /// <summary>
        /// Enumerable of all the attributes contained within IDisplaySettings 
        /// </summary>
        /// <returns></returns>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Updates the graph history length to match the given timing configuration as well as
        /// throughput of the instrument
        /// </summary>
        /// <param name="timingConfiguration"></param>
        /// <param name="throughputInMegabytes"></param>
        void UpdateHistoryAttributes(TimingConfiguration timingConfiguration, double throughputInMegabytes);               
    }
}
