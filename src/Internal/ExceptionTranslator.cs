using System;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.AALCSharpWrapper;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// This builds displayable error details and selects a translator based on the exception's
    /// type.
    /// </summary>
    static class ExceptionTranslator
    {
        /// <summary>
        /// Translation that is used for an exception that has no more specific translation.
        /// </summary>
        /// <param name="e">Generic exception</param>
        /// <param name="title">Title of the error to display.</param>
        /// <param name="instrumentErrorInformation">Instrument information of error</param>
        /// <returns>An instance of IErrorInformation, containing the title, the message and the formatted exception</returns>
        public static IErrorInformation TranslateGenericException(Exception e, string title, IInstrumentInformation instrumentErrorInformation)
        {
            return new ErrorInformation(
                title,
                e.Message,
                ExceptionUtility.FormatExceptionAsString(e, ExceptionUtility.StackTraceFormatter));
        }

        /// <summary>
        /// Gets the default exception translator for the specific type of exception.
        /// </summary>
        public static IExceptionTranslator GetDefaultExceptionTranslatorForException(Exception e)
        {
            // The exception is flattened first, so an SfpAalException that has been wrapped is
            // still matched.
            var coreException = NotificationFactory.FlattenException(e);
            if (coreException is SfpAalException)
            {
                return new SfpAalExceptionErrorTranslator();
            }
            return new BaseInstrumentExceptionTranslator();
        }
    }
}
