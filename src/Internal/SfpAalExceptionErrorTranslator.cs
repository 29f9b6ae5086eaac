/*
 * Turns SfpAalException errors with known codes into user messages. CanTranslate accepts only that
 * exception type with an ErrorCode found in the lookup table. NotificationIdentifier runs the same
 * test on the flattened exception. ErrorDelegate points at TranslateError, which builds
 * ErrorInformation from the table's message.
 */
using NationalInstruments.InstrumentFramework.AALCSharpWrapper;
using Strings = NationalInstruments.InstrumentFramework.Resources.Strings;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class SfpAalExceptionErrorTranslator : IExceptionTranslator
    {
        public SfpAalExceptionErrorTranslator()
        {
            ErrorDelegate = TranslateError;
        }

        public TranslateErrorDelegate ErrorDelegate { get; }

        public NotificationIdentifier NotificationIdentifier(System.Exception error)
        {
            // The test runs on the exception returned by NotificationFactory.FlattenException; a
            // match yields InstrumentSpecificError, and anything else yields Undefined.
            return CanTranslate(NotificationFactory.FlattenException(error)) ? InstrumentFramework.NotificationIdentifier.InstrumentSpecificError : InstrumentFramework.NotificationIdentifier.Undefined;
        }

        public bool CanTranslate(System.Exception error)
        {
            return error is SfpAalException sfpException && _messageForErrorCode.ContainsKey(sfpException.ErrorCode);
        }

        private static IErrorInformation TranslateError(System.Exception error, string title, IInstrumentInformation instrumentInformation)
        {
            // The cast and the lookup assume CanTranslate returned true. Any other exception type
            // throws InvalidCastException, and a code not in the table throws
            // KeyNotFoundException.
            int errorCode = ((SfpAalException)error).ErrorCode;
            string message = _messageForErrorCode[errorCode];
            var instrumentErrorInformation = new ErrorInformation(title, message, string.Empty);

            return instrumentErrorInformation;
        }

        /// <summary>
        /// Holds one code; adding a pair here extends both CanTranslate and TranslateError.
        /// </summary>
        private static readonly IReadOnlyDictionary<int, string> _messageForErrorCode = new Dictionary<int, string>()
        {
            {-20140, Strings.SFPAALError_LogSweepsMustBeNonZero}
        };
    }
}
