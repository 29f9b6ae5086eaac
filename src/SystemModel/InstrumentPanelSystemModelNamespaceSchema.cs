using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using Foundation;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Utilities;

namespace NationalInstruments.InstrumentFramework.SystemModel
{
    // NOTE: CR 746004
#pragma warning disable 618
    /// <summary>
    /// Namespace containing APIs that define the instrument panel.
    /// </summary>
    [ParsableNamespaceSchema(ParsableNamespaceName, CurrentVersion)]
    [PreserveAttribute(AllMembers = true)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class InstrumentPanelSystemModelNamespaceSchema : NamespaceSchema
    {
        /// <summary>
        /// The name of this namespace.
        /// </summary>
        public const string ParsableNamespaceName = "http://www.ni.com/InstrumentFramework/SystemModel";

        /// <summary>
        /// XML namespace associated with this namespace schema
        /// </summary>
        public static readonly System.Xml.Linq.XNamespace XmlNamespace
            = System.Xml.Linq.XNamespace.Get(ParsableNamespaceName);

        /// <summary>
        /// <c>Version</c> of this <c>NamespaceSchema</c>.
        /// </summary>
        private const string CurrentVersion = "1.0.0f0";

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentPanelSystemModelNamespaceSchema"/> class.
        /// </summary>
        public InstrumentPanelSystemModelNamespaceSchema()
            : base(Assembly.GetExecutingAssembly())
        {
            // Version comes from the same constant passed to the ParsableNamespaceSchema
            // attribute, keeping the declared and runtime versions identical.
            Version = VersionExtensions.Parse(CurrentVersion);
            // Files saved with a namespace version older than this are treated as incompatible;
            // with no mutations defined, every version from here up to CurrentVersion must be
            // readable without XML changes.
            OldestCompatibleVersion = VersionExtensions.Parse("1.0.0d0");
        }

        /// <inheritdoc/>
        public override string FeatureSetName => Strings.InstrumentPanelSystemModelFeatureSetName;

        /// <inheritdoc/>
        public override string NamespaceName => ParsableNamespaceName;

        /// <inheritdoc/>
        public override IEnumerable<IXmlMutation> Mutations => Enumerable.Empty<IXmlMutation>();
    }
}
