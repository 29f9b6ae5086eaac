using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Implementatiion of <see cref="IWarningLogger"/>
    /// </summary>
    public class WarningLogger : IWarningLogger
    {
        private readonly IInstrumentNotificationCollection _notificationCollection;

        /// <summary>
        /// Initializes an instance of the <see cref="WarningLogger" /> using session or driver-specific resource strings.
        /// </summary>
        /// <param name="notificationCollection">The notification collection.</param>
        public WarningLogger(IInstrumentNotificationCollection notificationCollection)
        {
            _notificationCollection = notificationCollection;
        }

        /// <inheritdoc/>
        public void Warn(int code, string message)
        {
            // The numeric code appears only in the formatted title; the message is passed through
            // unchanged.
            _notificationCollection.Add(NotificationFactory.AnnounceFromWarning(
                string.Format(Strings.WarningFormat, code),
                message,
                _notificationCollection,
                NotificationIdentifier.GeneralDriverWarning));
        }
    }
}
