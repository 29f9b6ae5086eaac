// Stand-in for NationalInstruments.SourceModel.Element of the maker's source model: a plain element that tells its observers of its changes.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// An element of a document in the host.
    /// </summary>
    public class Element
    {
        private readonly List<IModelObserver> _observers = new List<IModelObserver>();

        /// <summary>The file that holds the element, or null.</summary>
        public SourceFile File { get; set; }

        /// <summary>
        /// Starts telling the observer of the element's changes.
        /// </summary>
        public void AddObserver(IModelObserver observer)
        {
            _observers.Add(observer);
        }

        /// <summary>
        /// Stops telling the observer of the element's changes.
        /// </summary>
        public void RemoveObserver(IModelObserver observer)
        {
            _observers.Remove(observer);
        }

        /// <summary>
        /// Tells the observers that a property of the element changed in the given transaction.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName, TransactionItem transactionItem)
        {
            _observers.ToList().ForEach(observer => observer.ModelPropertyChanged(this, propertyName, transactionItem));
        }

        /// <summary>
        /// Tells the observers that a component was added to the element at the given index.
        /// </summary>
        protected void NotifyComponentAdded(Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
            _observers.ToList().ForEach(observer => observer.ComponentAdded(this, newComponent, insertedAtIndex, transactionItem));
        }

        /// <summary>
        /// Tells the observers that a component was removed from the element.
        /// </summary>
        protected void NotifyComponentRemoved(Element oldComponent, TransactionItem transactionItem)
        {
            _observers.ToList().ForEach(observer => observer.ComponentRemoved(this, oldComponent, transactionItem));
        }
    }
}
