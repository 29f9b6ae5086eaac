using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Represents a collection of notifications belonging to an Instrument.
    /// </summary>
    internal sealed class InstrumentNotificationCollection : IInstrumentNotificationCollection, IWorkObserver
    {
        /// <summary>
        /// Only one notification is kept at a time for each of these identifiers; a later one is
        /// dropped while one with the same identifier is present, not swapped in.
        /// </summary>
        private static readonly HashSet<NotificationIdentifier> _exclusiveNotificationIdentifiers = new HashSet<NotificationIdentifier>()
        {
            NotificationIdentifier.PlotVisibilityWarning, 
            NotificationIdentifier.ContinuousSampleRateWarning,
            NotificationIdentifier.InstrumentFrameworkError,
            NotificationIdentifier.GeneralDriverError
        };

        private readonly List<INotification> _allNotifications = new List<INotification>();
        private readonly CompositeInstrumentNotificationCollectionObserver _compositeObserver = new CompositeInstrumentNotificationCollectionObserver();
        private readonly IWorkSequencer _workSequencer;
        private readonly bool _showFirstInsteadOfLastError;

        /// <summary>
        /// Initializes a new instance of the InstrumentNotificationCollection class.
        /// </summary>
        /// <param name="sequencer">The sequencer.</param>
        /// <param name="showFirstInsteadOfLastError">Whether or not to return the first or last error in the notification getters</param>
        internal InstrumentNotificationCollection(IWorkSequencer sequencer, bool showFirstInsteadOfLastError)
        {
            // The sequencer serializes all list changes onto main-thread work items; reads such as
            // Contains and CurrentNotification are not scheduled.
            _workSequencer = sequencer;
            _showFirstInsteadOfLastError = showFirstInsteadOfLastError;
        }

        #region IInstrumentNotificationCollection Implementation

        /// <summary>
        /// Gets the Observer.
        /// </summary>
        public IInstrumentNotificationCollectionObserver Observer
        {
            get
            {
                return _compositeObserver;
            }
        }

        /// <summary>
        /// Gets the Notification Type of the notification collection. 
        /// </summary>
        public NotificationType NotificationType
        {
            get
            {
                var notification = CurrentNotification;
                return notification?.NotificationType ?? NotificationType.None;
            }
        }

        /// <summary>
        /// Gets the Notification Description of the notification collection.
        /// </summary>
        public string NotificationDescription
        {
            get
            {
                var notification = CurrentNotification;
                return notification?.Description ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets the Notification Title of the notification collection.
        /// </summary>
        public string NotificationTitle
        {
            get
            {
                var notification = CurrentNotification;
                return notification?.Title ?? string.Empty;
            }
        }

        /// <summary>
        /// Returns based on _showFirstInsteadOfLastError if we want the first or last error. If there is no error we return the corresponding notification (first or last). 
        /// </summary>
        private INotification CurrentNotification
        {
            get
            {
                // Priority is every error, then every warning, then anything else; the flag picks
                // the oldest or the newest within the winning group.
                if (!_allNotifications.Any())
                {
                    return null;
                }

                // Since an error block will preempt the Front Panel or a RunTime Error Message notification will write to the block 
                // diagram error cluster and cause download, always show errors first in the notification UI so we never hide 
                // the warning. Otherwise, get the latest notification added to the collection.  
                var allErrors = _allNotifications.Where(notification => notification.NotificationType == NotificationType.Error);
                var allWarnings = _allNotifications.Where(notification => notification.NotificationType == NotificationType.Warning);

                if (_showFirstInsteadOfLastError)
                {
                    return allErrors.FirstOrDefault() ?? allWarnings.FirstOrDefault() ?? _allNotifications.FirstOrDefault();
                }

                return allErrors.LastOrDefault() ?? allWarnings.LastOrDefault() ?? _allNotifications.LastOrDefault();
            }
        }

        /// <summary>
        /// Adds an observer to the collection.
        /// </summary>
        /// <param name="observer">The observer to add.</param>
        public void AddInstrumentNotificationCollectionObserver(IInstrumentNotificationCollectionObserver observer)
        {
            _compositeObserver.AddObserver(observer);
            // A newly added observer is sent the whole current list, so it does not miss
            // notifications added before it subscribed.
            ProcessPendingNotifications();
        }

        /// <summary>
        /// Removes an observer from the collection.
        /// </summary>
        /// <param name="observer">The observer to remove.</param>
        public void RemoveInstrumentNotificationCollectionObserver(IInstrumentNotificationCollectionObserver observer)
        {
            _compositeObserver.RemoveObserver(observer);
        }

        /// <summary>
        /// Adds a notification to the collection.
        /// </summary>
        /// <param name="newNotification">The notification to add.</param>
        public void Add(INotification newNotification)
        {
            // Adding and notifying run in one main-thread work item, so observers see the list as
            // it is after this add; a duplicate or excluded add still raises OnAddNotification.
            var workItemsToSchedule = new List<WorkItem>()
            {
                WorkItem.CreateMainThreadWorkItem(() =>
                    {
                        AddNotification(newNotification);
                        Observer.OnAddNotification(this, newNotification, GetNotificationReadOnlyCollection(_allNotifications));
                    })
            };

            ScheduleWorkItems(workItemsToSchedule);
        }

        /// <summary>
        /// Returns whether or not a notification is currently in the collection.
        /// </summary>
        /// <param name="notification">The notification to check for.</param>
        /// <returns>True if notification is in list; false otherwise.</returns>
        public bool Contains(INotification notification)
        {
            return _allNotifications.Contains(notification);
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            // Unlike the other changes, Clear runs at once on the calling thread and raises no
            // observer callback.
            _allNotifications.ForEach(notification => notification.Close());
            _allNotifications.Clear();
        }

        /// <summary>
        /// Removes a notification from the collection.
        /// </summary>
        /// <param name="notification">The notification to remove.</param>
        public void Remove(INotification notification)
        {
            if (notification == null)
            {
                return;
            }

            // Removal compares by Equals, so any equal notification is removed, not only this
            // instance.
            ScheduleRemoveWork(notification.Equals);
        }

        /// <summary>
        /// Removes a notification from the collection.
        /// </summary>
        /// <param name="identifier">The notification identifier to remove.</param>
        public void Remove(NotificationIdentifier identifier)
        {
            ScheduleRemoveWork(notification => notification.Identifier == identifier);
        }

        /// <summary>
        /// Removes a notification from the collection and adds a new notification in its place.
        /// </summary>
        /// <param name="identifierToRemove">The identifier of the notification to remove.</param>
        /// <param name="notificationToAdd">The notification to add.</param>
        public void RemoveAndAdd(NotificationIdentifier identifierToRemove, INotification notificationToAdd)
        {
            var workItemsToSchedule = new List<WorkItem>()
            {
                WorkItem.CreateMainThreadWorkItem(() =>
                    {
                        // The removal and the add are in one work item, so observers are never
                        // shown the list without either notification.
                        var notificationsRemoved = RemoveNotifications(notification => notification.Identifier == identifierToRemove);
                        AddNotification(notificationToAdd);
                        Observer.OnUpdateNotifications(this, GetNotificationReadOnlyCollection(_allNotifications), notificationsRemoved);
                        Observer.OnAddNotification(this, notificationToAdd, GetNotificationReadOnlyCollection(_allNotifications));
                    })
            };

            ScheduleWorkItems(workItemsToSchedule);
        }

        /// <summary>
        /// Removes the top (current) notification from the collection.
        /// </summary>
        public void RemoveCurrentNotification()
        {
            // The current notification is chosen now, but it is removed later when the work item
            // runs.
            Remove(CurrentNotification);
        }

        /// <summary>
        /// Presents a message to the user.
        /// </summary>
        /// <param name="title">The title of the message.</param>
        /// <param name="message">The message that is presented to the user.</param>
        public void ShowMessage(string title, string message)
        {
            Observer.OnShowMessage(title, message);
        }

        /// <summary>
        /// Called when the work is completed.
        /// </summary>
        public void OnWorkComplete()
        {
        }

        /// <summary>
        /// Called when the sequencer was shut down while the work was still pending or
        /// if an exception was thrown by a work item.
        /// </summary>
        public void OnWorkCanceled()
        {
        }

        /// <summary>
        /// Called when an exception was thrown by a work item.
        /// The promise indicates that the IWorkObserver implementor will call
        /// sequencer.Reset() before returning.
        /// </summary>
        /// <param name="exception">The exception thrown by a work item.</param>
        public void OnWorkException(AggregateException exception)
        {
            // Pending work is flushed before the error is reported, so queued notification changes
            // after a failing item are dropped.
            _workSequencer.FlushWorkQueue();
            Observer.OnError(this, exception.InnerException, NationalInstruments.InstrumentFramework.Resources.Strings.UnexpectedError);
        }

        #endregion IInstrumentNotificationCollection Implementation

        internal void ProcessPendingNotifications()
        {
            // The snapshot is taken when scheduling, but the count check reads the live list when
            // the item runs.
            var readOnlyNotificationCollection = GetNotificationReadOnlyCollection(_allNotifications);
            var workItemsToSchedule = new List<WorkItem>()
            {
                WorkItem.CreateMainThreadWorkItem(() =>
                    {
                        if (_allNotifications.Count > 0)
                        {
                            foreach(var notification in readOnlyNotificationCollection)
                            {
                                Observer.OnAddNotification(this, notification, readOnlyNotificationCollection);
                            }
                        }
                    })
            };

            ScheduleWorkItems(workItemsToSchedule);
        }

        private void ScheduleWorkItems(IReadOnlyList<WorkItem> workItems)
        {
                _workSequencer.ScheduleWorkItems(workItems, this);
        }

        private IReadOnlyCollection<INotification> GetNotificationReadOnlyCollection(IEnumerable<INotification> notifications)
        {
            // ToList gives a copy, so observers hold a snapshot that later changes do not alter.
            return notifications.ToList();
        }

        private void ScheduleRemoveWork(Predicate<INotification> predicate)
        {
            var workItemsToSchedule = new List<WorkItem>()
            {
                WorkItem.CreateMainThreadWorkItem(() =>
                    {
                        var removedNotifications = RemoveNotifications(predicate);
                        Observer.OnUpdateNotifications(this, GetNotificationReadOnlyCollection(_allNotifications), removedNotifications);
                    })
            };

            ScheduleWorkItems(workItemsToSchedule);
        }

        private void AddNotification(INotification newNotification)
        {
            // Duplicate adds are dropped by Equals.
            if (_allNotifications.Any(newNotification.Equals))
            {
                return;
            }

            if (_exclusiveNotificationIdentifiers.Contains(newNotification.Identifier) && _allNotifications.Any(existingNotification => existingNotification.Identifier == newNotification.Identifier))
            {
                return;
            }

            _allNotifications.Add(newNotification);
        }

        private List<INotification> RemoveNotifications(Predicate<INotification> predicate)
        {
            // Matching notifications are closed before they leave the list; the predicate is
            // evaluated three times, so it must give the same answer on each pass.
            _allNotifications.ForEach(notification =>
                {
                    if (predicate(notification))
                    {
                        notification.Close();
                    }
                });

            var removedItems = _allNotifications.FindAll(predicate);
            _allNotifications.RemoveAll(predicate);
            return removedItems;
        }
    }
}
