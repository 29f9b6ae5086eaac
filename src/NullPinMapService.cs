/*
 * Stands in for a pin map service when nothing is loaded: every query property reports inactive,
 * invalid, missing or empty, and PinMap is null. TryParse still raises ActivePinMapChanged but
 * returns false, TryValidate returns success, and WaitForLoadedAsync completes at once, so
 * awaiting callers never block. The static Instance lets callers share one object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Semiconductor.Specifications;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A null object implementation of <see cref="IPinMapService"/>.
    /// </summary>
    public class NullPinMapService : IPinMapService
    {
        /// <inheritdoc />
        public bool IsActive => false;

        /// <inheritdoc />
        public bool FileIsValid => false;

        /// <inheritdoc />
        public bool FileExists => false;

        /// <inheritdoc />
        public string FullFilePath => String.Empty;

        /// <inheritdoc />
        public IPinMap PinMap => null;

        /// <inheritdoc />
        public bool ContainsSystemPins => false;

        /// <inheritdoc />
        public IEnumerable<string> Devices => Enumerable.Empty<string>();

        /// <inheritdoc />
        public IEnumerable<int> Sites => Enumerable.Empty<int>();

        /// <inheritdoc />
        public IEnumerable<IConnection> Connections => Enumerable.Empty<IConnection>();

        /// <inheritdoc />
        public bool TryParse(string filePath, bool forceRefresh)
        {
            // Subscribers are told of a change even though nothing was read, so they can query
            // again and find the empty state.
            NotifyActivePinMapChanged();
            // False tells the caller no pin map was loaded; PinMap stays null.
            return false;
        }

        /// <inheritdoc />
        public ValidationResult TryValidate(string filePath)
        {
            return ValidationResult.Success;
        }

        /// <inheritdoc />
        public Task WaitForLoadedAsync()
        {
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public event EventHandler ActivePinMapChanged;
        private void NotifyActivePinMapChanged()
        {
            // The null-conditional call makes raising with no subscribers a no-op.
            ActivePinMapChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, IReadOnlyDictionary<int, IReadOnlyList<IConnection>>> ConnectionsBySourceAndSite { get; } = new Dictionary<string, IReadOnlyDictionary<int, IReadOnlyList<IConnection>>>();

        /// <summary>
        /// Static instance of a null object.
        /// </summary>
        public static NullPinMapService Instance { get; } = new NullPinMapService();

    }
}
