// Stand-in for NationalInstruments.SourceModel.Envoys.TargetScopeServiceHelpers of the host's project model.
using System.Linq;

namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>
    /// Finds the target scope an item of the project belongs to.
    /// </summary>
    public static class TargetScopeServiceHelpers
    {
        /// <summary>
        /// Gets the scope of the target that owns the envoy: its own, or that of the nearest owner that has one; null if none does.
        /// </summary>
        public static TargetScopeService GetOwningTrueTargetScope(Envoy envoy)
        {
            for (var owner = envoy; owner != null; owner = owner.Owner)
            {
                var scope = owner.QueryService<TargetScopeService>().FirstOrDefault();
                if (scope != null)
                {
                    return scope;
                }
            }

            return null;
        }
    }
}
