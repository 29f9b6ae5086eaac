/*
 * Exercises how driver errors and warnings become notifications: ordering and deduplication in
 * InstrumentNotificationCollection, removal through a notification's own action, choosing an
 * error-information provider for an exception, picking a default translator for wrapped
 * exceptions, and a failed start transition that posts an error and stops the instrument. Work
 * runs on a SynchronousWorkSequencer, and each test calls RunAllWorkItems before it asserts on a
 * collection. The Warning and Error helpers build notifications through NotificationFactory. The
 * provider classes at the end carry MEF export attributes and are composed into a
 * DefaultDriverExceptionTranslator.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using NationalInstruments.InstrumentFramework.AALCSharpWrapper;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class ErrorsAndNotificationsTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for each test, so every test gets its own
        /// sequencer.
        /// </summary>
        private readonly SynchronousWorkSequencer _sequencer = new SynchronousWorkSequencer();

        [Fact]
        public void ErrorsComeBeforeWarningsAndTheFirstOrLastErrorIsShown()
        {
            // Both collections receive the same four notifications and differ only in
            // showFirstInsteadOfLastError.
            var last = new InstrumentNotificationCollection(_sequencer, showFirstInsteadOfLastError: false);
            var first = new InstrumentNotificationCollection(_sequencer, showFirstInsteadOfLastError: true);
            foreach (var collection in new[] { last, first })
            {
                collection.Add(Warning(collection, "warning", NotificationIdentifier.GeneralDriverWarning));
                collection.Add(Error(collection, new InvalidOperationException("one")));
                collection.Add(Error(collection, new TimeoutException("two")));
                collection.Add(Warning(collection, "late warning", NotificationIdentifier.GeneralDriverWarning));
            }

            _sequencer.RunAllWorkItems();

            // Errors rank above warnings even though a warning was added last.
            Assert.Equal(NotificationType.Error, last.NotificationType);
            // With the flag off the last error, two, is shown; with it on, the first, one.
            Assert.Equal("two", last.NotificationDescription);
            Assert.Equal("one", first.NotificationDescription);

            // Both errors carry InstrumentSpecificError from the Error helper, so this call
            // removes both of them and leaves the two warnings.
            last.Remove(NotificationIdentifier.InstrumentSpecificError);
            _sequencer.RunAllWorkItems();
            Assert.Equal(NotificationType.Warning, last.NotificationType);
            // Of the two remaining warnings the later one is shown, because the flag is off.
            Assert.Equal("late warning", last.NotificationDescription);
        }

        [Fact]
        public void ExclusiveIdentifiersAndDuplicatesAreAddedOnce()
        {
            var collection = new InstrumentNotificationCollection(_sequencer, false);
            var observer = new CountingObserver();
            collection.AddInstrumentNotificationCollectionObserver(observer);

            collection.Add(Warning(collection, "rate one", NotificationIdentifier.ContinuousSampleRateWarning));
            collection.Add(Warning(collection, "rate two", NotificationIdentifier.ContinuousSampleRateWarning));
            collection.Add(Warning(collection, "limit one", NotificationIdentifier.DataLimitExceededWarning));
            collection.Add(Warning(collection, "limit two", NotificationIdentifier.DataLimitExceededWarning));
            collection.Add(Warning(collection, "limit two", NotificationIdentifier.DataLimitExceededWarning));
            _sequencer.RunAllWorkItems();

            // ContinuousSampleRateWarning is kept once and the second one is dropped, while
            // DataLimitExceededWarning keeps both different texts and drops only the exact repeat,
            // so three notifications remain.
            Assert.Equal(new[] { "rate one", "limit one", "limit two" }, observer.All.Select(n => n.Description));

            // RemoveAndAdd drops rate one and appends rate two, which therefore comes last.
            collection.RemoveAndAdd(NotificationIdentifier.ContinuousSampleRateWarning,
                Warning(collection, "rate two", NotificationIdentifier.ContinuousSampleRateWarning));
            _sequencer.RunAllWorkItems();
            Assert.Equal(new[] { "limit one", "limit two", "rate two" }, observer.All.Select(n => n.Description));
        }

        [Fact]
        public void TheCloseActionOfANotificationRemovesIt()
        {
            var collection = new InstrumentNotificationCollection(_sequencer, false);
            var notification = Warning(collection, "warning", NotificationIdentifier.GeneralDriverWarning);
            collection.Add(notification);
            _sequencer.RunAllWorkItems();

            // A warning from AnnounceFromWarning carries exactly one action, and invoking it
            // removes the notification.
            notification.Actions.Single().Action();
            _sequencer.RunAllWorkItems();

            Assert.False(collection.Contains(notification));
            // With nothing left, the collection reports NotificationType.None.
            Assert.Equal(NotificationType.None, collection.NotificationType);
        }

        [Fact]
        public void DriverSpecificProvidersComeBeforeGenericOnesAndThenTheHighestPriority()
        {
            var translator = CreateDriverTranslator("Scope");

            var timeout = new TimeoutException("late");
            // TimeoutException is a SystemException, so both ScopeProvider and HighGenericProvider
            // match; the driver-specific scope provider wins even though its priority is 0.1
            // against 0.9.
            Assert.True(translator.CanTranslate(timeout));
            Assert.Equal(NotificationIdentifier.InstrumentSpecificError, translator.NotificationIdentifier(timeout));
            Assert.Equal("scope: late", translator.ErrorDelegate(timeout, "title", null).ShortDescription);

            var invalid = new InvalidOperationException("bad");
            // No Scope provider matches InvalidOperationException, so the choice falls to the
            // generic providers, and high at 0.9 wins over low; its fixed code 7 comes back.
            Assert.Equal("high: bad", translator.ErrorDelegate(invalid, "title", null).ShortDescription);
            Assert.Equal(7, translator.ErrorDelegate(invalid, "title", null).Code);

            var other = new Exception("other");
            // A plain Exception matches no provider: CanTranslate is false, the identifier falls
            // back to GeneralDriverError, and the short description is the bare message.
            Assert.False(translator.CanTranslate(other));
            Assert.Equal(NotificationIdentifier.GeneralDriverError, translator.NotificationIdentifier(other));
            Assert.Equal("other", translator.ErrorDelegate(other, "title", null).ShortDescription);

            var otherDriver = CreateDriverTranslator("Dmm");
            // Dmm has no driver-specific provider, so the same timeout goes to the high generic
            // provider.
            Assert.Equal("high: late", otherDriver.ErrorDelegate(timeout, "title", null).ShortDescription);
        }

        [Fact]
        public void DefaultTranslatorIsChosenFromTheUnwrappedException()
        {
            // Two layers of AggregateException are looked through to reach the
            // InstrumentFrameworkException.
            var wrapped = new AggregateException(new AggregateException(new InstrumentFrameworkException("framework")));
            var translator = ExceptionTranslator.GetDefaultExceptionTranslatorForException(wrapped);
            Assert.IsType<BaseInstrumentExceptionTranslator>(translator);
            Assert.Equal(NotificationIdentifier.InstrumentFrameworkError, translator.NotificationIdentifier(wrapped));
            // The chosen translator gives Undefined for an exception it does not cover.
            Assert.Equal(NotificationIdentifier.Undefined, translator.NotificationIdentifier(new TimeoutException()));

            // An SfpAalException inside an AggregateException selects
            // SfpAalExceptionErrorTranslator instead.
            var analysis = new AggregateException(new SfpAalException(-20140, "sweeps"));
            var analysisTranslator = ExceptionTranslator.GetDefaultExceptionTranslatorForException(analysis);
            Assert.IsType<SfpAalExceptionErrorTranslator>(analysisTranslator);
            Assert.Equal(NotificationIdentifier.InstrumentSpecificError, analysisTranslator.NotificationIdentifier(analysis));
        }

        /// <summary>
        /// Composes all three providers and splits them by their DriverName metadata: providers
        /// named for the driver become driver-specific, and providers with an empty name become
        /// generic.
        /// </summary>
        private static IExceptionTranslator CreateDriverTranslator(string driverName)
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(HighGenericProvider), typeof(LowGenericProvider), typeof(ScopeProvider)));
            var providers = container.GetExports<IErrorInformationProvider, IErrorInformationProviderMetaData>().ToList();
            return new DefaultDriverExceptionTranslator(
                providers.Where(provider => provider.Metadata.DriverName == driverName),
                providers.Where(provider => provider.Metadata.DriverName == string.Empty));
        }

        [Fact]
        public void ADriverErrorReachesTheNotificationsAndStopsARecoverableInstrument()
        {
            var collection = new InstrumentNotificationCollection(_sequencer, false);
            var memento = Fake<IInstrumentMemento>.Create(
                (nameof(IInstrumentMemento.Channels), Enumerable.Empty<IChannel>()),
                (nameof(IInstrumentMemento.CanAddChannel), true));
            // The instrument reports a recoverable state, and the test expects
            // StopInstrumentUnconditionally to be called on it.
            var instrument = Fake<IInstrument>.Create(
                (nameof(IInstrument.Memento), memento),
                (nameof(IInstrument.NotificationCollection), collection),
                (nameof(IInstrument.InRecoverableState), true));
            var notifier = Fake<IInstrumentObserverNotifier>.Create(
                (nameof(IInstrumentObserverNotifier.CreateErrorStrategy), new DefaultInstrumentErrorStrategy(null, null)));
            // Start fails with a timeout, and the test follows that error through the transition.
            var operations = new InstrumentLifecycleTests.RecordingOperations { StartError = new TimeoutException("driver timed out") };
            var manager = new InstrumentStateTransitionManager<IInstrumentMemento, IDriverOperations>(
                operations, new UpdateActionCollection(), notifier, null, memento, memento,
                _sequencer, new SynchronousPollTimer(_sequencer), null, null, instrument);
            var coordinator = new InstrumentStateCoordinator<IInstrumentMemento, IDriverOperations>(
                instrument, manager, new UpdateActionCollection(), notifier);

            // Queried to Started: the transition's work items are scheduled against the
            // coordinator and then run to completion on the sequencer.
            var transition = manager.CreateStateTransition(InstrumentState.Queried, InstrumentState.Started, true, MonitorMode.Standalone, false);
            _sequencer.ScheduleWorkItems(transition.WorkItems, coordinator);
            _sequencer.RunAllWorkItems();

            Assert.Equal(NotificationType.Error, collection.NotificationType);
            Assert.Equal("driver timed out", collection.NotificationDescription);
            // Calls is read through the Fake<IInstrument> behind the IInstrument reference.
            Assert.Contains(nameof(IInstrument.StopInstrumentUnconditionally), ((Fake<IInstrument>)(object)instrument).Calls);
        }

        private static INotification Warning(IInstrumentNotificationCollection collection, string text, NotificationIdentifier identifier)
        {
            return NotificationFactory.AnnounceFromWarning("title", text, collection, identifier);
        }

        private static INotification Error(IInstrumentNotificationCollection collection, Exception exception)
        {
            // Every error is tagged InstrumentSpecificError and described through
            // BaseInstrumentExceptionTranslator, whose short description the first test reads back
            // as the exception message.
            var translator = new BaseInstrumentExceptionTranslator();
            return NotificationFactory.AnnounceFromException(exception, "error", translator.ErrorDelegate, null,
                collection, NotificationIdentifier.InstrumentSpecificError);
        }

        /// <summary>
        /// Keeps the latest full snapshot from either callback; OnError rethrows, so an error
        /// reported by the collection fails the test.
        /// </summary>
        private sealed class CountingObserver : IInstrumentNotificationCollectionObserver
        {
            public INotification[] All { get; private set; } = new INotification[0];

            public void OnUpdateNotifications(IInstrumentNotificationCollection collection, System.Collections.Generic.IReadOnlyCollection<INotification> allNotifications, System.Collections.Generic.IReadOnlyCollection<INotification> removedNotifications) => All = allNotifications.ToArray();

            public void OnAddNotification(IInstrumentNotificationCollection collection, INotification notification, System.Collections.Generic.IReadOnlyCollection<INotification> allNotifications) => All = allNotifications.ToArray();

            public void OnError(IInstrumentNotificationCollection collection, Exception exception, string message) => throw exception;

            public void OnShowMessage(string title, string message)
            {
            }
        }

        /// <summary>
        /// Claims any exception of the given type or a subclass, describes it as the name, a colon
        /// and the message, and always reports code 7.
        /// </summary>
        public abstract class TestProvider : IErrorInformationProvider
        {
            private readonly string _name;
            private readonly Type _handles;

            protected TestProvider(string name, Type handles)
            {
                _name = name;
                _handles = handles;
            }

            public NotificationIdentifier NotificationIdentifier => NotificationIdentifier.InstrumentSpecificError;

            public bool CanProvideErrorInformation(Exception error) => _handles.IsInstanceOfType(error);

            public string GetShortDescription(Exception error) => $"{_name}: {error.Message}";

            public string GetLongDescription(Exception error) => string.Empty;

            public int GetErrorCode(Exception error) => 7;
        }

        /// <summary>
        /// Generic provider at priority 0.9 that covers every SystemException.
        /// </summary>
        [ExportGenericErrorInformationProvider(0.9)]
        public sealed class HighGenericProvider : TestProvider
        {
            public HighGenericProvider() : base("high", typeof(SystemException)) { }
        }

        /// <summary>
        /// Generic provider at the attribute's default priority that covers
        /// InvalidOperationException.
        /// </summary>
        [ExportGenericErrorInformationProvider]
        public sealed class LowGenericProvider : TestProvider
        {
            public LowGenericProvider() : base("low", typeof(InvalidOperationException)) { }
        }

        /// <summary>
        /// Provider only for the Scope driver, at priority 0.1, that covers TimeoutException.
        /// </summary>
        [ExportDriverSpecificErrorInformationProvider("Scope", 0.1)]
        public sealed class ScopeProvider : TestProvider
        {
            public ScopeProvider() : base("scope", typeof(TimeoutException)) { }
        }
    }
}
