/*
 * Base for the read-only wrappers: it holds one ViewModelAttribute<T> and answers
 * IReadOnlyViewModelAttribute members either by forwarding to it or with fixed answers (ReadOnly
 * access, not inline editable, not pending, not in multiselect). The LiveUpdate,
 * ColumnGroupingName, ColumnWeight and ShowInTable setters write through, so changing them here
 * changes the shared wrapped object. Both public Create methods build a fresh list with Access and
 * Available, then let the subclass add its own properties.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>Wraps a <see cref="ViewModelAttribute{T}" /> to provide the <see cref="IReadOnlyViewModelAttribute" /> properties.</summary>
    internal abstract class ReadOnlyViewModelAttribute<T> : BaseViewModel, IReadOnlyViewModelAttribute
    {
        /// <summary>
        /// Called once for each list that CollectViewModelAttributeActionLists builds, after Access
        /// and Available are added; implementations add their own type's properties to that same
        /// list.
        /// </summary>
        protected abstract void CollectViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeNotificationList);

        /// <summary>Constructor</summary>
        /// <param name="attribute">The <see cref="ViewModelAttribute{ViewModelAttributeBaseType}" /> that contains the data to be displayed in the grid.</param>
        public ReadOnlyViewModelAttribute(ViewModelAttribute<T> attribute)
        {
            // Must be assigned first, because the ColumnWeight and ShowInTable setters on the next
            // lines forward to this object.
            ViewModelAttribute = attribute;
            // Both setters write through, so creating a wrapper sets the wrapped attribute's
            // column weight to 0.5 and turns its ShowInTable on, replacing the values it held.
            ColumnWeight = 0.5;
            ShowInTable = true;

            // Read once here and kept, not forwarded on each access. If the wrapped attribute
            // later returns a different options object, this wrapper still returns the first one.
            ViewModelAttributeOptions = attribute.ViewModelAttributeOptions;
        }

        /// <inheritdoc />
        public ViewModelAttribute<T> ViewModelAttribute { get; }

        /// <inheritdoc />
        public AttributeAccess Access
        {
            get { return AttributeAccess.ReadOnly; }
        }

        /// <inheritdoc />
        public bool IsCellInlineEditable
        {
            get { return false; }
        }

        /// <inheritdoc />
        public bool ParticipatesInMultiselect
        {
            get
            {
                return false;
            }
            set
            {
                // Throws on any assignment, even of false.
                throw new NotImplementedException(
                    "Cannot set ParticipatesInMultiselect for ReadOnly attribute. This value is always false.");
            }
        }

        /// <inheritdoc />
        public bool Pending
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc />
        public IGroupViewModelAttribute Parent
        {
            get
            {
                return ViewModelAttribute.Parent;
            }
        }

        /// <inheritdoc />
        public bool LiveUpdate
        {
            get
            {
                return ViewModelAttribute.LiveUpdate;
            }
            set
            {
                // Writes through, so live updating is switched on the wrapped attribute itself and
                // affects every other user of that object.
                ViewModelAttribute.LiveUpdate = value;
            }
        }

        /// <inheritdoc />
        public string FullyQualifiedName
        {
            get { return ViewModelAttribute.FullyQualifiedName; }
        }

        /// <inheritdoc />
        public string ColumnGroupingName
        {
            get { return ViewModelAttribute.ColumnGroupingName; }
            set { ViewModelAttribute.ColumnGroupingName = value; }
        }

        /// <inheritdoc />
        public bool Available
        {
            get { return ViewModelAttribute.Available; }
        }

        /// <inheritdoc />
        public IHelpSource HelpSource
        {
            get { return ViewModelAttribute.HelpSource; }
        }

        /// <inheritdoc />
        public string Name
        {
            get { return ViewModelAttribute.Name; }
        }

        /// <inheritdoc />
        public Type ValueType
        {
            get { return ViewModelAttribute.ValueType; }
        }

        /// <inheritdoc />
        public ViewModelAttributeOptions ViewModelAttributeOptions { get; }

        /// <inheritdoc />
        public object CurrentValueAsObject
        {
            get { return ViewModelAttribute.CurrentValueAsObject; }
            set { throw new NotImplementedException(); }
        }

        /// <inheritdoc />
        public string DisplayString
        {
            get { return ViewModelAttribute.DisplayString; }
        }

        /// <inheritdoc />
        public double ColumnWeight
        {
            get
            {
                return ViewModelAttribute.ColumnWeight;
            }
            set
            {
                ViewModelAttribute.ColumnWeight = value;
            }
        }

        /// <inheritdoc />
        public bool ShowInTable
        {
            get
            {
                return ViewModelAttribute.ShowInTable;
            }
            set
            {
                ViewModelAttribute.ShowInTable = value;
            }
        }

        /// <inheritdoc />
        public IEnumerable<IViewModelAttributeActionList> CreateViewModelAttributeActionLists()
        {
            // Each call creates a new list bound to NotifyPropertyChanged; the throttled variant
            // below differs only in the callback it binds.
            IViewModelAttributeActionList viewModelAttributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            return CollectViewModelAttributeActionLists(viewModelAttributeActionList);
        }

        /// <inheritdoc />
        public IEnumerable<IViewModelAttributeActionList> CreateThrottledViewModelAttributeActionLists()
        {
            // Same build as above, but the list is bound to ThrottledNotifyPropertyChanged.
            IViewModelAttributeActionList viewModelAttributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(ThrottledNotifyPropertyChanged);
            return CollectViewModelAttributeActionLists(viewModelAttributeActionList);
        }

        /// <inheritdoc />
        public IEnumerable<IAttribute> GetModelAttributes()
        {
            return ViewModelAttribute.GetModelAttributes();
        }

        private IEnumerable<IViewModelAttributeActionList> CollectViewModelAttributeActionLists(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // Important changes to these Properties or PropertyNames will require
            // an explicit implementation of CollectViewModelAttributeNotificationLists
            // to avoid NotSupportedExceptions on Fuse.
            viewModelAttributeActionList.Add(
                this,
                () => Access);
            viewModelAttributeActionList.Add(
                this,
                () => Available);

            // Subclass entries follow the two shared ones, so each list holds Access, then
            // Available, then the type-specific properties.
            CollectViewModelAttributeActionList(viewModelAttributeActionList);

            // Wrapped in a one-element list to match the enumerable return type of both public
            // methods.
            return new List<IViewModelAttributeActionList> { viewModelAttributeActionList };
        }
    }
}
