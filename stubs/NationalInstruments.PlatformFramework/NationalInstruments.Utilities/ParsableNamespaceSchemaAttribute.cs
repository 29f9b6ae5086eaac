// Stand-in for NationalInstruments.Utilities.ParsableNamespaceSchemaAttribute of the host's source model persistence: a MEF export of the schema.
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.Utilities
{
    /// <summary>
    /// Exports a <see cref="NamespaceSchema"/> with the name and version of its namespace.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ParsableNamespaceSchemaAttribute : ExportAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParsableNamespaceSchemaAttribute"/> class.
        /// </summary>
        public ParsableNamespaceSchemaAttribute(string namespaceName, string version)
            : base(typeof(NamespaceSchema))
        {
            NamespaceName = namespaceName;
            Version = version;
        }

        /// <summary>
        /// Gets the name of the namespace.
        /// </summary>
        public string NamespaceName { get; }

        /// <summary>
        /// Gets the version of the namespace.
        /// </summary>
        public string Version { get; }
    }
}
