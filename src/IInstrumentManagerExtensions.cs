using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides <see cref="IInstrumentManager"/> extension methods.
    /// </summary>
    public static class IInstrumentManagerExtensions
    {
        /// <summary>
        /// Returns the information about the SFP with the specified <see cref="IInstrumentFactory"/> name.
        /// </summary>
        /// <param name="instrumentManager">The instrument manger.</param>
        /// <param name="instrumentName">The name of the instrument factory.</param>
        /// <returns><see cref="IInstrumentFactoryInformation"/></returns>
        public static IInstrumentFactoryInformation GetInstrumentFactoryInformation(this IInstrumentManager instrumentManager, string instrumentName)
        {
            // Returns null when no factory has this name. SingleOrDefault throws if two factories
            // share the same name, and the names are compared case-sensitively.
            return instrumentManager.InstrumentFactories.SingleOrDefault(factory => factory.Metadata.InstrumentName == instrumentName)?.Metadata;
        }

        /// <summary>
        /// Returns the information about the discovered SFPs on the machine.
        /// </summary>
        public static IEnumerable<IInstrumentFactoryInformation> GetAllInstrumentFactoryInformation(
            this IInstrumentManager instrumentManger)
        {
            // Evaluated lazily, so each enumeration reflects the factories present at that moment.
            return instrumentManger.InstrumentFactories.Select(factory => factory.Metadata);
        }

        /// <summary>
        /// Returns the information about the discovered drivers on the machine.
        /// </summary>
        public static IEnumerable<IDriverFactoryInformation> GetAllDriverFactoryInformation(
           this IInstrumentManager instrumentManager)
        {
            return instrumentManager.DriverFactories.Select(factory => factory.Metadata);
        }

        /// <summary>
        /// Gets the SFP type names defined for usage with the unified layout.
        /// </summary>
        /// <param name="instrumentManager">The instrument manager.</param>
        /// <returns>A collection of SFP type names.</returns>
        public static IEnumerable<string> GetSfpTypesForUnifiedLayout(this IInstrumentManager instrumentManager)
        {
            // Only factories whose metadata supports the unified layout are included. The result
            // is lazy, like the other queries here.
            return from factory in instrumentManager.InstrumentFactories
                   where factory.Metadata.SupportsUnifiedLayout
                   select factory.Metadata.InstrumentName;
        }

        /// <summary>
        /// Gets all the supported SFP type names.
        /// </summary>
        /// <param name="instrumentManager">The instrument manager.</param>
        /// <returns>A collection of all supported SFP type names.</returns>
        public static IEnumerable<string> GetSupportedSfpTypes(this IInstrumentManager instrumentManager)
        {
            return from factoryInfo in instrumentManager.GetAllInstrumentFactoryInformation()
                   select factoryInfo.InstrumentName;
        }
    }
}
