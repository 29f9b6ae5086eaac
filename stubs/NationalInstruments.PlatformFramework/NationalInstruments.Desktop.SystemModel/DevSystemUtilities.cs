// Stand-in for NationalInstruments.Desktop.SystemModel.DevSystemUtilities of the host's system model.
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.Desktop.SystemModel
{
    /// <summary>
    /// Tells the development system's target from the others.
    /// </summary>
    public static class DevSystemUtilities
    {
        /// <summary>
        /// Gets whether the target scope is that of the development system.
        /// </summary>
        public static bool IsDevSystemTarget(TargetScopeService target)
        {
            return target != null && target.IsDevSystem;
        }
    }
}
