/*
 * Announces an instrument's error as a notification and decides whether the instrument can be
 * recovered. The flattened exception goes to the driver translator, then the instrument
 * translator, then a default translator chosen for that exception, and the first one that can
 * translate it is used. Either injected translator may be null, in which case it is skipped. After
 * the notification is added, an instrument in a recoverable state is stopped unconditionally and
 * the method returns true. UpdateInstrumentErrorHandler later counts a stopped instrument as
 * recovered.
 */
using System;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    ///     Default implementation which handles displaying exception information, or attempting recovery from certain known
    ///     exceptions.
    /// </summary>
    public sealed class DefaultInstrumentErrorStrategy : IInstrumentErrorStrategy
    {
        private readonly IExceptionTranslator _driverExceptionTranslator;
        private readonly IExceptionTranslator _instrumentExceptionTranslator;

        public DefaultInstrumentErrorStrategy(IExceptionTranslator driverExceptionTranslator, IExceptionTranslator instrumentExceptionTranslator)
        {
            _driverExceptionTranslator = driverExceptionTranslator;
            _instrumentExceptionTranslator = instrumentExceptionTranslator;
        }

        public bool HandleInstrumentWithError(IInstrument instrument, AggregateException error)
        {
            // The instrument information is built from the memento and passed to whichever
            // translator handles the error.
            var instrumentInfo = new InstrumentInformation(instrument.Memento);

            var flattenException = NotificationFactory.FlattenException(error);
            INotification notification;
            // The ?. and ?? false treat a missing translator the same as one that cannot
            // translate, so the next branch is tried.
            if (_driverExceptionTranslator?.CanTranslate(flattenException) ?? false)
            {
                notification = NotificationFactory.AnnounceFromException(flattenException, Strings.DriverErrorTitle, _driverExceptionTranslator.ErrorDelegate,
                    instrumentInfo, instrument.NotificationCollection, _driverExceptionTranslator.NotificationIdentifier(flattenException));
            }
            else if (_instrumentExceptionTranslator?.CanTranslate(flattenException) ?? false)
            {
                // The instrument translator is reached only when the driver translator is absent
                // or declines.
                notification = NotificationFactory.AnnounceFromException(flattenException, Strings.GenericErrorTitle, _instrumentExceptionTranslator.ErrorDelegate,
                    instrumentInfo, instrument.NotificationCollection, _instrumentExceptionTranslator.NotificationIdentifier(flattenException));
            }
            else
            {
                // We also handle all known exceptions using this exception translator.  Just a clearer way to structure it to me.
                var exceptionTranslator = ExceptionTranslator.GetDefaultExceptionTranslatorForException(flattenException);
                notification = NotificationFactory.AnnounceFromException(flattenException, Strings.GenericErrorTitle, exceptionTranslator.ErrorDelegate,
                    instrumentInfo, instrument.NotificationCollection, exceptionTranslator.NotificationIdentifier(flattenException));
            }
            instrument.NotificationCollection.Add(notification);

            // Stop the instrument if it is recoverable.
            if (!instrument.InRecoverableState)
            {
                // When the instrument is not recoverable, the notification remains, the instrument
                // is left as it is, and the caller gets false.
                return false;
            }

            // Recovery here means stopping the instrument; the true result tells the caller that
            // recovery was started.
            instrument.StopInstrumentUnconditionally();
            return true;
        }

        public bool UpdateInstrumentErrorHandler(IInstrument instrument)
        {
            // Recovery is judged only by whether the instrument has reached the stopped state.
            var wasRecovered = instrument.IsStopped;
            return wasRecovered;
        }

        /// <summary>
        /// Intentionally does nothing for any update behavior.
        /// </summary>
        public void PreviewUpdateInstrumentWithAction(UpdateBehavior updateBehaviorFlags)
        {
        }
    }
}
