using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Class used to create Source Search Notification Handler instance. 
    /// </summary>
    public sealed class SourceSearchNotificationHandler : IDisposable
    {
        /// <summary>
        /// Maps each notification to the action Dispose runs. Notifications without an entry do
        /// nothing on dispose.
        /// </summary>
        private static readonly Dictionary<SourceSearchNotification, Action> _notificationActionDictionary = new Dictionary<SourceSearchNotification, Action>
        {
            { SourceSearchNotification.None, () => { } },
            { SourceSearchNotification.DeviceAvailableButUnsupported, () => { throw new InstrumentFrameworkException(Strings.DeviceAvailableButUnsupportedError); } }
        };

        /// <summary>
        /// Initializes an instance of SourceSearchNotificationHandler.
        /// </summary>
        public SourceSearchNotificationHandler()
        {
            // None makes disposal a no-op until a caller chooses another notification.
            Notification = SourceSearchNotification.None;
        }

        /// <summary>
        /// Configure the behavior for various Source Search error, including when the measurement encounters a search error
        /// or time out error.
        /// </summary>
        public SourceSearchNotification Notification { get; set; }

        /// <inheritdoc />
        public void Dispose()
        {
            // Dispose is where the error surfaces: with DeviceAvailableButUnsupported it throws,
            // so a using block ends with that exception. Disposing again throws again.
            if (_notificationActionDictionary.TryGetValue(Notification, out Action action))
            {
                action.Invoke();
            }
        }
    }
}
