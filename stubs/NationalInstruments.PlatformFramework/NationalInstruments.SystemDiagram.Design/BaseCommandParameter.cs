// Stand-in for NationalInstruments.SystemDiagram.Design.BaseCommandParameter of the host's UI shell: a command parameter carrying services.
using System.Collections.Generic;

namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// A command parameter that carries services for the command.
    /// </summary>
    public class BaseCommandParameter
    {
        private readonly List<object> _services = new List<object>();

        /// <summary>Attaches a service.</summary>
        public void AttachService(object service) => _services.Add(service);
    }
}
