using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class translates Instrument Framework exceptions.
    /// </summary>
    public class BaseInstrumentExceptionTranslator : IExceptionTranslator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseInstrumentExceptionTranslator" /> class.
        /// </summary>
        public BaseInstrumentExceptionTranslator()
        {
            // Every exception goes through the generic translation path; subclasses cannot swap
            // the delegate because its setter is private.
            ErrorDelegate = ExceptionTranslator.TranslateGenericException;
        }

        /// <summary>
        /// Gets the error delegate.
        /// </summary>
        /// <value>The error delegate.</value>
        public TranslateErrorDelegate ErrorDelegate { get; private set; }

        /// <inheritdoc/>
        public bool CanTranslate(System.Exception error)
        {
            // Instrument Framework can handle all exceptions; we just do different
            // things for different exceptions.
            return true;
        }

        /// <inheritdoc/>
        public NotificationIdentifier NotificationIdentifier(System.Exception error)
        {
            // The exception is flattened first, so a framework exception wrapped inside another
            // one still gets the framework error identifier. Anything else maps to Undefined, but
            // CanTranslate still accepts it.
            return NotificationFactory.FlattenException(error) is InstrumentFrameworkException
                ? InstrumentFramework.NotificationIdentifier.InstrumentFrameworkError
                : InstrumentFramework.NotificationIdentifier.Undefined;
        }
    }
}
