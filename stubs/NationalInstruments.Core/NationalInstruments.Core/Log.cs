// Stand-in for NationalInstruments.Core.Log of the maker's core assembly: writes to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Reports errors and failed assertions to the trace listeners.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Reports the message when the condition does not hold.
        /// </summary>
        public static void Assert(uint id, bool condition, string message)
        {
            if (!condition)
            {
                Trace.TraceError("Assertion {0} failed: {1}", id, message);
            }
        }

        /// <summary>
        /// Logs an error with the exception that caused it.
        /// </summary>
        public static void LogError(int id, Exception exception, string message)
        {
            Trace.TraceError("{0} ({1}): {2}", message, id, exception);
        }

        /// <summary>
        /// Reports an error.
        /// </summary>
        public static void ReportError(string message)
        {
            ReportError(0u, message);
        }

        /// <summary>
        /// Reports an error with its identifier.
        /// </summary>
        public static void ReportError(uint id, string message)
        {
            Trace.TraceError("{0} ({1})", message, id);
        }

        /// <summary>
        /// Reports an internal error.
        /// </summary>
        public static void ReportErrorInternal(string message)
        {
            ReportErrorInternal(0, message);
        }

        /// <summary>
        /// Reports an internal error with its identifier.
        /// </summary>
        public static void ReportErrorInternal(int id, string message)
        {
            Trace.TraceError("{0} ({1})", message, id);
        }

        /// <summary>
        /// Reports an internal error with the exception that caused it.
        /// </summary>
        public static void ReportErrorInternal(int id, Exception exception, string message)
        {
            LogError(id, exception, message);
        }
    }
}
