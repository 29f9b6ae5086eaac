using System;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Creates the notifications that instruments post for warnings and errors.
    /// </summary>
    public static class NotificationFactory
    {
        /// <summary>
        /// Creates a warning notification.
        /// </summary>
        /// <param name="formatString">The title of the warning.</param>
        /// <param name="description">The text of the warning.</param>
        /// <param name="notificationCollection">The collection the notification belongs to.</param>
        /// <param name="identifier">The identifier of the warning.</param>
        public static INotification AnnounceFromWarning(string formatString, string description,
            IInstrumentNotificationCollection notificationCollection, NotificationIdentifier identifier)
        {
            return new Notification(formatString, description, NotificationType.Warning, NotificationAnnouncementType.Announce,
                notificationCollection, notificationIdentifier: identifier);
        }

        /// <summary>
        /// Creates an error notification from an exception, with the text the error delegate translates it to.
        /// </summary>
        public static INotification AnnounceFromException(Exception exception, string title, TranslateErrorDelegate errorDelegate,
            IInstrumentInformation instrumentInformation, IInstrumentNotificationCollection notificationCollection,
            NotificationIdentifier notificationIdentifier)
        {
            var errorInformation = errorDelegate(exception, title, instrumentInformation);
            return new Notification(errorInformation.Title, errorInformation.ShortDescription, errorInformation.LongDescription,
                NotificationType.Error, NotificationAnnouncementType.Announce, notificationCollection, notificationIdentifier,
                errorInformation.Code, exception: exception);
        }

        /// <summary>
        /// Unwraps aggregate exceptions: returns the single exception they hold, or the flattened aggregate when they hold several.
        /// </summary>
        public static Exception FlattenException(this Exception exception)
        {
            if (exception is AggregateException aggregateException)
            {
                var flattened = aggregateException.Flatten();
                return flattened.InnerExceptions.Count == 1 ? flattened.InnerExceptions[0] : flattened;
            }

            return exception;
        }
    }
}
