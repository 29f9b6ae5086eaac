using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal static class ExceptionUtility
    {
        public delegate String ExceptionFormatter(Exception e);

        /// <summary>
        /// StackTraceFormatter gives the quoted, trimmed message followed by the stack trace.
        /// </summary>
        public static ExceptionFormatter StackTraceFormatter
        {
            get { return StackTraceFormatterImplementation; }
        }

        /// <summary>
        /// Format the exception correctly depending on its type, and using the formatter given.
        /// </summary>
        /// <param name="e">Exception</param>
        /// <param name="formatter">Instructions on how to format the exception into a string</param>
        public static String FormatExceptionAsString(Exception e, ExceptionFormatter formatter)
        {
            // An AggregateException is formatted as the list of its flattened inner exceptions.
            if (e is AggregateException)
            {
                return FormatAggregateExceptionAsString((AggregateException)e, formatter);
            }

            return formatter(e);
        }

        private static String StackTraceFormatterImplementation(Exception e)
        {
            return string.Format("\"{0}\"\n{1}", e.Message.Trim(), e.StackTrace);
        }

        private static String FormatAggregateExceptionAsString(AggregateException aggregateException, ExceptionFormatter formatter)
        {
            var exceptionStrings = new List<string>();
            // Nested aggregates are flattened so that each leaf exception is formatted once. The
            // results are joined with blank lines.
            foreach (var ex in aggregateException.Flatten().InnerExceptions)
            {
                var str = formatter(ex);
                exceptionStrings.Add(str);
            }
            return string.Join("\n\n", exceptionStrings);
        }
    }
}
