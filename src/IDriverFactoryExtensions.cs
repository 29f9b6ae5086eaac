using System;
using System.Reflection;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines extensions to <see cref="IDriverFactory"/>.
    /// </summary>
    public static class IDriverFactoryExtensions
    {
        /// <summary>
        /// Returns the name of the driver from the
        /// <see cref="ExportDriverFactoryAttribute"/> of the driver factory.
        /// </summary>
        /// <param name="driverFactory">The driver factory to get the name of.</param>
        /// <returns>The name of the driver.</returns>
        public static string GetDriverName(this IDriverFactory driverFactory)
        {
            // The name comes only from the export attribute on the concrete type. A factory
            // without that attribute gets an exception, not null.
            var attribute = driverFactory.GetType().GetCustomAttribute<ExportDriverFactoryAttribute>();
            if (attribute == null)
            {
                throw new ArgumentException($"Cannot determine driver name because {driverFactory.GetType()} " +
                        $"does not have {nameof(ExportDriverFactoryAttribute)}", nameof(driverFactory));
            }
            return attribute.DriverName;
        }
    }
}
