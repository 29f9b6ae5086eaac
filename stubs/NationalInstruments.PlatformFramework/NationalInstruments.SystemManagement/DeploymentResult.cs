// Stand-in for NationalInstruments.SystemManagement.DeploymentResult of the host's hardware discovery.
namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// The outcome of an operation on a device: 0 is success, a negative status an error, a positive one a warning.
    /// </summary>
    public class DeploymentResult
    {
        /// <summary>
        /// Creates a result with the given status and message.
        /// </summary>
        public DeploymentResult(int statusCode, string message)
        {
            StatusCode = statusCode;
            Message = message;
        }

        /// <summary>
        /// Gets the status code.
        /// </summary>
        public int StatusCode { get; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Gets whether the status code is an error.
        /// </summary>
        public static bool StatusFailed(int statusCode)
        {
            return statusCode < 0;
        }
    }
}
