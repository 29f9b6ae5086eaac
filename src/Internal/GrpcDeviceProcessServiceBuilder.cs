/*
 * Registers, for HardwareKind, a resource-change service that records on discovered content which
 * gRPC device server it came from. The service writes no resource changes into property bags and
 * supports no change mode for deployment, so its only effect is in UpdateContentFromBag.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.ComponentModel.Composition;

namespace NationalInstruments.InstrumentFramework.Internal
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ProcessServiceBuilder("http://www.ni.com/SystemDesigner/SystemModel")]
    internal sealed class GrpcDeviceProcessServiceBuilder : IProcessServiceBuilder
    {
        public void Build(IProcessServiceBuilderHelper helper)
        {
            var service = new GrpcDeviceSystemApiResourceChangeService();
            SystemApiKindServiceUtilities.RegisterSystemApiResourceChangeService<HardwareKind>(helper, service);
        }

        private sealed class GrpcDeviceSystemApiResourceChangeService : SystemApiResourceChangeService
        {
            /// <summary>
            /// Left empty, so no change descriptor alters the bag.
            /// </summary>
            protected override void ApplyChangeToBag(
                ISystemApiBackEnd backEnd,
                ResourceChangeDescriptor changeDescriptor,
                PropertyBag bag,
                IResourceChangeContext context)
            {
            }

            protected override bool SupportsChangeModeForDeployment(ResourceChangeMode mode)
            {
                // Every change mode is refused for deployment.
                return false;
            }

            protected override void UpdateContentFromBag(
                ISystemApiBackEnd backEnd,
                ISystemModelContent content,
                IReadOnlyPropertyBag bag,
                IDiscoveryModificationContext context)
            {
                // Only content from a GrpcDeviceServerDiscoveryBackEnd gets its server identifier
                // stored under GrpcDeviceServerIdentifier; content from other back ends is left as
                // it is.
                if (backEnd is GrpcDeviceServerDiscoveryBackEnd grpcServerBackEnd)
                {
                    context.SetValue(content, InstrumentFrameworkDeviceSymbols.GrpcDeviceServerIdentifier, grpcServerBackEnd.Server);
                }
            }
        }
    }
}
