using NationalInstruments.DataManagement;
using NationalInstruments.SourceModel;
using System.Linq;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentFramework.Internal;

/// <summary>
/// Provides extension methods for <see cref="HardwareModifiedEventArgs"/>
/// </summary>
public static class HardwareModifiedEventArgsExtensions
{
    /// <summary>
    /// Determines whether the device has been renamed.
    /// </summary>
    /// <param name="eventArgs">The <see cref="HardwareModifiedEventArgs"/> that contains the event data.</param>
    /// <returns>True if the device was renamed. Returns false otherwise.</returns>
    /// <remarks>A device is said to have been renamed when the alias associated with it has changed.</remarks>
    public static bool IsDeviceRenamed(this HardwareModifiedEventArgs eventArgs)
    {
        // Throws for a null argument before the symbol lists are read.
        Verifier.VerifyArgumentIsNotNull(eventArgs, nameof(eventArgs));

        // Added symbols count too, so an alias assigned for the first time also counts as a
        // rename.
        return eventArgs
            .ChangedSymbols
            .Concat(eventArgs.AddedSymbols)
            .Select(x => x.Symbol)
            .Contains(DiscoverySymbols.HardwareAlias);
    }

    /// <summary>
    /// Gets the new device name.
    /// </summary>
    /// <param name="eventArgs">The <see cref="HardwareModifiedEventArgs"/> that contains the event data.</param>
    /// <returns>The new device name. Returns empty string if the alias associated with the device has not changed.</returns>
    public static string GetNewDeviceName(this HardwareModifiedEventArgs eventArgs)
    {
        Verifier.VerifyArgumentIsNotNull(eventArgs, nameof(eventArgs));

        // Matches only string-typed alias symbols so NewValue and OldValue can be read as strings.
        var symbolNames = eventArgs
            .ChangedSymbols
            .Concat(eventArgs.AddedSymbols)
            .Where(x => x.Symbol is DynamicPropertySymbol<string> symbol && symbol == DiscoverySymbols.HardwareAlias);

        // If several alias entries exist, the changed one wins over the added one because changed
        // symbols come first in the concatenation.
        return symbolNames.Any() ? symbolNames.First().NewValue : string.Empty;
    }

    /// <summary>
    /// Gets the old device name.
    /// </summary>
    /// <param name="eventArgs">The <see cref="HardwareModifiedEventArgs"/> that contains the event data.</param>
    /// <returns>The old device name. Returns empty string if the alias associated with the device has not changed.</returns>
    public static string GetOldDeviceName(this HardwareModifiedEventArgs eventArgs)
    {
        Verifier.VerifyArgumentIsNotNull(eventArgs, nameof(eventArgs));

        var symbolNames = eventArgs
            .ChangedSymbols
            .Concat(eventArgs.AddedSymbols)
            .Where(x => x.Symbol is DynamicPropertySymbol<string> symbol && symbol == DiscoverySymbols.HardwareAlias);

        // For an alias that was only added, OldValue is whatever the added entry carries, which
        // may be null.
        return symbolNames.Any() ? symbolNames.First().OldValue : string.Empty;
    }
}
