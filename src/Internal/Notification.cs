using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Encapsulates an individual notification.
    /// </summary>
    internal sealed class Notification : INotification
    {
        /// <summary>
        /// Creates a new instance of <see cref="Notification"/> without a long description.
        /// </summary>
        /// <param name="title">Title for the notification.</param>
        /// <param name="shortDescription">Description of the notification.</param>
        /// <param name="notificationType">Type of the notification.</param>
        /// <param name="announcementType">Announcement type for the notification.</param>
        /// <param name="notificationCollection">Notification collection created this instance.</param>
        /// <param name="code">Unique identifier for the notification.</param>
        /// <param name="guid">Unique identifier for the notification.</param>
        /// <param name="actions">Collection of the actions.</param>
        /// <param name="notificationIdentifier">Notification identifier.</param>
        public Notification(string title, string shortDescription, NotificationType notificationType,
                            NotificationAnnouncementType announcementType, IInstrumentNotificationCollection notificationCollection,
                            int code = 0, Guid guid = new Guid(), List<INotificationAction> actions = null,
                            NotificationIdentifier notificationIdentifier = NotificationIdentifier.Undefined)
            : this(title, shortDescription, null, notificationType, announcementType, notificationCollection, code, guid, notificationIdentifier, actions)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="Notification"/>.
        /// </summary>
        /// <param name="title">Title for the notification.</param>
        /// <param name="shortDescription">Description when <see cref="NationalInstruments.Shell.StartupInfo.IncludeDiagnostics"/> false.</param>
        /// <param name="longDescription">Description when <see cref="NationalInstruments.Shell.StartupInfo.IncludeDiagnostics"/> true.</param>
        /// <param name="notificationType">Type of the notification.</param>
        /// <param name="announcementType">Announcement type for the notification.</param>
        /// <param name="notificationCollection">Notification collection created this instance.</param>
        /// <param name="code">Unique identifier for the notification.</param>
        /// <param name="guid">Unique identifier for the notification.</param>
        /// <param name="notificationIdentifier">Notification identifier.</param>
        /// <param name="actions">Collection of the actions.</param>
        public Notification(string title, string shortDescription, string longDescription, NotificationType notificationType,
                            NotificationAnnouncementType announcementType, IInstrumentNotificationCollection notificationCollection,
                            int code = 0, Guid guid = new Guid(), NotificationIdentifier notificationIdentifier = NotificationIdentifier.Undefined,
                            List<INotificationAction> actions = null)
            : this(title, shortDescription, longDescription, notificationType, announcementType, notificationCollection, notificationIdentifier, code, guid, actions,
            false, null)
        {
        }

        /// <summary>
        /// Creates a notification with an exception.
        /// </summary>
        /// <param name="title">Title for the notification.</param>
        /// <param name="shortDescription">Description when <see cref="NationalInstruments.Shell.StartupInfo.IncludeDiagnostics"/> false.</param>
        /// <param name="longDescription">Description when <see cref="NationalInstruments.Shell.StartupInfo.IncludeDiagnostics"/> true.</param>
        /// <param name="notificationType">Type of the notification.</param>
        /// <param name="announcementType">Announcement type for the notification.</param>
        /// <param name="notificationCollection">Notification collection created this instance.</param>
        /// <param name="notificationIdentifier">Notification identifier.</param>
        /// <param name="code">Unique identifier for the notification.</param>
        /// <param name="guid">Unique identifier for the notification.</param>
        /// <param name="actions">Collection of the actions.</param>
        /// <param name="exitApplicationInsteadOfClose">Exit application additional to close if true.</param>
        /// <param name="exception">Exception causing the notification.</param>
        public Notification(string title, string shortDescription, string longDescription, NotificationType notificationType,
                            NotificationAnnouncementType announcementType, IInstrumentNotificationCollection notificationCollection, 
                            NotificationIdentifier notificationIdentifier, int code = 0, Guid guid = new Guid(), List<INotificationAction> actions = null, 
                            bool exitApplicationInsteadOfClose = false, Exception exception = null)
        {
            Title = title;
            // The long description is shown only when diagnostics are enabled and the text is
            // non-empty. Otherwise the short text is used.
            Description = (NationalInstruments.Shell.StartupInfo.IncludeDiagnostics && !string.IsNullOrEmpty(longDescription))
                ? longDescription : shortDescription;
            Code = code;
            Guid = guid;
            NotificationType = notificationType;
            AnnouncementType = announcementType;
            ExitApplicationInsteadOfClose = exitApplicationInsteadOfClose;
            Identifier = notificationIdentifier;
            ParentCollection = notificationCollection;
            Exception = exception;
            // Uses local time, not UTC.
            PostedAt = DateTime.Now;
            if (actions == null)
            {
                // When the caller passes an actions list, it is modified in place and kept as
                // Actions, so the caller sees the added More Info and Close entries.
                actions = new List<INotificationAction>();
            }
            if (!string.IsNullOrEmpty(longDescription))
            {
                // More Info passes false, so it leaves any modal dialog open.
                Action moreInfo = () =>
                {
                    ParentCollection.ShowMessage(title, longDescription);
                };
                actions.Add(new NotificationAction(Strings.MoreInfo, moreInfo, false));
            }
            // Captures this instance. After Close sets ParentCollection to null, invoking the
            // action throws NullReferenceException.
            Action closeAction = () =>
            {
                ParentCollection.Remove(this);
            };
            // Both choices remove the notification from its collection. Only the label differs
            // here.
            if (ExitApplicationInsteadOfClose)
            {
                actions.Add(new NotificationAction(Strings.Exit, closeAction));
            }
            else
            {
                actions.Add(new NotificationAction(Strings.Close, closeAction));
            }
            Actions = actions;
        }

        /// <inheritdoc />
        public string Title { get; }

        /// <inheritdoc />
        public string Description { get; }

        /// <inheritdoc />
        public int Code { get; }

        /// <inheritdoc />
        public Guid Guid { get; }

        /// <inheritdoc />
        public NotificationAnnouncementType AnnouncementType { get; }

        /// <inheritdoc />
        public IReadOnlyCollection<INotificationAction> Actions { get; }

        /// <inheritdoc />
        public DateTime PostedAt { get; }

        /// <inheritdoc />
        public NotificationType NotificationType { get; }

        /// <inheritdoc />
        public bool ExitApplicationInsteadOfClose { get; }

        /// <inheritdoc />
        public NotificationIdentifier Identifier { get; }

        /// <inheritdoc />
        public IInstrumentNotificationCollection ParentCollection { get; private set; }

        public Exception Exception { get; }

        /// <inheritdoc />
        public void Close()
        {
            // Detaches the notification from its collection, which disables the More Info and
            // Close actions.
            ParentCollection = null;
        }

        public bool Equals(INotification other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Guid, PostedAt, Exception and Actions are left out, so two notifications posted
            // separately with the same content compare equal. A null Title or Description throws.
            return Title.Equals(other.Title) &&
                   Description.Equals(other.Description) &&
                   Code == other.Code &&
                   AnnouncementType == other.AnnouncementType && 
                   NotificationType == other.NotificationType && 
                   ExitApplicationInsteadOfClose == other.ExitApplicationInsteadOfClose && 
                   Identifier == other.Identifier;
        }
    }
}
