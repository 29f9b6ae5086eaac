using NationalInstruments.SourceModel;
using System;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Specifies a link to an associated document in the documentation system.
    /// This allows F1 help to be shown for a particular class or property.
    /// </summary>
    public class HelpSource : IHelpSource
    {
        private const string DefaultDomain = "NI.InstrumentFramework";
        private const string DefaultIdentifier = "unsupported";
        private const ISystemModelContent DefaultSystemModelContent = null;

        /// <summary>
        /// Creates a new instance of a HelpSource that uses the default domain and unsupported identifier.
        /// </summary>
        public HelpSource() : this(DefaultDomain, DefaultIdentifier) { }

        /// <summary>
        /// Creates a new instance of a HelpSource that uses the default domain and the provided identifier.
        /// </summary>
        /// <param name="identifier">The identifier of the HelpSource</param>
        public HelpSource(string identifier) : this(DefaultDomain, identifier) { }

        /// <summary>
        /// Creates a new instance of a HelpSource that uses the provided domain and identifier.
        /// </summary>
        /// <param name="domain">The domain of the HelpSource</param>
        /// <param name="identifier">The identifier of the HelpSource</param>
        public HelpSource(string domain, string identifier) 
        {
            Domain = domain;
            Identifier = identifier;
            SystemModelContent = DefaultSystemModelContent;
        }

        /// <summary>
        /// Creates a new instance of a HelpSource that determines the help topic
        /// id by applying information about <paramref name="parent"/> onto <paramref name="identifier"/>
        /// </summary>
        /// <param name="parent">The object that the HelpSource belongs to.</param>
        /// <param name="identifier">The identifier of the HelpSource.</param>
        public HelpSource(object parent, string identifier)
        {
            Domain = DefaultDomain;
            // The parent's namespace is added to the identifier, so help topics are looked up per
            // instrument. parent must not be null.
            Identifier = CustomizeIdentifierForType(parent.GetType(), identifier);
            SystemModelContent = DefaultSystemModelContent;
        }

        /// <summary>
        /// Extension code uses this establish a link between
        /// a help source key registered with objects in HLL attributes
        /// and a system model content.
        /// </summary>
        /// <param name="systemModelContent">System Model Content that the help source refers to.</param>
        public HelpSource(ISystemModelContent systemModelContent)
        {
            // The domain and identifier are set to the defaults; only the system model content
            // identifies the topic.
            UpdateHelpSource(systemModelContent);
        }

        /// <summary>
        /// Gets the domain of the HelpSource.
        /// </summary>
        public string Domain { get; private set; }

        /// <summary>
        /// Gets the identifier of the HelpSource.
        /// </summary>
        public string Identifier { get; private set; }

        /// <summary>
        /// Gets the SystemModelContent for this HelpSource.
        /// </summary>
        public ISystemModelContent SystemModelContent { get; private set; }

        /// <summary>
        /// Helps identify where help is specific to a given instrument. This is important when
        /// we have multiple assemblies that each have their own knowledgebase of topics (eg a common knowledgebase
        /// and an instrument-specific knowledgebase).
        /// 
        /// This function takes the namespace of the specified type, removes the common component with the instrument framework,
        /// and then prepends it to the passed in help topic identifier.  (eg "fgen.pulse, where pulse is the identifier passed in).
        /// </summary>
        /// <param name="type">Specify the type of hte class that needs help. This is usually the this pointer when constructing help sources for extension code.</param>
        /// <param name="identifier">The identifier for a class or attribute, within the help system.</param>
        /// <returns></returns>
        public static string CustomizeIdentifierForType(Type type, string identifier)
        {
            var instrumentSpecificPrefix = type.Namespace;
            var commonNamespaceLength = "NationalInstruments.InstrumentFramework".Length;
            // The extra +1 skips the dot after the common prefix. For example,
            // "NationalInstruments.InstrumentFramework.Fgen" with "pulse" gives "Fgen.pulse". The
            // prefix itself is not checked, so any namespace longer than it is cut at the same
            // point.
            if (instrumentSpecificPrefix.Length > commonNamespaceLength)
            {		// remove the part of the namespace that matches the instrument framework knowledge base in common
                // usually we end up with just a module name. (eg "fgen", "dmm", "sco", etc.)
                return string.Concat(instrumentSpecificPrefix.AsSpan(commonNamespaceLength + 1), ".", identifier);
            }
            else
            {	
                return identifier;
            }
        }

        /// <summary>
        /// Extension code uses this establish a link between
        /// a help source key registered with objects in HLL attributes
        /// and a system model content.
        /// </summary>
        /// <param name="systemModelContent">System Model Content that the help source refers to.</param>
        public void UpdateHelpSource(ISystemModelContent systemModelContent)
        {
            SystemModelContent = systemModelContent;
            Domain = DefaultDomain;
            Identifier = DefaultIdentifier;
        }

        /// <summary>
        /// Changes the identifier for this instance of HelpSource.
        /// </summary>
        /// <param name="identifier">The new identifier to update to</param>
        public void UpdateIdentifier(string identifier)
        {
            Identifier = identifier;
        }

        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        /// <returns>An <see cref="IHelpSource"/> instance that can be changed independently of the original.</returns>
        public IHelpSource Clone()
        {
            // The copy shares the same system model content reference but can have its identifier
            // changed separately.
            return new HelpSource()
            {
                SystemModelContent = this.SystemModelContent,
                Domain = this.Domain,
                Identifier = this.Identifier
            };
        }

        /// <summary>
        /// Compares two IHelpSource instances and determines if they are equivalent
        /// in value based on their SystemModelContent, Domain, and Identifier.
        /// </summary>
        /// <param name="first">The first IHelpSource.</param>
        /// <param name="second">The second IHelpSource.</param>
        /// <returns>True if both IHelpSources have an equivalent SystemModelContent, Domain, and Identifier, false if there's a discrepancy.</returns>
        public static bool Equals(IHelpSource first, IHelpSource second)
        {
            // References are compared first, so two nulls are equal. If only one argument is null,
            // the call throws.
            return first == second || (first.SystemModelContent == second.SystemModelContent && first.Domain == second.Domain && first.Identifier == second.Identifier);
        }
    }
}
