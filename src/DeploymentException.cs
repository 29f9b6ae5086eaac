using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Exception thrown when deployment fails.
    /// </summary>
    public class DeploymentException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentException" /> class.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Inner exception.</param>
        public DeploymentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
