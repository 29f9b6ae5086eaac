// Stand-in for NationalInstruments.SystemModel.Envoys.EnvoyManagementUtilities of the host's system model.
using System.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.SystemModel.Envoys
{
    /// <summary>
    /// Finds the system model parts of the project.
    /// </summary>
    public static class EnvoyManagementUtilities
    {
        /// <summary>
        /// Gets the system model that the envoy offers, or null.
        /// </summary>
        public static SystemModelFacade FindSystemModelFacade(Envoy envoy)
        {
            return envoy.QueryService<SystemModelFacade>().FirstOrDefault();
        }

        /// <summary>
        /// Gets the definition of the project's system diagram.
        /// </summary>
        public static Element FindSystemDiagramDefinition(Project project)
        {
            return project.SystemDiagramDefinition;
        }
    }
}
