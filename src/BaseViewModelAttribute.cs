/*
 * Abstract base for attribute view models that sit in a tree of group parents and derive a dotted,
 * root-first name from that chain. The name is built once on first read and reused as the default
 * column grouping. Value, access, help and action-list members are left abstract for derived
 * classes to supply.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This is the base class for all attribute-based view model classes in the framework, and will be the
    /// abstraction that will be used by UI layer.
    /// </summary>
    public abstract class BaseViewModelAttribute : BaseViewModel, IViewModelAttribute, IViewModelAttributeActionListProvider
    {
        #region Properties

        public IGroupViewModelAttribute Parent { get; }

        public string FullyQualifiedName
        {
            get
            {
                // Built once on first read and cached in _fullyQualifiedName, so later reads skip
                // the walk up the parent chain.
                if (_fullyQualifiedName == null)
                {
                    var current = Parent;
                    _fullyQualifiedName = Name;
                    while (current != null)
                    {
                        // Each ancestor's name and a dot are prepended at index 0, so the root
                        // ends up first. For example, "Level" under "Channel" under "Output"
                        // becomes "Output.Channel.Level".
                        _fullyQualifiedName = _fullyQualifiedName.Insert(StartIndex, current.Name + Separator);
                        current = current.Parent;
                    }
                }

                return _fullyQualifiedName;
            }
        }

        public string Name { get; }
        public string ColumnGroupingName { get; set; }
        public bool ShowInTable { get; set; }

        #endregion Properties

        #region IViewModelAttribute Interface

        public abstract bool Pending { get; protected set; }
        public abstract AttributeAccess Access { get; }
        public abstract bool IsCellInlineEditable { get; }
        public abstract bool Available { get; }
        public abstract IHelpSource HelpSource { get; }
        public abstract bool ParticipatesInMultiselect { get; set; }
        public abstract bool LiveUpdate { get; set; }
        public abstract double ColumnWeight { get; set; }
        public abstract object CurrentValueAsObject { get; set; }
        public abstract string DisplayString { get; }
        public abstract System.Type ValueType { get; }
        public abstract ViewModelAttributeOptions ViewModelAttributeOptions { get; }

        #endregion IViewModelAttribute Interface

        /// <inheritdoc />
        public abstract IEnumerable<IViewModelAttributeActionList> CreateViewModelAttributeActionLists();

        /// <inheritdoc />
        public abstract IEnumerable<IViewModelAttributeActionList> CreateThrottledViewModelAttributeActionLists();

        public abstract IEnumerable<IAttribute> GetModelAttributes();

        protected BaseViewModelAttribute(string name, IGroupViewModelAttribute parent)
        {
            Name = name;
            Parent = parent;
            ShowInTable = true;
            // Must run after Name and Parent are assigned, because this first read of
            // FullyQualifiedName builds and caches the name from them.
            ColumnGroupingName = FullyQualifiedName;
        }

        private const string Separator = ".";
        private const int StartIndex = 0;
        private string _fullyQualifiedName;
    }
}
