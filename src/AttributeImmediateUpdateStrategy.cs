using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// Describes the behavior of an attribute if it is created with Immediate.
	/// </summary>
	public sealed class AttributeImmediateUpdateStrategy : IAttributeUpdateStrategy, IAttributeUpdater
	{
		/// <summary>
		/// Creates a new instance of <see cref="AttributeImmediateUpdateStrategy"/>.
		/// </summary>
		/// <param name="attributeObserver">The attribute observer to notify when the attributes change.</param>
		public AttributeImmediateUpdateStrategy(IAttributeObserver attributeObserver)
		{
			// The observer is stored as given; UpdateAttribute calls it on every update, so it
			// must not be null.
			AttributeObserver = attributeObserver;
		}

		/// <summary>
		/// Gets the attribute observer.
		/// </summary>
		public IAttributeObserver AttributeObserver { get; }

		/// <summary>
		/// Update the attribute based on the presence of an updater.
		/// </summary>
		/// <param name="updateAction">The update action to run.</param>
		/// <param name="attribute">The attribute being updated.</param>
		public void UpdateAttribute(IUpdateAction updateAction, IAttribute attribute)
		{
			// The action runs before observers are told. If it throws, the exception propagates
			// and no change notification is sent.
			updateAction.Action();

			// Exactly one attribute per notification. AsReadOnly already returns a
			// ReadOnlyCollection, so the cast never yields null.
			var changeList = new List<IAttribute>{attribute}.AsReadOnly() as ReadOnlyCollection<IAttribute>;
			AttributeObserver.OnChangeAttributes(this, changeList);
		}
	}
}
