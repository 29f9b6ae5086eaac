/*
 * Turns exceptions into error information by picking a provider. Driver-specific providers are
 * tried first, then generic ones, and within a group the viable provider with the highest metadata
 * priority wins. The choice, including the result "no provider", is stored per exception instance.
 * This keeps CanTranslate, NotificationIdentifier and the translation delegate consistent for the
 * same exception and avoids repeating the search. When no provider matches, translation falls back
 * to the exception message and the identifier falls back to GeneralDriverError.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
    public sealed class DefaultDriverExceptionTranslator : IExceptionTranslator
    {
        private readonly IEnumerable<Lazy<IErrorInformationProvider, IErrorInformationProviderMetaData>> _driverSpecificErrorInfoProviders;
        private readonly IEnumerable<Lazy<IErrorInformationProvider, IErrorInformationProviderMetaData>> _genericErrorInfoProviders;
        /// <summary>
        /// Keyed by exception instance, since Exception compares by reference. A null value records
        /// that no provider matched. Entries are never removed here.
        /// </summary>
        private readonly IDictionary<Exception, IErrorInformationProvider> _errorProviderCache = new Dictionary<Exception, IErrorInformationProvider>();

        public DefaultDriverExceptionTranslator(IEnumerable<Lazy<IErrorInformationProvider, IErrorInformationProviderMetaData>> driverSpecificErrorInfoProviders,
            IEnumerable<Lazy<IErrorInformationProvider, IErrorInformationProviderMetaData>> genericErrorInfoProviders)
        {
            _driverSpecificErrorInfoProviders = driverSpecificErrorInfoProviders;
            _genericErrorInfoProviders = genericErrorInfoProviders;
        }

        /// <summary>
        /// The delegate is bound to this instance and uses its provider cache.
        /// </summary>
        public TranslateErrorDelegate ErrorDelegate => TranslateDriverException;

        public bool CanTranslate(Exception error)
        {
            IErrorInformationProvider errorInfoProvider;
            return TryGetErrorInfoProvider(error, out errorInfoProvider);
        }

        public NotificationIdentifier NotificationIdentifier(Exception error)
        {
            IErrorInformationProvider errorInfoProvider;
            if (TryGetErrorInfoProvider(error, out errorInfoProvider))
            {
                return errorInfoProvider.NotificationIdentifier;
            }

            // Used when neither provider group can handle the error.
            return InstrumentFramework.NotificationIdentifier.GeneralDriverError;
        }

        private IErrorInformation TranslateDriverException(Exception e, string title, IInstrumentInformation instrumentInformation)
        {
            IErrorInformation errorInformation;
            if (TryTranslateDriverException(e, title, out errorInformation))
            {
                return errorInformation;
            }

            // Fallback when nothing matches: the exception message becomes the short description
            // and the long description is empty.
            return new ErrorInformation(title, e.Message, string.Empty);
        }

        private bool TryTranslateDriverException(Exception e, string title, out IErrorInformation errorInformation)
        {
            IErrorInformationProvider errorInfoProvider;
            if (TryGetErrorInfoProvider(e, out errorInfoProvider))
            {
                // All three descriptions come from the same cached provider, so they agree with
                // CanTranslate.
                errorInformation = new ErrorInformation(title, errorInfoProvider.GetShortDescription(e), errorInfoProvider.GetLongDescription(e),
                    errorInfoProvider.GetErrorCode(e));
                return true;
            }

            errorInformation = null;
            return false;
        }

        private bool TryGetErrorInfoProvider(Exception error, out IErrorInformationProvider errorInformationProvider)
        {
            if (_errorProviderCache.TryGetValue(error, out errorInformationProvider))
            {
                // A cached null means an earlier search found nothing, so false is returned
                // without querying the providers again.
                return errorInformationProvider != null;
            }

            IErrorInformationProvider driverSpecificProvider;
            // A driver-specific match wins even when a generic provider has a higher priority,
            // because priorities are compared only within one group.
            if (TryGetSingleErrorInformationProvider(error, _driverSpecificErrorInfoProviders, out driverSpecificProvider))
            {
                _errorProviderCache[error] = errorInformationProvider = driverSpecificProvider;
                return true;
            }

            IErrorInformationProvider genericProvider;
            if (TryGetSingleErrorInformationProvider(error, _genericErrorInfoProviders, out genericProvider))
            {
                _errorProviderCache[error] = errorInformationProvider = genericProvider;
                return true;
            }

            // The failure is cached as well, so repeated calls for the same exception skip both
            // searches.
            _errorProviderCache[error] = errorInformationProvider = null;
            return false;
        }

        private bool TryGetSingleErrorInformationProvider(Exception error,
            IEnumerable<Lazy<IErrorInformationProvider, IErrorInformationProviderMetaData>> availableErrorInformationProvidersWithMetaData,
            out IErrorInformationProvider errorInformationProvider)
        {
            // Reading Value creates each lazy provider. Where is deferred, so Any, Max and the
            // later query each call CanProvideErrorInformation again.
            var viableProviders = availableErrorInformationProvidersWithMetaData.Where(infoProvider => infoProvider.Value.CanProvideErrorInformation(error));
            if (viableProviders.Any())
            {
                // Example: viable priorities 1, 3 and 3 give a maximum of 3, which leaves two
                // candidates.
                var highestErrorInformationProvidersPriority = viableProviders.Max(infoProvider => infoProvider.Metadata.Priority);
                var viableProvidersWithHighestPriority = viableProviders.Where(infoProvider => infoProvider.Metadata.Priority == highestErrorInformationProvidersPriority).Select(infoProvider => infoProvider.Value);
                if (viableProvidersWithHighestPriority.HasMoreThan(1))
                {
                    // A tie is logged rather than thrown, and selection continues.
                    Log.ReportError($"There are more than 1 {nameof(IErrorInformationProvider)} capable of handling exception {error}");
                }
                // On a tie, the first provider in enumeration order is used.
                errorInformationProvider = viableProvidersWithHighestPriority.First();
                return true;
            }

            errorInformationProvider = null;
            return false;
        }
    }
}
