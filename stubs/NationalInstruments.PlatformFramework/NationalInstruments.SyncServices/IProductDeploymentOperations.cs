// Stand-in for NationalInstruments.SyncServices.IProductDeploymentOperations of the host: the operations of hardware products.
using System;
using System.Threading.Tasks;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SyncServices
{
    /// <summary>
    /// The operations that can be run on hardware products.
    /// </summary>
    public interface IProductDeploymentOperations
    {
        /// <summary>Gets the operation that calibrates a device against its internal reference.</summary>
        Func<ISystemModelContent, Task<DeploymentResult>> SelfCalibrate { get; }

        /// <summary>Gets the operation that reads a device's calibration data into its properties.</summary>
        Func<ISystemModelContent, Task<DeploymentResult>> ReadCalibrationData { get; }
    }
}
