// Stand-in for the host's target scope service: the scope of a target of the project, offered by the target's envoy.
using NationalInstruments.Linking;

namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>
    /// The scope of a target of the project.
    /// </summary>
    public class TargetScopeService : IQualifiedScopeService
    {
        /// <summary>Creates the scope of the target whose envoy is given.</summary>
        public TargetScopeService(Envoy envoy, bool isDevSystem)
        {
            Envoy = envoy;
            IsDevSystem = isDevSystem;
        }

        /// <inheritdoc />
        public Envoy Envoy { get; }

        /// <summary>Gets whether the target is the development system itself, whose hardware discovery finds live.</summary>
        public bool IsDevSystem { get; }
    }
}
