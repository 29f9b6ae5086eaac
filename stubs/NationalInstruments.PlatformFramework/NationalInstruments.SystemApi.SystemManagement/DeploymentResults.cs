// Stand-in for the deployment results of NationalInstruments.SystemApi.SystemManagement of the maker's system API.
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SystemApi.SystemManagement
{
    /// <summary>
    /// The outcome of a firmware operation.
    /// </summary>
    public class FirmwareDeploymentResult : DeploymentResult
    {
        /// <summary>
        /// Creates a result with the given status and message.
        /// </summary>
        public FirmwareDeploymentResult(int statusCode, string message)
            : base(statusCode, message)
        {
        }
    }

    /// <summary>
    /// The outcome of creating an item.
    /// </summary>
    public class SystemApiCreationDeploymentResult : DeploymentResult
    {
        /// <summary>
        /// Creates a result with the given status and message.
        /// </summary>
        public SystemApiCreationDeploymentResult(int statusCode, string message)
            : base(statusCode, message)
        {
        }
    }

    /// <summary>
    /// The outcome of saving a change of an item.
    /// </summary>
    public class ResourceChangeDeploymentResult : DeploymentResult
    {
        /// <summary>
        /// Creates a result with the given status and message.
        /// </summary>
        public ResourceChangeDeploymentResult(int statusCode, string message)
            : base(statusCode, message)
        {
        }
    }
}
