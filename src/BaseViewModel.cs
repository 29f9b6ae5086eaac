using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This is the base class for all view models, this provides basic mechanism for
    /// issuing property notifications.
    /// It is expected that all classes will derive from some class from this family.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        #region Private members

        /// <summary>
        /// These collections are static, so pending throttled notices from every view model share
        /// one queue and one timer. The set removes duplicates, and the list keeps first-request
        /// order.
        /// </summary>
        private static readonly HashSet<PropertyNotificationInformation> _throttledNotificationHashSet = new HashSet<PropertyNotificationInformation>(new PropertyNotificationInformationComparer());
        private static readonly IList<PropertyNotificationInformation> _throttledNotificationList = new List<PropertyNotificationInformation>();
        private const int TimerIntervalInMilliseconds = 200;
        /// <summary>
        /// The timer is created lazily on first use and is bound to the dispatcher of the thread
        /// that first throttles, so ThrottledNotifyPropertyChanged is expected on that UI thread.
        /// </summary>
        private static DispatcherTimer _notificationTimer;

        private sealed class PropertyNotificationInformation
        {
            public PropertyNotificationInformation(
                BaseViewModel viewModel,
                string propertyName)
            {
                ViewModel = viewModel;
                PropertyName = propertyName;
            }

            public BaseViewModel ViewModel { get; }

            public string PropertyName { get; }
        }

        /// <summary>
        /// Identity is the view model reference plus the property name, so repeated requests for
        /// the same property on the same object collapse into one notice.
        /// </summary>
        private sealed class PropertyNotificationInformationComparer : EqualityComparer<PropertyNotificationInformation>
        {
            public override bool Equals(PropertyNotificationInformation x, PropertyNotificationInformation y)
            {
                return x?.PropertyName == y?.PropertyName && x?.ViewModel == y?.ViewModel;
            }

            public override int GetHashCode(PropertyNotificationInformation obj)
            {
                // A null property name would throw here; CallerMemberName normally supplies one.
                return obj.PropertyName.GetHashCode() * 17 + obj.ViewModel.GetHashCode();
            }
        }

        #endregion Private members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseViewModel"/> class.
        /// </summary>
        protected BaseViewModel()
        {
        }

        #endregion Constructors

        #region INotifyPropertyChanged

        /// <summary>
        /// An event to notify that the property has been changed
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the property changed event
        /// </summary>
        /// <param name="propertyName">
        /// name of the property
        /// </param>
        protected void NotifyPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Invokes the property changed event, but limits the message rate to the local ViewModel's dispatcher
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void ThrottledNotifyPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Nothing locks these statics, so callers on other threads could corrupt the queue.
            if (_notificationTimer == null)
            {
                _notificationTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(TimerIntervalInMilliseconds) };
                _notificationTimer.Tick += NotificationTimerTick;
            }

            var propertyNotificationInformation = new PropertyNotificationInformation(this, propertyName);
            if (_throttledNotificationHashSet.Add(propertyNotificationInformation))
            {
                _throttledNotificationList.Add(propertyNotificationInformation);
            }

            // Restarting an already running timer would reset its interval, so the first pending
            // notice sets when the flush happens, at most 200 ms later.
            if (!_notificationTimer.IsEnabled)
            {
                _notificationTimer.Start();
            }
        }

        /// <summary>
        /// Sets the backing field to the new value and notifies of the property change,
        /// unless the value is unchanged.
        /// </summary>
        protected void SetBoundProperty<TPropertyType>(ref TPropertyType backingField, TPropertyType newValue, [CallerMemberName]string propertyName = null)
        {
            // Equal values raise no notice, which stops feedback loops from two-way bindings.
            if (EqualityComparer<TPropertyType>.Default.Equals(backingField, newValue))
            {
                return;
            }

            backingField = newValue;
            NotifyPropertyChanged(propertyName);
        }
        #endregion INotifyPropertyChanged

        // This method is called at 5Hz while notifications are pending.
        private static void NotificationTimerTick(object sender, EventArgs e)
        {
            var pendingNotifications = new List<PropertyNotificationInformation>(_throttledNotificationList);
            _throttledNotificationHashSet.Clear();
            _throttledNotificationList.Clear();
            // The timer stops once the queue is empty and only restarts when a new notice arrives.
            _notificationTimer.Stop();

            foreach (var propertyNotification in pendingNotifications)
            {
                // A handler that throttles again during this loop queues its notice for a later tick.
                propertyNotification.ViewModel.NotifyPropertyChanged(propertyNotification.PropertyName);
            }
        }
    }
}
