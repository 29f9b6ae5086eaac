// Stand-in for NationalInstruments.Utilities.NamespaceSchema of the host's source model persistence.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace NationalInstruments.Utilities
{
    /// <summary>
    /// Describes an XML namespace of saved files: its name, its version, the oldest version still read, and the
    /// mutations that bring older files up to date.
    /// </summary>
    public abstract class NamespaceSchema
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NamespaceSchema"/> class.
        /// </summary>
        /// <param name="assembly">The assembly that defines the namespace.</param>
        protected NamespaceSchema(Assembly assembly)
        {
        }

        /// <summary>
        /// Gets or sets the current version of the namespace.
        /// </summary>
        public Version Version { get; protected set; }

        /// <summary>
        /// Gets or sets the oldest version that files may have and still be read.
        /// </summary>
        public Version OldestCompatibleVersion { get; protected set; }

        /// <summary>
        /// Gets the name of the feature set the namespace belongs to.
        /// </summary>
        public abstract string FeatureSetName { get; }

        /// <summary>
        /// Gets the name of the namespace.
        /// </summary>
        public abstract string NamespaceName { get; }

        /// <summary>
        /// Gets the mutations that update files of older versions.
        /// </summary>
        public abstract IEnumerable<IXmlMutation> Mutations { get; }
    }
}
