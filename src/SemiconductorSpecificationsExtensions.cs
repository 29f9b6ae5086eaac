using NationalInstruments.Semiconductor.Specifications;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Use these extensions to manage semiconductor instrument settings for multiple resources.
    /// </summary>
    public static class SemiconductorSpecificationsExtensions
    {
        /// <summary>
        /// Get the instrumentation's first instrument resource name.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <returns>Name of the instrument associated resource aka device name.</returns>
        public static string GetResourceName(this Semiconductor.Specifications.IInstrument instrument)
        {
            // Only the first resource is used. An instrument with no resources yields an empty
            // string, not null.
            return instrument.InstrumentResources.FirstOrDefault()?.Name ?? string.Empty;
        }
    }
}
