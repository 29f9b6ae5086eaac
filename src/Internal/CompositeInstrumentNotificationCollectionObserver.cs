/*
 * Broadcasts notification collection updates, errors and message requests to every registered
 * observer in the order they were added, passing the arguments through unchanged.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    ///     Observes instrument notification collection.
    /// </summary>
    internal sealed class CompositeInstrumentNotificationCollectionObserver : IInstrumentNotificationCollectionObserver
    {
        /// <summary>
        /// A list allows duplicates: each registration is called, and Remove drops one occurrence.
        /// </summary>
        private readonly ICollection<IInstrumentNotificationCollectionObserver> _observerCollection = new List<IInstrumentNotificationCollectionObserver>();

        /// <inheritdoc/>
        public void AddObserver(IInstrumentNotificationCollectionObserver observer)
        {
            _observerCollection.Add(observer);
        }

        /// <inheritdoc/>
        public void RemoveObserver(IInstrumentNotificationCollectionObserver observer)
        {
            _observerCollection.Remove(observer);
        }

        /// <inheritdoc />
        public void OnUpdateNotifications(IInstrumentNotificationCollection collection, IReadOnlyCollection<INotification> allNotifications, IReadOnlyCollection<INotification> removedNotifications)
        {
            // No copy of the list is taken, so an observer that adds or removes observers during a
            // callback makes the enumerator throw InvalidOperationException. An exception from one
            // observer also stops the loop before later observers are called.
            foreach (var observer in _observerCollection)
            {
                observer.OnUpdateNotifications(collection, allNotifications, removedNotifications);
            }
        }

        /// <inheritdoc />
        public void OnAddNotification(IInstrumentNotificationCollection collection, INotification notification, IReadOnlyCollection<INotification> allNotifications)
        {
            foreach (var observer in _observerCollection)
            {
                observer.OnAddNotification(collection, notification, allNotifications);
            }
        }

        /// <inheritdoc />
        public void OnError(IInstrumentNotificationCollection collection, Exception exception, string message)
        {
            foreach (var observer in _observerCollection)
            {
                observer.OnError(collection, exception, message);
            }
        }

        /// <inheritdoc/>
        public void OnShowMessage(string title, string message)
        {
            foreach (var observer in _observerCollection)
            {
                observer.OnShowMessage(title, message);
            }
        }
    }
}
