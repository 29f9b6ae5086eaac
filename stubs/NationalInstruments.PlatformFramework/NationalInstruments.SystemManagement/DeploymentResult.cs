// Stand-in for NationalInstruments.SystemManagement.DeploymentResult of the host's hardware discovery service: a plain stand-in.
namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// The outcome of an operation on hardware, such as a self-calibration.
    /// </summary>
    public class DeploymentResult
    {
        /// <summary>Creates the result with its status code.</summary>
        public DeploymentResult(int statusCode)
        {
            StatusCode = statusCode;
        }

        /// <summary>Zero for success, negative for an error, positive for a warning.</summary>
        public int StatusCode { get; }

        /// <summary>Whether the status code tells of an error.</summary>
        public static bool StatusFailed(int statusCode) => statusCode < 0;
    }
}
