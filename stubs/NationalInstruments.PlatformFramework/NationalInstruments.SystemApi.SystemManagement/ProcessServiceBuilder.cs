// Stand-in for the process service builders of NationalInstruments.SystemApi.SystemManagement of the maker's system API.
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.SystemApi.SystemManagement
{
    /// <summary>
    /// Registers services for the processes of a system model namespace.
    /// </summary>
    public interface IProcessServiceBuilder
    {
        /// <summary>
        /// Registers the services with the helper.
        /// </summary>
        void Build(IProcessServiceBuilderHelper helper);
    }

    /// <summary>
    /// What a process service builder registers its services with.
    /// </summary>
    public interface IProcessServiceBuilderHelper
    {
        /// <summary>
        /// Registers the service for content of the kind.
        /// </summary>
        void RegisterService(Type kind, object service);
    }

    /// <summary>
    /// Exports a <see cref="IProcessServiceBuilder"/> for a system model namespace.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ProcessServiceBuilderAttribute : ExportAttribute
    {
        /// <summary>
        /// Exports the builder for the namespace.
        /// </summary>
        public ProcessServiceBuilderAttribute(string namespaceName)
            : base(typeof(IProcessServiceBuilder))
        {
        }
    }

    /// <summary>
    /// Registers the services of a kind of content.
    /// </summary>
    public static class SystemApiKindServiceUtilities
    {
        /// <summary>
        /// Registers the resource change service for content of the kind <typeparamref name="TKind"/>.
        /// </summary>
        public static void RegisterSystemApiResourceChangeService<TKind>(IProcessServiceBuilderHelper helper, SystemApiResourceChangeService service)
        {
            helper.RegisterService(typeof(TKind), service);
        }
    }
}
