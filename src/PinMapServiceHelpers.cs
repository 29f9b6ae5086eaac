using System;
using NationalInstruments.Composition;
using NationalInstruments.Semiconductor.Specifications;
using static NationalInstruments.Core.ExceptionHelper;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Helpers for finding the pin map service and checking pin map files.
    /// </summary>
    public static class PinMapServiceHelpers
    {
        /// <summary>
        /// Get the exported pin map service. A NullPinMapService if no exports are available.
        /// </summary>
        /// <param name="host">The composition host to use import the PinMapService.</param>
        /// <returns>The exported pin map service. A NullPinMapService if no exports are available.</returns>
        public static IPinMapService GetActivePinMapService(this ICompositionHost host)
        {
            if (host == null)
            {
                // A null host is rejected up front rather than failing inside the lookup.
                throw new ArgumentException("Must pass a valid host to GetActivePinMapService");
            }

            // Callers always get a service object, never null.
            return host.GetSharedExportedValueOrDefault<IPinMapService>() ?? NullPinMapService.Instance;
        }

        /// <summary>
        /// Attempt to load and validate the pinMap at filePath.
        /// </summary>
        /// <param name="filePath">The path to the PinMap to load.</param>
        /// <returns>The result of the load.</returns>
        public static ValidationResult TryValidate(string filePath)
        {
            try
            {
                var pinMapLoader = new PinMapLoader();
                // Loading is the validation; any exception that is caught turns into a failed
                // result with its message.
                pinMapLoader.LoadPinMap(filePath);
                return ValidationResult.Success;
            }
            catch (Exception ex) when (ex.ShouldExceptionBeCaught())
            {
                return new ValidationResult(ex.Message);
            }
        }
    }
}
