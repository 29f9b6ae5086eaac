using NationalInstruments.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A base view model attribute that is intended to allow developers to store related view model attributes.
    /// </summary>
    internal class GroupViewModelAttribute : BaseViewModelAttribute, IGroupViewModelAttribute
    {
        private readonly IHelpSource _helpSource;
        /// <summary>
        /// Stays null until the Children setter runs; members that enumerate Children assume it has
        /// been assigned.
        /// </summary>
        private IEnumerable<IViewModelAttribute>? _children;

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupViewModelAttribute"/> class.
		/// </summary>
		/// <param name="isDefault">A value indicating if the group is a default group.</param>
		/// <param name="isDocumentation">A value indicating if the group is for documentation.</param>
		/// <param name="name">The name of the group.</param>
		/// <param name="parent">The parent of the group.</param>
		/// <param name="helpSource">A help source, which when not null is called when this view model attribute's GetHelpText method is called.</param>
		public GroupViewModelAttribute(bool isDefault, bool isDocumentation, string name, IGroupViewModelAttribute? parent, IHelpSource? helpSource)
			: base(name, parent)
		{
			IsDefault = isDefault;
			IsDocumentation = isDocumentation;
			// A group never has pending operations of its own; Pending is fixed at false here and
			// nothing in this class sets it again.
			Pending = false;
			_helpSource = helpSource;
		}

		/// <summary>
		/// Gets or sets the attributes that are in the group.
		/// </summary>
		/// <value>
		/// The attributes that are in the group.
		/// </value>
		public IEnumerable<IViewModelAttribute> Children
		{
			get => _children;
			set
			{
				// Validation runs before the field is assigned, so a derived override that throws
				// leaves the previous children in place.
				ValidateChildren(value);
				_children = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the group is created by default.
		/// </summary>
		/// <value>
		///   <c>true</c> if the group is created by default; otherwise, <c>false</c>.
		/// </value>
		public bool IsDefault { get; }

		/// <summary>
		/// Gets a value indicating whether this group is for documentation.
		/// </summary>
		/// <value>
		///   <c>true</c> if this group is for documentation; otherwise, <c>false</c>.
		/// </value>
		public bool IsDocumentation { get; }

        /// <summary>
        /// Gets a value indicating whether the view model attribute can be inline edited in a cell.
        /// </summary>
        /// <value>
        /// A value indicating whether the view model attribute can be inline edited in a cell.
        /// </value>
        public override bool IsCellInlineEditable => false;

		/// <summary>
		/// Gets a value indicating if it is available in the device.
		/// </summary>
		/// <value>
		///   <c>true</c> if this attribute is available in the device; otherwise, <c>false</c>.
		/// </value>
		public override bool Available
		{
			// Availability is derived entirely from the children, so a group with no children is
			// never available, and reading this before Children is set throws because the backing
			// field is still null.
			get { return Children.Any(viewModelAttribute => viewModelAttribute.Available); }
		}

        /// <summary>
        /// Gets the help source associated with the view model attribute.
        /// </summary>
        /// <value>
        /// The help source associated with the view model attribute.
        /// </value>
        public override IHelpSource? HelpSource => _helpSource;

		/// <summary>
		/// Gets the current user read write access to the attribute.
		/// </summary>
		/// <value>
		/// The current user read write access to the attribute.
		/// </value>
		public override AttributeAccess Access => AttributeAccess.ReadOnly;

		/// <summary>
		/// Gets a value indicating whether the view model attribute has pending operations.
		/// </summary>
		/// <value>
		/// A value indicating whether the view model attribute has pending operations.
		/// </value>
		public override bool Pending { get; protected set; }

        /// <summary>
        /// Gets the type of value.
        /// </summary>
        /// <value>
        /// The type of value.
        /// </value>
        public override Type? ValueType => null;

        /// <summary>
        /// Gets or sets the current value as an object.
        /// </summary>
        /// <value>
        /// The current value as an object.
        /// </value>
        public override object? CurrentValueAsObject
		{
			// A group carries no value of its own, so reads return null and writes are ignored
			// rather than rejected.
			get { return null; }
			set { }
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents the current value.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents the value.
		/// </returns>
		public override string DisplayString
		{
			// Callers must not ask a group for a display string; only leaf attributes have a value
			// to format.
			[NotPublicAPI]
			get { throw new InvalidOperationException(); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the view model attribute live updates the UI.
		/// </summary>
		/// <value>
		/// A value indicating whether the view model attribute live updates the UI.
		/// </value>
		public override bool LiveUpdate
		{
			get { return false; }
			// The group always reports false, and assigning any value throws, so callers must not
			// try to turn live update on.
			set { throw new NotImplementedException(); }
		}

        /// <summary>
        /// Gets or sets a value indicating whether the view model attribute participates in multiselect.
        /// </summary>
        /// <value>
        /// A value indicating whether the view model attribute participates in multiselect.
        /// </value>
        public override bool ParticipatesInMultiselect
		{
			get { return true; }
			// Groups always take part in multiselect; the setter throws so this cannot be switched
			// off per instance.
			set { throw new NotImplementedException(); }
		}

        /// <summary>
        /// Gets or sets a value indicating the column weight for the Name/Value multicolumn view.
        /// </summary>
        /// <value>
        /// The column weight for the Name/Value multicolumn view.
        /// </value>
        public override double ColumnWeight
        {
            // Fixed even split between the name and value columns; assigning a different weight
            // throws.
            get { return 0.5; }
            set { throw new NotImplementedException(); }
        }

		/// <summary>
		/// Gets the view model attribute options.
		/// </summary>
		/// <value>
		/// The view model attribute options.
		/// </value>
		public override ViewModelAttributeOptions ViewModelAttributeOptions { get; }

		/// <summary>
		/// Gets the attributes on which this attribute depends.
		/// </summary>
		/// <returns>
		/// The attributes the attribute depends on.
		/// </returns>
		public override IEnumerable<IAttribute> GetModelAttributes()
		{
			return Enumerable.Empty<IAttribute>();
		}

		/// <summary>
		/// Creates the list of actions for the ViewModelAttribute.
		/// </summary>
		/// <returns>The list of actions that for the ViewModelAttribute.</returns>
		[NotPublicAPI]
		public override IEnumerable<IViewModelAttributeActionList> CreateViewModelAttributeActionLists()
		{
			// One action list covers the whole group, and each child is registered so the UI can
			// react to it.
			var actions = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
			foreach (var child in Children)
			{
				// The lambda reads the group's Available at call time, so every child action is
				// gated on whether any child is currently available.
				actions.Add(child, () => Available);
			}

			return new List<IViewModelAttributeActionList> {actions};
		}

		/// <summary>
		/// Creates the list of throttled actions for the ViewModelAttribute.
		/// </summary>
		/// <returns>The list of throttled actions that for the ViewModelAttribute.</returns>
		[NotPublicAPI]
		public override IEnumerable<IViewModelAttributeActionList> CreateThrottledViewModelAttributeActionLists()
		{
			// Groups have no throttled actions; callers must use the non-throttled list.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Performs the default validation on children.
		/// </summary>
		/// <remarks>
		/// Uses a virtual method so it is easy to stop validation in derived types.
		/// </remarks>
		/// <param name="candidateChildren">The candidated children.</param>
		protected virtual void ValidateChildren(IEnumerable<IViewModelAttribute> candidateChildren)
		{
		}
	}
}
