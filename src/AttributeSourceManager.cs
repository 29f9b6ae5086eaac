using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Internal;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// This class handles adding and removing attribute sources, and notifying observers about it.
	/// </summary>
	/// <typeparam name="TQueueType">The type of information that we need to save in the "pending" queue to resolve later.  This queue will exist in the model memento.</typeparam>
	/// <typeparam name="TAttributeSourceType">The attribute source type to maintain.</typeparam>
	public abstract class AttributeSourceManager<TQueueType, TAttributeSourceType> : IAttributeSourceManager where TAttributeSourceType : class, IAttributeSource
	{
		#region Private Members
		/// <summary>
		/// A HashSet, so registering the same observer twice still gives one notification per
		/// change.
		/// </summary>
		private readonly ISet<IAttributeSourceObserver> _attributeSourceObservers;
		private IInstrumentMemento _modelMemento;
		private IInstrumentMemento _driverMemento;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructs an instance of an attribute source manager
		/// </summary>
		protected AttributeSourceManager()
		{
			// Observers are held strongly until removed, so a caller that never unregisters keeps
			// its observer alive.
			_attributeSourceObservers = new HashSet<IAttributeSourceObserver>();
			// The concurrent queues allow producers on other threads to enqueue while the handlers
			// drain them.
			AddQueue = new ConcurrentQueue<TQueueType>();
			RemoveQueue = new ConcurrentQueue<TQueueType>();
		}
		#endregion

		#region Properties
		/// <summary>
		/// A convenient getter to the model memento's initialized attribute sources
		/// </summary>
		protected IInstrumentMemento ModelMemento => _modelMemento;

		/// <summary>
		/// A convenient getter to the driver memento's initialized attribute sources
		/// </summary>
		protected IInstrumentMemento DriverMemento => _driverMemento;

		/// <summary>
		/// A queue of attribute sources waiting to be added to the model memento and driver memento
		/// </summary>
		protected ConcurrentQueue<TQueueType> AddQueue { get; }

		/// <summary>
		/// A queue of attribute sources waiting to be removed from the model memento and driver memento
		/// </summary>
		protected ConcurrentQueue<TQueueType> RemoveQueue { get; }

		/// <summary>
		/// The attribute sources that are currently initialized in the model memento.
		/// </summary>
		protected IEnumerable<TAttributeSourceType> ModelSources { get { return ModelMemento.AttributeSources.OfType<TAttributeSourceType>(); } }

		/// <summary>
		/// The attribute sources which are currently initialized in the driver memento
		/// </summary>
		protected IEnumerable<TAttributeSourceType> DriverSources { get { return DriverMemento.AttributeSources.OfType<TAttributeSourceType>(); } }
		#endregion

		#region IAttributeSourceManager Interface

		/// <summary>
		/// Called on model memento initialization. Passes in both the model memento and driver memento.
		/// </summary>
		/// <param name="modelMemento">The model memento instance belonging to the attribute source manager's model instrument</param>
		/// <param name="driverMemento">The driver memento instance belonging to the attribute source manager's model instrument's driver instrument</param>
		public void InitializeMemento(IInstrumentMemento modelMemento, IInstrumentMemento driverMemento)
		{
			// Must run before ModelSources or DriverSources is enumerated; until then both
			// mementos are null and enumeration throws NullReferenceException.
			_modelMemento = modelMemento;
			_driverMemento = driverMemento;
		}

		/// <summary>
		/// Register to receive attribute source add and remove notifications.  It also returns the
		/// attribute sources which were added to the model memento at construction time.
		/// </summary>
		/// <param name="attributeSourceObserver">The observer to observe</param>
		/// <returns>The attribute sources constructed at the time the attribute source observer registers,
		/// i.e. previously initialized attribute sources</returns>
		public IEnumerable<IAttributeSource> AddAttributeSourceObserver(IAttributeSourceObserver attributeSourceObserver)
		{
			// Adding an observer that is already registered is a no-op on the set, but it still
			// returns the current sources.
			_attributeSourceObservers.Add(attributeSourceObserver);
			// Returned lazily: the OfType filter runs when the caller enumerates, so it reflects
			// the memento at that later time.
			return ModelSources;
		}

		/// <summary>
		/// Stop sending attribute source add and remove notifications to the specified observer.
		/// </summary>
		/// <param name="attributeSourceObserver">The observer to stop notifying</param>
		public void RemoveAttributeSourceObserver(IAttributeSourceObserver attributeSourceObserver)
		{
			// Removing an observer that was never added does nothing.
			_attributeSourceObservers.Remove(attributeSourceObserver);
		}

		/// <summary>
		/// Notify all the attribute source observers of new and removed attribute sources.
		/// </summary>
		/// <param name="addedAttributeSources">The attribute sources that have been added</param>
		/// <param name="removedAttributeSources">The attribute sources that have been removed</param>
		public void NotifyObservers(IEnumerable<IAttributeSource> addedAttributeSources, IEnumerable<IAttributeSource> removedAttributeSources)
		{
			// An observer that adds or removes observers from inside its callback changes the set
			// during this loop, and the enumerator then throws InvalidOperationException.
			foreach (var observer in _attributeSourceObservers)
			{
				// Null or empty inputs send no callback. Any() enumerates the input, and each
				// observer may enumerate it again, so the input should be a materialized
				// collection.
				if (addedAttributeSources != null && addedAttributeSources.Any())
				{
					// Cast is lazy: an element that is not TAttributeSourceType throws
					// InvalidCastException only when the observer enumerates it.
					observer.OnAddAttributeSource(this, addedAttributeSources.Cast<TAttributeSourceType>());
				}

				// Added sources are always reported before removed ones to the same observer,
				// within a single pass.
				if (removedAttributeSources != null && removedAttributeSources.Any())
				{
					observer.OnRemoveAttributeSource(this, removedAttributeSources.Cast<TAttributeSourceType>());
				}
			}
		}

		/// <summary>
		/// Handle all added attribute sources.  Initialize the AttributeSources. Move the attribute
		/// to model memento. Return the list of sources which require handling.
		/// </summary>
		/// <returns>All the added attribute sources</returns>
		public abstract IEnumerable<IAttributeSource> HandleAddedAttributeSources();

		/// <summary>
		/// Handle all removed attribute sources.  Close and dispose of them.  Deregister them
		/// from the model memento.  Return the list of sources which require handling.
		/// </summary>
		/// <returns>All the removed attribute sources</returns>
		public abstract IEnumerable<IAttributeSource> HandleRemovedAttributeSources();

		/// <summary>
		/// Add an attribute source to the add queue.
		/// </summary>
		/// <param name="lexicon">The lexicon for the attribute source to add.</param>
		/// <param name="configuration">The configuration for the attribute source to add.</param>
		public abstract void AddAttributeSource(IConfigurationLexicon lexicon, JObject configuration);

		/// <summary>
		/// Remove all sources and produce the cleanup required upon HandleRemovedAttributeSources()
		/// </summary>
		public abstract void RemoveAllSources();

		/// <summary>
		/// Clears the add and remove queues used to track when to add or remove an attribute source from the system. This queue should be cleared when the system removes all attribute sources.
		/// </summary>
		public abstract void ClearAddAndRemoveQueue();
		#endregion

		/// <summary>
		/// This method provides a convenient interface to performing a get verify on the driver
		/// attribute source.
		/// </summary>
		protected IDisposable ObtainDriverMementoLock(IAttributeSource attributeSource)
		{
			// The returned lock must be disposed by the caller, typically with a using statement,
			// to end the verification.
			return new AttributeSourceVerifyLock(attributeSource);
		}
	}
}
