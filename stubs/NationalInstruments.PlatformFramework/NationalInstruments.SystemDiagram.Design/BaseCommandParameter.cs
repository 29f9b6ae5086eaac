// Stand-in for NationalInstruments.SystemDiagram.Design.BaseCommandParameter of the host's UI shell: a command parameter carrying services.
namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// A command parameter that carries services for the command.
    /// </summary>
    public class BaseCommandParameter
    {
        /// <summary>Attaches a service; the stand-in host's commands use none, so it is not kept.</summary>
        public void AttachService(object service)
        {
        }
    }
}
