using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;
using System;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Instrument Error handling strategy that allows a driver author to define custom error messages for debug session failures.
    /// Errors that occur outside of a debug session will be handled using the default <see cref="DefaultInstrumentErrorStrategy"/>.
    /// </summary>
    public sealed class DebugInstrumentErrorStrategy : IInstrumentErrorStrategy
    {
        private readonly IExceptionTranslator _driverExceptionTranslator;
        private readonly IExceptionTranslator _instrumentExceptionTranslator;
        private readonly IInstrumentErrorStrategy _defaultInstrumentErrorStrategy;
        private readonly IDriverOperations _debugDriverOperations;

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugInstrumentErrorStrategy"/> class.
        /// </summary>
        /// <param name="driverExceptionTranslator">Exception translator defined in driver plugin.</param>
        /// <param name="debugDriverOperations">Provides debugging methods from the driver plugin for use by the framework.</param>
        /// <param name="instrumentExceptionTranslator">Exception translator defined in the instrument plugin.</param>
        public DebugInstrumentErrorStrategy(IExceptionTranslator driverExceptionTranslator, IDriverOperations debugDriverOperations, IExceptionTranslator instrumentExceptionTranslator)
        {
            _driverExceptionTranslator = driverExceptionTranslator;
            _instrumentExceptionTranslator = instrumentExceptionTranslator;
            _debugDriverOperations = debugDriverOperations;
            _defaultInstrumentErrorStrategy = new DefaultInstrumentErrorStrategy(driverExceptionTranslator, instrumentExceptionTranslator);
        }

        /// <inheritdoc/>
        public bool HandleInstrumentWithError(IInstrument instrument, AggregateException error)
        {
            // All type checks below run on the flattened exception, while translators and
            // notifications are still given the original aggregate.
            var flattenedException = error.FlattenException();
            //UX client tried to open an instrument with a nonprogrammable device (missing device exception)
            if (flattenedException is MissingDeviceException)
            {
                // Stop the instrument, so that the user doesn't save a device that is not programmable
                instrument.StopInstrument();
                // A missing device always stops the instrument and counts as handled, whatever the
                // debug state.
                return true;
            }

            var exceptionFlags = _debugDriverOperations.GetFlagsForMonitorModeException(flattenedException);
            var monitorModeNotSuportedException = flattenedException is StartInMonitorModeUponLaunchException;
            var instrumentStarterExceptionPassthrough = flattenedException is MonitorModeNotSupportedException;
            var debugControllerModeNotSupported = flattenedException is DebugControllerModeNotSupportedException;

            // if this exception isn't due to MonitorModeException or not a framework exception that we pass through,
            // revert to default error strategy.
            if (instrument.Memento.MonitorMode.CurrentValue.IsStandaloneMode(instrument.Memento.DebugStatus.CurrentValue) &&
                !monitorModeNotSuportedException &&
                !instrumentStarterExceptionPassthrough)
            {
                // No Driver Handling for this exception or it isn't thrown
                if (!exceptionFlags.HasFlag(MonitorModeExceptionFlags.RequiresExceptionSuppression))
                {
                    return _defaultInstrumentErrorStrategy.HandleInstrumentWithError(instrument, error);
                }

                // Driver handling requires that a dialog is not wanted
                if (instrument.ExternalSessionOverride == ExternalSessionOverride.Override && instrument.Memento.ConnectionStatus.CurrentValue != ConnectionStatus.PendingSessionChange)
                {
                    instrument.OnConnectionStatusChanged(this, ConnectionStatus.PendingSessionChange);
                    return true;
                }

                instrument.StopInstrument();
                return true;
            }

            // There is no value with showing a dialog if the driver suppresses the exception anyway.
            if (!exceptionFlags.HasFlag(MonitorModeExceptionFlags.RequiresExceptionSuppression) && !monitorModeNotSuportedException)
            {
                INotification notification;

                //Manage information.
                var instrumentInformation = new InstrumentInformation(instrument.Memento);

                // The driver translator takes priority; the instrument translator may be null, and
                // the default translator is the last fallback.
                if (_driverExceptionTranslator.CanTranslate(flattenedException))
                {
                    notification = NotificationFactory.AnnounceFromException(
                        error,
                        Strings.DriverErrorTitle,
                        _driverExceptionTranslator.ErrorDelegate,
                        instrumentInformation,
                        notificationCollection: instrument.NotificationCollection,
                        notificationIdentifier: _driverExceptionTranslator.NotificationIdentifier(error));
                }
                else
                {
                    var translator = _instrumentExceptionTranslator != null && _instrumentExceptionTranslator.CanTranslate(error.FlattenException())
                    ? _instrumentExceptionTranslator
                    : ExceptionTranslator.GetDefaultExceptionTranslatorForException(error);

                    notification = NotificationFactory.AnnounceFromException(
                        error,
                        Strings.GenericErrorTitle,
                        translator.ErrorDelegate,
                        instrumentInformation,
                        notificationCollection: instrument.NotificationCollection,
                        notificationIdentifier: translator.NotificationIdentifier(error));
                }

                instrument.NotificationCollection.Add(notification);
            }

            // An entire category of exceptions, InstrumentFrameworkExceptions, will be suppressed.
            // If the current instrument state is not recoverable, we intend to stop the instrument at the instrument level
            // and close hardware sessions at the driver level.
            if (instrument.InRecoverableState)
            {
                // Driver doesn't support monitor mode, so the instrument gets stopped.  This is the only outcome possible
                // because the driver does not have sessions suppression functionality.
                if (instrumentStarterExceptionPassthrough)
                {
                    instrument.StopInstrumentUnconditionally();
                    return true;
                }

                //Try Starting in monitor mode.
                if (monitorModeNotSuportedException || debugControllerModeNotSupported || exceptionFlags.HasFlag(MonitorModeExceptionFlags.RequiresMonitorModeChange) || instrument.Memento.MonitorMode.CurrentValue == MonitorMode.Monitor)
                {
                    instrument.OnMonitorModeChanged(this, MonitorMode.Monitor);
                    return true;
                }
                
                instrument.StopInstrumentUnconditionally();
                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public bool UpdateInstrumentErrorHandler(IInstrument instrument)
        {
            // Errors count as handled for the update only once the instrument has stopped.
            return instrument.IsStopped;
        }

        /// <inheritdoc/>
        public void PreviewUpdateInstrumentWithAction(UpdateBehavior updateBehaviorFlags)
        {
            // Not used
        }
    }
}
