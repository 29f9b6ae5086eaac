// Stand-in for NationalInstruments.SyncServices.IDeploymentManager of the host: runs operations on hardware.
using System;
using System.Threading.Tasks;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SyncServices
{
    /// <summary>
    /// Runs deployment operations on hardware.
    /// </summary>
    public interface IDeploymentManager
    {
        /// <summary>
        /// Runs the operation on the hardware.
        /// </summary>
        Task<DeploymentResult> ExecuteAsync(Func<ISystemModelContent, Task<DeploymentResult>> operation, ISystemModelContent content);
    }
}
