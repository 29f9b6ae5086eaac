using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Container of predicates controlling when a plugin receives a <see cref="IDeviceDiscoveryObserver.OnDiscoveredDeviceChange"/> notification.
    /// </summary>
    public sealed class DeviceDiscoveryNotificationFilter : IDeviceDiscoveryNotificationFilter
    {
        /// <summary>
        /// Create new filter.
        /// </summary>
        /// <param name="shouldNotifyDelegate">The predicate populating <see cref="DeviceDiscoveryNotificationFilter.ShouldNotify"/>.</param>
        /// <param name="getUpdateBehaviorDelegate">The predicate populating <see cref="DeviceDiscoveryNotificationFilter.GetUpdateBehavior"/>.</param>
        public DeviceDiscoveryNotificationFilter(ShouldNotifyDelegate shouldNotifyDelegate, GetUpdateBehaviorDelegate getUpdateBehaviorDelegate)
        {
            // Both delegates are stored as given with no null check, so a null here only fails
            // later when ShouldNotify or GetUpdateBehavior is invoked.
            ShouldNotify = shouldNotifyDelegate;
            GetUpdateBehavior = getUpdateBehaviorDelegate;
        }

        /// <summary>
        /// Filter to indicate that you should always be notified and that you should always clear and update your device list.
        /// </summary>
        public static DeviceDiscoveryNotificationFilter AlwaysNotifyAlwaysClearAndUpdateThenResume => _alwaysNotifyAlwaysClearAndUpdateThenResumeBehavior;

        /// <summary>
        /// Filter to indicate that you should always be notified and that you a single device  should update.
        /// </summary>
        public static DeviceDiscoveryNotificationFilter AlwaysNotifyAlwaysUpdateImmediately => _alwaysNotifyAlwaysUpdateImmediatelyBehavior;

        /// <summary>
        /// Filter to indicate that you should never be notified and that you should never update your device list.
        /// </summary>
        public static DeviceDiscoveryNotificationFilter NeverNotifyNeverUpdate => _neverNotifyNeverUpdateBehavior;

        /// <summary>
        /// Predicate determining if an <see cref="IDeviceDiscoveryObserver.OnDiscoveredDeviceChange"/> notification should be sent to you.
        /// </summary>
        public ShouldNotifyDelegate ShouldNotify { get; }

        /// <summary>
        /// Predicate determining what action you should take in response to a <see cref="IDeviceDiscoveryObserver.OnDiscoveredDeviceChange"/> notification.
        /// </summary>
        public GetUpdateBehaviorDelegate GetUpdateBehavior { get; }

        /// <summary>
        /// Predicate matching all observers that need to update immediately.
        /// </summary>
        public static Func<IDeviceDiscoveryObserver, IEnumerable<DeviceIdentifier>, bool> UpdateImmediatelyPredicate
        {
            get
            {
                // HasFlag tests bits, so an observer whose behavior combines several flags matches
                // every predicate whose flag it carries, and is acted on once per matching
                // behavior.
                return (IDeviceDiscoveryObserver observer, IEnumerable<DeviceIdentifier> devicesInvolvedInDiscoveryEvent) => observer
                    .NotificationFilter
                    .GetUpdateBehavior(devicesInvolvedInDiscoveryEvent)
                    .HasFlag(UpdateBehavior.UpdateImmediately);
            }
        }

        /// <summary>
        /// Predicate matching all observers that need to update then resume.
        /// </summary>
        public static Func<IDeviceDiscoveryObserver, IEnumerable<DeviceIdentifier>, bool> UpdateThenResumePredicate
        {
            get
            {
                // Same bit test as the immediate-update predicate; GetUpdateBehavior is called
                // again on each evaluation, so a filter with side effects runs once per predicate
                // checked.
                return (IDeviceDiscoveryObserver observer, IEnumerable<DeviceIdentifier> devicesInvolvedInDiscoveryEvent) => observer
                        .NotificationFilter
                        .GetUpdateBehavior(devicesInvolvedInDiscoveryEvent)
                        .HasFlag(UpdateBehavior.UpdateThenResume);
            }
        }

        /// <summary>
        /// Predicate matching all observers that need to clear their device list and then update then resume.
        /// </summary>
        public static Func<IDeviceDiscoveryObserver, IEnumerable<DeviceIdentifier>, bool> ClearAndUpdateThenResumePredicate
        {
            get
            {
                // Matches only when the ClearAndUpdateThenResume bit is set; an observer returning
                // UpdateThenResume alone does not satisfy this predicate.
                return (IDeviceDiscoveryObserver observer, IEnumerable<DeviceIdentifier> devicesInvolvedInDiscoveryEvent) => observer
                        .NotificationFilter
                        .GetUpdateBehavior(devicesInvolvedInDiscoveryEvent)
                        .HasFlag(UpdateBehavior.ClearAndUpdateThenResume);
            }
        }

        /// <summary>
        /// Predicate matching all observers that need to update then stop.
        /// </summary>
        public static Func<IDeviceDiscoveryObserver, IEnumerable<DeviceIdentifier>, bool> UpdateThenStopPredicate
        {
            get
            {
                // A new lambda is built on every property read, so callers comparing delegates by
                // reference will not see the same instance twice.
                return (IDeviceDiscoveryObserver observer, IEnumerable<DeviceIdentifier> devicesInvolvedInDiscoveryEvent) => observer
                    .NotificationFilter
                    .GetUpdateBehavior(devicesInvolvedInDiscoveryEvent)
                    .HasFlag(UpdateBehavior.UpdateThenStop);
            }
        }

        /// <summary>
        /// Predicate matching all observers that need to update then reinitialize.
        /// </summary>
        public static Func<IDeviceDiscoveryObserver, IEnumerable<DeviceIdentifier>, bool> UpdateThenReinitializePredicate
        {
            get
            {
                // Matches observers whose behavior includes UpdateThenReinitialize; None has no
                // bits set and matches none of these predicates.
                return (IDeviceDiscoveryObserver observer, IEnumerable<DeviceIdentifier> devicesInvolvedInDiscoveryEvent) => observer
                    .NotificationFilter
                    .GetUpdateBehavior(devicesInvolvedInDiscoveryEvent)
                    .HasFlag(UpdateBehavior.UpdateThenReinitialize);
            }
        }

        /// <summary>
        /// Shared singletons: every plugin using one of these static filters holds the same
        /// instance, which is possible because the delegates capture no state.
        /// </summary>
        private static readonly DeviceDiscoveryNotificationFilter _alwaysNotifyAlwaysClearAndUpdateThenResumeBehavior =
            new DeviceDiscoveryNotificationFilter(
                shouldNotifyDelegate: deviceNames => true,
                getUpdateBehaviorDelegate: devicesInvolvedInDiscoveryEvent => UpdateBehavior.ClearAndUpdateThenResume);

        private static readonly DeviceDiscoveryNotificationFilter _alwaysNotifyAlwaysUpdateImmediatelyBehavior =
            new DeviceDiscoveryNotificationFilter(
                shouldNotifyDelegate: deviceNames => true,
                getUpdateBehaviorDelegate: devicesInvolvedInDiscoveryEvent => UpdateBehavior.UpdateImmediately);

        /// <summary>
        /// Returning UpdateBehavior.None means none of the static predicates above will ever match
        /// an observer using this filter.
        /// </summary>
        private static readonly DeviceDiscoveryNotificationFilter _neverNotifyNeverUpdateBehavior =
            new DeviceDiscoveryNotificationFilter(
                shouldNotifyDelegate: deviceNames => false,
                getUpdateBehaviorDelegate: devicesInvolvedInDiscoveryEvent => UpdateBehavior.None);
    }
}
