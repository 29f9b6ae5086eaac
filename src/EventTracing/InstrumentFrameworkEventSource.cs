/*
 * Publishes the instrument framework's diagnostic trace events through one EventSource that covers
 * device discovery, the instrument state machine, instrument operations, device management and the
 * work sequencer. Callers reach the single instance through Log and call one method per event.
 * Where the inputs are framework objects, a public wrapper marked NonEvent first checks IsEnabled,
 * turns the objects into strings and passes them to a private overload that carries the Event
 * attribute. Each Event-attributed method passes its enum id to WriteEvent, and that id has to
 * match the one in its attribute. The Keywords flags let listeners filter by area, and a
 * MEF-exported provider reports the same source name.
 */
using System;
using System.Diagnostics.Tracing;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.CompilerServices;

using NationalInstruments.Core;
using NationalInstruments.PlatformFramework;
using NationalInstruments.SoftFrontPanel.Design;

namespace NationalInstruments.InstrumentFramework.EventTracing
{
    /// <summary>
    /// Event Source for the Instrument Framework.
    /// </summary>
    [EventSource(Name = InstrumentFrameworkEventSource.EventSourceName)]
    internal sealed class InstrumentFrameworkEventSource : EventSourceBase
    {
        /// <summary>
        /// Name of the Event Source.
        /// </summary>
        public const string EventSourceName = "NI-InstrumentFramework";

        /// <summary>
        /// Lazy with its default thread-safety mode runs the factory at most once, even when
        /// several threads read Log at the same moment. So only one instance of this source is
        /// built, and none is built until something first asks for it.
        /// </summary>
        private static readonly Lazy<InstrumentFrameworkEventSource> _lazyLog = new Lazy<InstrumentFrameworkEventSource>(() => new InstrumentFrameworkEventSource());
        /// <summary>
        /// Private so that Log is the only way to get an instance, and every event goes through the
        /// one object it returns.
        /// </summary>
        private InstrumentFrameworkEventSource() { }
        /// <summary>
        /// Singleton accessor.
        /// </summary>
        public static InstrumentFrameworkEventSource Log
        {
            // The first read runs the Lazy factory and constructs the source; every later read
            // returns that same instance.
            get { return _lazyLog.Value; }
        }

        /// <summary>
        /// Id's for Events.
        /// </summary>
        public enum InstrumentFrameworkTraceEventId
        {
            /// <summary>Unused value.</summary>
            None = 0,
            /// <summary>An unsupported device type was discovered.</summary>
            UnsupportedSoftFrontPanelDeviceType = 1,
            /// <summary>An unexpected exception has occurred and should be logged.</summary>
            ExceptionOccurred = 2,
            /// <summary>The probed device doesn't have any associated SFP types.</summary>
            NoMatchingSoftFrontPanelsForDevice = 3,
            /// <summary>A SFP device had more than one test type available.</summary>
            MultipleSoftFrontPanelsSupportsDevice = 4,
            /// <summary>A driver factory has claimed a device.</summary>
            DriverFactoryFoundUsableDevice = 5,

            /// <summary>A device supports a model definition type but does not support the unified SFP.</summary>
            DeviceDoesNotSupportInstrumentPanels = 6,
            /// <summary>A device claims it supports a model definition type, but there's no driver plugin that recognizes or can support it.</summary>
            NoDriverPluginRecognizesDevice = 7,
            /// <summary>A device claims it supports a model definition type, but there IS a driver plugin that recognizes it yet doesn't support the device.</summary>
            DriverPluginDoesNotSupportDevice = 8,
            /// <summary>The driver doesn't meet the complete version requirement by the SFP.</summary>
            DriverVersionTooOld = 9,
            /// <summary>The driver doesn't follow best practices and never puts a min required version.</summary>
            DriverDoesNotAdvertiseMinimumVersion = 10,
            /// <summary>Instrument has entered error state</summary>
            InstrumentGoToErrorState = 11,
            /// <summary>Instrument has a new nextState and route</summary>
            InstrumentGoToStateUnconditionally = 12,
            /// <summary>Instrument's next state didn't change because condition wasn't met</summary>
            InstrumentGoToStateOnConditionNotMet = 13,
            /// <summary>Instrument isn't allowed and is going to shutdown instead</summary>
            InstrumentForcedToShutdownStateDueToError = 14,
            /// <summary>Instrument is about to go to another state</summary>
            InstrumentGoToNextState = 15,
            /// <summary>Instrument has completed transition to another state</summary>
            InstrumentCompletedStateTransition = 16,
            /// <summary>Instrument has arrived at a route</summary>
            InstrumentArrivedAtStateWaypoint = 17,
            /// <summary>Instrument has completed transitioning to the currentState</summary>
            InstrumentCompletedAllStateTransitions = 18,
            /// <summary>Instrument is calling a method</summary>
            InvokingInstrumentOperationsMethod = 19,
            /// <summary>A device was added to the device manager</summary>
            DeviceAdded = 20,
            /// <summary>The name of a device has been changed</summary>
            DeviceRenamed = 21,
            /// <summary>A device has been removed from device manager</summary>
            DeviceRemoved = 22,

            /// <summary>Couldn't find a device with the source string.</summary>
            FailedToFindDeviceInfoForSource = 23,
            /// <summary>No device info associated with the name given.</summary>
            FailedToFindDeviceInfoForDeviceName = 24,
            /// <summary>Error message for identifying when the name list sizes are incompatible.</summary>
            RenameDeviceListCountMismatch = 25,
            /// <summary>The device was renamed, but was unable to be found for bookkeeping in the Unified Device Manager.</summary>
            MissingDeviceInUnifiedDeviceManagerAfterDeviceRename = 26,
            /// <summary>The device is orphaned and has no parent.</summary>
            DetectedOrphanedDevice = 27,

            /// <summary>The driver does not support debugging (or isn't registered in driver universe)</summary>
            DriverDoesNotSupportDebug = 28,
            /// <summary>The device does not have debugging enabled.</summary>
            DeviceDebuggingDisabled = 29,
            /// <summary>StartInstrument called, but it's not allowed.</summary>
            StartInstrumentWhileDisallowed = 30,
            /// <summary>StopInstrument called, but it's not allowed.</summary>
            StopInstrumentWhileDisallowed = 31,
            /// <summary>When stopping, the polling timer shouldn't be canceled. This shouldn't occur.</summary>
            PollTimerCanceled = 32,
            /// <summary>A mode was passed that is not supported</summary>
            UnsupportedFormattingMode = 33,
            /// <summary>The desired source is not contained in the list of callable group sources.</summary>
            DesiredSourceNotInAvailableSources = 34,
            /// <summary>The User memento has changed, which is overwriting the driver memento.</summary>
            UserMementoOverwritingDriverMemento = 35,
            /// <summary>The Driver memento has changed, which is overwriting the User memento.</summary>
            DriverMementoOverwritingUserMemento = 36,
            /// <summary>Exchanging configurations failed for the given channel. </summary>
            ExchangeConfigurationFailed = 37,
            /// <summary>Driver doesn't support device because Driver Utility determined it isn't persistent.</summary>
            DeviceNotPersistent = 38,
            /// <summary>No Driver Factory claims it supports a device.</summary>
            NoDriverFactoryClaimedDevice = 39,
            /// <summary>Attempting to schedule a task on a WorkQueue after the work queue has been marked as complete for adding.</summary>
            TaskScheduledAfterWorkQueueCompletedAdding = 40,
            // If updating to the id's further than TaskScheduledAfterWorkQueueCompletedAdding, 
            // DeviceHandlingUtilities_IsDeviceSupportedAsPerSupportingDriver needs to be updated to reflect that!
            // A third party plugin could be claiming an id that an installer isn't aware of.
        }

        /// <summary>
        /// Event keywords for different channels.
        /// New filters should use powers of 2.
        /// </summary>
        public static class Keywords
        {
            /// <summary>
            /// Device Discovery events.
            /// </summary>
            public const EventKeywords DeviceDiscovery = (EventKeywords)(1 << 0);
            /// <summary>
            /// Instrument State Machine events.
            /// </summary>
            public const EventKeywords InstrumentStateMachine = (EventKeywords)(1 << 1);
            /// <summary>
            /// Instrument Operations events.
            /// </summary>
            public const EventKeywords InstrumentOperations = (EventKeywords)(1 << 2);
            /// <summary>
            /// Device Management events.
            /// </summary>
            public const EventKeywords DeviceManagement = (EventKeywords)(1 << 3);
            /// <summary>
            /// Work sequencer events.
            /// </summary>
            public const EventKeywords WorkSequencer = (EventKeywords)(1 << 4);
        }

        /// <summary>
        /// Wrappers like this are marked NonEvent so EventSource does not treat them as events in
        /// its manifest. They take framework objects that the manifest cannot describe and forward
        /// plain strings to a private Event method.
        /// </summary>
        [NonEvent]
        public void UnsupportedSoftFrontPanelDevice(NationalInstruments.SourceModel.ISystemModelContent unsupportedDevice)
        {
            // IsEnabled() is false when no listener has enabled this source, so the Name read,
            // GetDeviceType call and ToString formatting are skipped. It is true for any enabled
            // listener, even one whose level or keyword filter would drop this particular event.
            if (IsEnabled())
            {
                // Both arguments are strings, so overload resolution picks the private Event
                // method below rather than recursing into this wrapper.
                UnsupportedSoftFrontPanelDevice(unsupportedDevice.Name, unsupportedDevice.GetDeviceType().ToString());
            }
        }

        /// <summary>
        /// The id in the attribute, the id passed to WriteEvent and the enum value must agree. With
        /// deviceName "Dev1" and type text T, the Message reads "Dev1 is an unsupported uSFP device
        /// type: 'T'".
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.UnsupportedSoftFrontPanelDeviceType,
            Level = EventLevel.Informational,
            Keywords = Keywords.DeviceDiscovery,
            Message = "{0} is an unsupported uSFP device type: '{1}'")]
        void UnsupportedSoftFrontPanelDevice(string deviceName, string deviceType)
        {
            // The two-string WriteEvent overload records the payload in parameter order, and that
            // is the order the Message placeholders {0} and {1} rely on.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.UnsupportedSoftFrontPanelDeviceType, deviceName, deviceType);
        }

        /// <summary>
        /// CallerMemberName makes the compiler supply the calling member's name when the caller
        /// leaves the argument out. A call made from inside a method named Connect therefore
        /// records "Connect".
        /// </summary>
        [NonEvent]
        public void ExceptionOccurred(Exception exception, [CallerMemberName] string callerMemberName = "")
        {
            // Exception.ToString() builds the type, message, inner exceptions and stack trace,
            // which can be long. The guard keeps that work off the path when nothing is listening.
            if (IsEnabled())
            {
                // The argument order is reversed from the public signature: the caller name goes
                // first because the Message shows it as {0}, ahead of the exception text.
                ExceptionOccurred(callerMemberName, exception.ToString());
            }
        }

        /// <summary>
        /// No Keywords are set, so the event's keyword value is zero. EventSource delivers
        /// zero-keyword events to any listener enabled at a suitable level, whatever keyword mask
        /// that listener asked for. Error is the least verbose level among these events.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.ExceptionOccurred,
            Level = EventLevel.Error,
            Message = "{0} exception! {1}")]
        void ExceptionOccurred(string callerMemberName, string exceptionString)
        {
            // With the Connect example the rendered text begins "Connect exception! " followed by
            // the full exception text.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.ExceptionOccurred, callerMemberName, exceptionString);
        }

        /// <summary>
        /// The probed device doesn't have any associated SFP types.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.NoMatchingSoftFrontPanelsForDevice,
            Level = EventLevel.Informational,
            Keywords = Keywords.DeviceDiscovery,
            Message = "The device '{0}' doesn't have any SFP types that support it.")]
        public void NoMatchingSoftFrontPanelsForDevice(string deviceName)
        {
            // The argument is already a string, so this event needs no NonEvent wrapper.
            // WriteEvent itself does nothing while the source is disabled.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.NoMatchingSoftFrontPanelsForDevice, deviceName);
        }


        /// <summary>
        /// Reports the device together with every soft front panel that matched it in one event, so
        /// the whole candidate list shows up in a single message.
        /// </summary>
        [NonEvent]
        public void MultipleSoftFrontPanelsSupportsDevice(NationalInstruments.SourceModel.ISystemModelContent probedDevice,
            IReadOnlyList<ISoftFrontPanel> supportedSoftFrontPanels)
        {
            // Guarded because the LINQ projection and the join below allocate even when no
            // listener would record the result.
            if (IsEnabled())
            {
                // Projects each panel to its ModelDefinitionType and joins the results with ", ".
                // Two panels of types A and B give "A, B"; an empty list gives an empty string.
                var joinedSfps = string.Join(", ", supportedSoftFrontPanels.Select(sfp => sfp.ModelDefinitionType));
                MultipleSoftFrontPanelsSupportsDevice(probedDevice.Name, joinedSfps);
            }
        }

        /// <summary>
        /// {0} takes the device name and {1} the joined list built in the wrapper, so the text
        /// lists every competing panel type.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.MultipleSoftFrontPanelsSupportsDevice,
            Level = EventLevel.Informational,
            Keywords = Keywords.DeviceDiscovery,
            Message = "More than one SFP type supports device '{0}'! Expecting only one of '{1}'")]
        void MultipleSoftFrontPanelsSupportsDevice(string deviceName, string softFrontPanelsList)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.MultipleSoftFrontPanelsSupportsDevice, deviceName, softFrontPanelsList);
        }

        /// <summary>
        /// The factory is identified only by its ToString result. Whatever that returns appears as
        /// the driver name in the trace.
        /// </summary>
        [NonEvent]
        public void DriverFactoryFoundUsableDevice(IDriverFactory driverFactory, IDeviceCreationInformation probedDevice)
        {
            if (IsEnabled())
            {
                DriverFactoryFoundUsableDevice(driverFactory.ToString(), probedDevice.DeviceName);
            }
        }

        /// <summary>
        /// {0} is the factory text and {1} the device name, matching the argument order the wrapper
        /// passes. Uses the DeviceDiscovery keyword, value 1.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DriverFactoryFoundUsableDevice,
            Level = EventLevel.Informational,
            Keywords = Keywords.DeviceDiscovery,
            Message = "The driver '{0}' claimed the device '{1}'")]
        void DriverFactoryFoundUsableDevice(string driverFactoryName, string deviceName)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DriverFactoryFoundUsableDevice, driverFactoryName, deviceName);
        }

        /// <summary>
        /// A device supports a model definition type but does not support the unified SFP.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DeviceDoesNotSupportInstrumentPanels,
            Level = EventLevel.Warning,
            Keywords = Keywords.DeviceDiscovery,
            Message = "The device '{0}' supports a '{1}' document but does not support the Unified Soft Front Panel.")]
        public void DeviceDoesNotSupportInstrumentPanels(string deviceName, string instrumentModelDefintionType)
        {
            // deviceName fills {0} and the model definition type fills {1}. Swapping the two
            // arguments at a call site would swap them in the rendered text.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DeviceDoesNotSupportInstrumentPanels, deviceName, instrumentModelDefintionType);
        }

        /// <summary>
        /// A device claims it supports a model definition type, but there's no driver plugin that recognizes or can support it.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.NoDriverPluginRecognizesDevice,
            Level = EventLevel.Warning,
            Keywords = Keywords.DeviceDiscovery,
            Message = "The device '{0}' claims it supports a '{1}' document, but there is no driver plugin that recognizes or supports the device.")]
        public void NoDriverPluginRecognizesDevice(string deviceName, string instrumentModelDefintionType)
        {
            // Same two-string shape as DeviceDoesNotSupportInstrumentPanels but a distinct id, 7
            // instead of 6. Listeners tell the two cases apart by id, not by payload.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.NoDriverPluginRecognizesDevice, deviceName, instrumentModelDefintionType);
        }

        /// <summary>
        /// A device claims it supports a model definition type, but there IS a driver plugin that recognizes it yet doesn't support the device.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DriverPluginDoesNotSupportDevice,
            Level = EventLevel.Warning,
            Keywords = Keywords.DeviceDiscovery,
            Message = "The device '{0}' claims it supports a '{1}' document via '{2}', but that driver plugin doesn't recognize or support the device.")]
        public void DriverPluginDoesNotSupportDevice(string deviceName, string instrumentModelDefintionType, string driverName)
        {
            // Three strings are written in parameter order and fill {0}, {1} and {2}. The driver
            // name comes last and lands in the "via" slot of the sentence.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DriverPluginDoesNotSupportDevice, deviceName, instrumentModelDefintionType, driverName);
        }

        /// <summary>
        /// The driver doesn't meet the complete version requirement by the SFP.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DriverVersionTooOld,
            Level = EventLevel.Warning,
            Keywords = Keywords.DeviceDiscovery,
            Message = "The driver '{0}' is too old to be used by the SFP.")]
        public void DriverVersionTooOld(string driverName)
        {
            // Warning level with the DeviceDiscovery keyword. A listener filtering at
            // Informational with keyword 1 receives this event together with the informational
            // discovery events.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DriverVersionTooOld, driverName);
        }

        /// <summary>
        /// The driver doesn't follow best practices and never puts a min required version.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DriverDoesNotAdvertiseMinimumVersion,
            Level = EventLevel.Warning,
            Keywords = Keywords.DeviceDiscovery,
            Message = "The driver '{0}' does not advertise its minimum required version.")]
        public void DriverDoesNotAdvertiseMinimumVersion(string driverName)
        {
            // Only the driver name is recorded; no version values are part of the payload.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DriverDoesNotAdvertiseMinimumVersion, driverName);
        }

        /// <summary>
        /// Wrapper for the Event method with id 31, which is declared further down. Declaration
        /// order does not matter, because the wrapper is tied to that method by its all-string
        /// parameter list.
        /// </summary>
        [NonEvent]
        public void StopInstrumentWhileDisallowed(IInstrumentMemento instrumentMemento, InstrumentState currentState, bool isWalking, IReadOnlyList<InstrumentState> activeRoute)
        {
            if (IsEnabled())
            {
                // The bool's ToString gives "True" or "False", and the route states are joined
                // with ", ". A route of states A then B gives "A, B", and an empty route gives an
                // empty string.
                StopInstrumentWhileDisallowed(instrumentMemento.ToString(), currentState.ToString(), isWalking.ToString(), string.Join(", ", activeRoute));
            }
        }
        /// <summary>
        /// This wrapper and the state-machine wrappers after it identify the instrument by its
        /// memento's ToString text. That text is the only instrument identity in these events.
        /// </summary>
        [NonEvent]
        public void InstrumentGoToErrorState(IInstrumentMemento instrumentMemento, InstrumentState currentState, InstrumentState nextState)
        {
            if (IsEnabled())
            {
                // Each state is converted with ToString, so the trace shows state names as text
                // rather than numeric values.
                InstrumentGoToErrorState(instrumentMemento.ToString(), currentState.ToString(), nextState.ToString());
            }
        }

        /// <summary>
        /// Error level, while every other InstrumentStateMachine event is Informational, so a
        /// listener filtering at Error still sees this one. The keyword value is 2.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.InstrumentGoToErrorState,
            Level = EventLevel.Error,
            Keywords = Keywords.InstrumentStateMachine,
            Message = "GoToErroredState for {0}: currentState: {1}, nextState: {2}")]
        void InstrumentGoToErrorState(string instrumentMementoString, string currentState, string nextState)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.InstrumentGoToErrorState, instrumentMementoString, currentState, nextState);
        }

        [NonEvent]
        public void InstrumentGoToStateUnconditionally(IInstrumentMemento instrumentMemento, InstrumentState currentState, IReadOnlyList<InstrumentState> destinationStates)
        {
            if (IsEnabled())
            {
                // Joins the whole list of requested destination states with ", ". States A and B
                // give "A, B".
                InstrumentGoToStateUnconditionally(instrumentMemento.ToString(), currentState.ToString(), string.Join(", ", destinationStates));
            }
        }

        /// <summary>
        /// The Message puts {2} before {1}. With instrument text M, current state S and
        /// destinations A and B it reads "GoToStates for M: (A, B) from S". The payload itself
        /// stays in parameter order.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.InstrumentGoToStateUnconditionally,
            Level = EventLevel.Informational,
            Keywords = Keywords.InstrumentStateMachine,
            Message = "GoToStates for {0}: ({2}) from {1}")]
        void InstrumentGoToStateUnconditionally(string instrumentMementoString, string currentState, string destinationStates)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.InstrumentGoToStateUnconditionally, instrumentMementoString, currentState, destinationStates);
        }

        [NonEvent]
        public void InstrumentGoToStateOnConditionNotMet(IInstrumentMemento instrumentMemento, InstrumentState currentState, IReadOnlyList<InstrumentState> destinationStates)
        {
            if (IsEnabled())
            {
                // Joins the destinations that were not entered, in the same way as
                // InstrumentGoToStateUnconditionally, so the two events can be compared side by
                // side.
                InstrumentGoToStateOnConditionNotMet(instrumentMemento.ToString(), currentState.ToString(), string.Join(", ", destinationStates));
            }
        }

        /// <summary>
        /// Also puts {2} before {1}, and records the requested destinations even though the
        /// condition blocked the change.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.InstrumentGoToStateOnConditionNotMet,
            Level = EventLevel.Informational,
            Keywords = Keywords.InstrumentStateMachine,
            Message = "GoToStatesOnCondition for {0}: Not going to states ({2}) from {1}: condition not met")]
        void InstrumentGoToStateOnConditionNotMet(string instrumentMementoString, string currentState, string destinationStates)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.InstrumentGoToStateOnConditionNotMet, instrumentMementoString, currentState, destinationStates);
        }

        [NonEvent]
        public void InstrumentForcedToShutdownStateDueToError(IInstrumentMemento instrumentMemento, InstrumentState originalNextState)
        {
            if (IsEnabled())
            {
                // The third argument is always InstrumentState.Shutdown as text. Callers supply
                // only the state that was originally wanted.
                InstrumentForcedToShutdownStateDueToError(instrumentMemento.ToString(), originalNextState.ToString(), InstrumentState.Shutdown.ToString());
            }
        }

        /// <summary>
        /// Informational despite the error in its name. {1} is the state that was asked for and {2}
        /// the Shutdown state taken instead, e.g. "want to go to A, but going to Shutdown".
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.InstrumentForcedToShutdownStateDueToError,
            Level = EventLevel.Informational,
            Keywords = Keywords.InstrumentStateMachine,
            Message = "GoToNextState for {0}: want to go to {1}, but going to {2}")]
        void InstrumentForcedToShutdownStateDueToError(string instrumentMementoString, string originalNextState, string shutdownState)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.InstrumentForcedToShutdownStateDueToError, instrumentMementoString, originalNextState, shutdownState);
        }

        [NonEvent]
        public void InstrumentGoToNextState(IInstrumentMemento instrumentMemento, InstrumentState currentState, InstrumentState nextState)
        {
            if (IsEnabled())
            {
                // Passes the current state, then the target state, matching "going from {1} to
                // {2}".
                InstrumentGoToNextState(instrumentMemento.ToString(), currentState.ToString(), nextState.ToString());
            }
        }

        /// <summary>
        /// Completion of a step is a separate event, id 16. A trace shows a finished move only when
        /// both events appear for the same instrument text.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.InstrumentGoToNextState,
            Level = EventLevel.Informational,
            Keywords = Keywords.InstrumentStateMachine,
            Message = "GoToNextState for {0}: going from {1} to {2}")]
        void InstrumentGoToNextState(string instrumentMementoString, string currentState, string nextState)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.InstrumentGoToNextState, instrumentMementoString, currentState, nextState);
        }


        [NonEvent]
        public void InstrumentCompletedStateTransition(IInstrumentMemento instrumentMemento, InstrumentState previousState, InstrumentState newState)
        {
            if (IsEnabled())
            {
                // The previous state is passed before the new one, so {1} is where the instrument
                // came from and {2} where it is now.
                InstrumentCompletedStateTransition(instrumentMemento.ToString(), previousState.ToString(), newState.ToString());
            }
        }

        /// <summary>
        /// Shares the "OnStateTransitionComplete" prefix with ids 17 and 18. Consumers should
        /// separate these three by event id rather than by message text.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.InstrumentCompletedStateTransition,
            Level = EventLevel.Informational,
            Keywords = Keywords.InstrumentStateMachine,
            Message = "OnStateTransitionComplete for {0}: completed transition from {1} to {2}")]
        void InstrumentCompletedStateTransition(string instrumentMementoString, string previousState, string newState)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.InstrumentCompletedStateTransition, instrumentMementoString, previousState, newState);
        }

        [NonEvent]
        public void InstrumentArrivedAtStateWaypoint(IInstrumentMemento instrumentMemento, InstrumentState waypointState)
        {
            if (IsEnabled())
            {
                // Only the waypoint reached is recorded, not the remaining route.
                InstrumentArrivedAtStateWaypoint(instrumentMemento.ToString(), waypointState.ToString());
            }
        }

        /// <summary>
        /// Same prefix as ids 16 and 18; the text "arrived at route waypoint" marks an intermediate
        /// stop.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.InstrumentArrivedAtStateWaypoint,
            Level = EventLevel.Informational,
            Keywords = Keywords.InstrumentStateMachine,
            Message = "OnStateTransitionComplete for {0}: arrived at route waypoint {1}")]
        void InstrumentArrivedAtStateWaypoint(string instrumentMementoString, string waypointState)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.InstrumentArrivedAtStateWaypoint, instrumentMementoString, waypointState);
        }

        [NonEvent]
        public void InstrumentCompletedAllStateTransitions(IInstrumentMemento instrumentMemento, InstrumentState currentState)
        {
            if (IsEnabled())
            {
                // The state passed here is the one the instrument rests in once no waypoints
                // remain.
                InstrumentCompletedAllStateTransitions(instrumentMemento.ToString(), currentState.ToString());
            }
        }

        /// <summary>
        /// {1} is the final current state; no route contents are recorded.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.InstrumentCompletedAllStateTransitions,
            Level = EventLevel.Informational,
            Keywords = Keywords.InstrumentStateMachine,
            Message = "OnStateTransitionComplete for {0}: no more waypoints in activeRoute to current state {1}")]
        void InstrumentCompletedAllStateTransitions(string instrumentMementoString, string currentState)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.InstrumentCompletedAllStateTransitions, instrumentMementoString, currentState);
        }

        /// <summary>
        /// params lets callers list the invoked method's arguments directly. For example, passing
        /// an operations object, "SetRange", 5 and true records those two values.
        /// </summary>
        [NonEvent]
        public void InvokingInstrumentOperationsMethod<TMementoType, TDriverOperations>(IInstrumentOperations<TMementoType, TDriverOperations> instrumentOperations, string methodName, params object[] methodParameters)
            where TMementoType : class, IInstrumentMemento
            where TDriverOperations : class, IDriverOperations
        {
            // Guarded because ToString on the operations object and the join over the boxed
            // parameters allocate even when nothing is listening.
            if (IsEnabled())
            {
                // Each parameter is rendered with its ToString and joined with ", ". The arguments
                // 5 and true give "5, True".
                InvokingInstrumentOperationsMethod(instrumentOperations.ToString(), methodName, string.Join(", ", methodParameters));
            }
        }

        /// <summary>
        /// The Message renders like a call: operations text, a dot, the method name, then the
        /// parameters in parentheses, e.g. "Ops.SetRange(5, True)". Uses the InstrumentOperations
        /// keyword, value 4.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.InvokingInstrumentOperationsMethod,
            Level = EventLevel.Informational,
            Keywords = Keywords.InstrumentOperations,
            Message = "{0}.{1}({2})")]
        void InvokingInstrumentOperationsMethod(string instrumentOperationsString, string methodName, string parametersString)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.InvokingInstrumentOperationsMethod, instrumentOperationsString, methodName, parametersString);
        }

        [NonEvent]
        public void DeviceAdded(IDeviceCreationInformation creationInfo)
        {
            if (IsEnabled())
            {
                // Records the device's name and its DeviceType converted with ToString.
                DeviceAdded(creationInfo.DeviceName, creationInfo.DeviceType.ToString());
            }
        }

        /// <summary>
        /// Uses the DeviceManagement keyword, value 8. A listener enabling keywords 2 and 8 (mask
        /// 10) receives state-machine and device-management events, plus the keyword-less ones.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DeviceAdded,
            Level = EventLevel.Informational,
            Keywords = Keywords.DeviceManagement,
            Message = "Device added to DeviceManager: '{0}' ({1})")]
        void DeviceAdded(string deviceName, string deviceType)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DeviceAdded, deviceName, deviceType);
        }

        [Event((Int32)InstrumentFrameworkTraceEventId.DeviceRenamed,
            Level = EventLevel.Informational,
            Keywords = Keywords.DeviceManagement,
            Message = "Device '{0}' renamed to '{1}'")]
        public void DeviceRenamed(string oldDeviceName, string newDeviceName)
        {
            // Both names are written exactly as given; no device lookup happens here.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DeviceRenamed, oldDeviceName, newDeviceName);
        }

        [Event((Int32)InstrumentFrameworkTraceEventId.DeviceRemoved,
            Level = EventLevel.Informational,
            Keywords = Keywords.DeviceManagement,
            Message = "Device '{0}' removed from Device Manager")]
        public void DeviceRemoved(string removedDeviceName)
        {
            // Only the name of the removed device is recorded.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DeviceRemoved, removedDeviceName);
        }

        [Event((Int32)InstrumentFrameworkTraceEventId.FailedToFindDeviceInfoForSource,
            Level = EventLevel.Warning,
            Keywords = Keywords.DeviceManagement,
            Message = "Couldn't find device info for source '{0}'")]
        public void FailedToFindDeviceInfoForSource(string source)
        {
            // The source string goes straight into the payload and fills {0} inside quotes.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.FailedToFindDeviceInfoForSource, source);
        }

        [Event((Int32)InstrumentFrameworkTraceEventId.FailedToFindDeviceInfoForDeviceName,
            Level = EventLevel.Warning,
            Keywords = Keywords.DeviceManagement,
            Message = "Couldn't find device info for device name {0}")]
        public void FailedToFindDeviceInfoForDeviceName(string deviceName)
        {
            // Unlike the source variant, the Message does not quote {0}, so an empty name leaves
            // nothing visible after "device name".
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.FailedToFindDeviceInfoForDeviceName, deviceName);
        }

        [Event((Int32)InstrumentFrameworkTraceEventId.RenameDeviceListCountMismatch,
            Level = EventLevel.Warning,
            Keywords = Keywords.DeviceManagement,
            Message = "Attempting to rename devices when the information lists are unbalanced. Original list count: {0}, new list count: {1}")]
        public void RenameDeviceListCountMismatch(int oldRenameListCount, int newRenameListCount)
        {
            // Uses the two-int WriteEvent overload, so the counts are stored as integers rather
            // than text. Counts 3 and 2 give "Original list count: 3, new list count: 2".
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.RenameDeviceListCountMismatch, oldRenameListCount, newRenameListCount);
        }

        [NonEvent]
        public void MissingDeviceInUnifiedDeviceManagerAfterDeviceRename(
            HardwareRenamedInformation originalHardwareInfo,
            IDeviceRenameInformation renameDeviceInfo)
        {
            if (IsEnabled())
            {
                // Combines two inputs: the old name and the model name (via GetModelName on its
                // Hardware) come from the original hardware information, and the new name comes
                // from the rename information.
                MissingDeviceInUnifiedDeviceManagerAfterDeviceRename(originalHardwareInfo.OldName, originalHardwareInfo.Hardware.GetModelName(), renameDeviceInfo.NewDeviceName);
            }
        }
        /// <summary>
        /// {0} is the old name, {1} the model name and {2} the new name, matching the order the
        /// wrapper passes them.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.MissingDeviceInUnifiedDeviceManagerAfterDeviceRename,
            Level = EventLevel.Warning,
            Keywords = Keywords.DeviceManagement,
            Message = "The device '{0}' (model '{1}') was renamed to '{2}', but the device couldn't be found in the Unified Device Manager for bookkeeping.")]
        void MissingDeviceInUnifiedDeviceManagerAfterDeviceRename(string originalDeviceName, string deviceModelName, string newDeviceName)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.MissingDeviceInUnifiedDeviceManagerAfterDeviceRename, originalDeviceName, deviceModelName, newDeviceName);
        }

        /// <summary>
        /// The device is orphaned and has no parent.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DetectedOrphanedDevice,
            Level = EventLevel.Warning,
            Keywords = Keywords.DeviceManagement,
            Message = "The device '{0}' appears to be orphaned and has no parent.")]
        public void DetectedOrphanedDevice(string deviceName)
        {
            // A Warning under the DeviceManagement keyword; only the device name is recorded.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DetectedOrphanedDevice, deviceName);
        }

        /// <summary>
        /// Sets no keyword, so like ExceptionOccurred it reaches listeners regardless of their
        /// keyword mask, here at Informational level.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DriverDoesNotSupportDebug,
            Level = EventLevel.Informational,
            Message = "The driver '{0}' does not support Debug Mode.")]
        public void DriverDoesNotSupportDebug(string driverName)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DriverDoesNotSupportDebug, driverName);
        }

        /// <summary>
        /// Keyword-less Informational event with the device name as its only payload.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DeviceDebuggingDisabled,
            Level = EventLevel.Informational,
            Message = "The device '{0}' does not have Debug Mode enabled.")]
        public void DeviceDebuggingDisabled(string deviceName)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DeviceDebuggingDisabled, deviceName);
        }



        /// <summary>
        /// Carries no payload and uses the id-only WriteEvent overload, so its Message has no
        /// placeholders.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.StartInstrumentWhileDisallowed,
            Level = EventLevel.Warning,
            Message = "You're trying to start the instrument, but you're not allowed.")]
        public void StartInstrumentWhileDisallowed()
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.StartInstrumentWhileDisallowed);
        }


        /// <summary>
        /// Four strings go beyond the fixed-arity string overloads of WriteEvent, so this call uses
        /// the params object[] overload, which builds an argument array on each write.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.StopInstrumentWhileDisallowed,
            Level = EventLevel.Warning,
            Message = "You're trying to stop the instrument, but you're not allowed. Instrument: {0}, CurrentState: {1}, IsWalking: {2}, ActiveRoute: {3}")]
        void StopInstrumentWhileDisallowed(string instrumentMementoString, string currentState, string isWalking, string activeRoute)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.StopInstrumentWhileDisallowed, instrumentMementoString, currentState, isWalking, activeRoute);
        }


        /// <summary>
        /// A payload-free, keyword-less Informational event; only its id and timestamp distinguish
        /// occurrences.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.PollTimerCanceled,
            Level = EventLevel.Informational,
            Message = "The poll timer has been canceled somehow.")]
        public void PollTimerCanceled()
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.PollTimerCanceled);
        }

        /// <summary>
        /// Converts the mode with ToString before logging, so the trace holds the mode's text
        /// rather than its type.
        /// </summary>
        [NonEvent]
        public void UnsupportedFormattingMode(DoubleFormattingMode mode)
        {
            if (IsEnabled())
            {
                UnsupportedFormattingMode(mode.ToString());
            }
        }

        /// <summary>
        /// Keyword-less Warning with the mode text filling {0}.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.UnsupportedFormattingMode,
            Level = EventLevel.Warning,
            Message = "Unsupported formatting mode: {0}")]
        void UnsupportedFormattingMode(string mode)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.UnsupportedFormattingMode, mode);
        }

        /// <summary>
        /// desiredSource fills {0} inside quotes; the Message's question about unplugging is fixed
        /// text.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DesiredSourceNotInAvailableSources,
            Level = EventLevel.Warning,
            Message = "'{0}' is no longer in the list of available sources! was the device unplugged?")]
        public void DesiredSourceNotInAvailableSources(string desiredSource)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DesiredSourceNotInAvailableSources, desiredSource);
        }

        [NonEvent]
        public void UserMementoOverwritingDriverMemento(Internal.IAttributeInternal modelAttribute, Internal.IAttributeInternal driverAttribute)
        {
            if (IsEnabled())
            {
                // Passes the model attribute first and the driver attribute second, matching the
                // private overload's parameter order.
                UserMementoOverwritingDriverMemento(modelAttribute.ToString(), driverAttribute.ToString());
            }
        }

        /// <summary>
        /// The Message puts {1} before {0}, so with driver attribute D and model attribute M it
        /// ends "D : M". The overwritten driver side is shown first.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.UserMementoOverwritingDriverMemento,
            Level = EventLevel.Warning,
            Message = "Mementos have conflicting changes! The User Memento is going to overwrite the change requested by the Driver Memento: {1} : {0}")]
        void UserMementoOverwritingDriverMemento(string modelAttributeString, string driverAttributeString)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.UserMementoOverwritingDriverMemento, modelAttributeString, driverAttributeString);
        }

        [NonEvent]
        public void DriverMementoOverwritingUserMemento(Internal.IAttributeInternal driverAttribute, Internal.IAttributeInternal modelAttribute)
        {
            if (IsEnabled())
            {
                // Here the driver attribute comes first in the parameter list, the opposite of
                // UserMementoOverwritingDriverMemento.
                DriverMementoOverwritingUserMemento(driverAttribute.ToString(), modelAttribute.ToString());
            }
        }

        /// <summary>
        /// Also prints {1} : {0}, which here gives "M : D". In both memento events the side whose
        /// change is overwritten appears first, followed by the side that wins.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DriverMementoOverwritingUserMemento,
            Level = EventLevel.Warning,
            Message = "Mementos have conflicting changes! The Driver Memento is going to overwrite the change requested by the User Memento: {1} : {0}")]
        void DriverMementoOverwritingUserMemento(string driverAttributeString, string modelAttributeString)
        {
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.DriverMementoOverwritingUserMemento, driverAttributeString, modelAttributeString);
        }

        /// <summary>
        /// Message for when IChannel.ExchangeConfiguration fails.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.ExchangeConfigurationFailed,
            Level = EventLevel.Warning,
            Message = "ExchangeConfiguration failed, skipping channel '{0}'.")]
        public void ExchangeConfigurationFailed(string channelName)
        {
            // A keyword-less Warning carrying only the skipped channel's name.
            WriteEvent((Int32)InstrumentFrameworkTraceEventId.ExchangeConfigurationFailed, channelName);
        }

        [NonEvent]
        public void DeviceNotPersistent(Internal.DeviceDescriptor deviceDescriptor)
        {
            if (IsEnabled())
            {
                // Only the descriptor's DeviceName is recorded.
                DeviceNotPersistent(deviceDescriptor.DeviceName);
            }
        }

        /// <summary>
        /// A DeviceDiscovery event at Informational level; {0} is the rejected device's name.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.DeviceNotPersistent,
            Level = EventLevel.Informational,
            Keywords = Keywords.DeviceDiscovery,
            Message = "Driver Factory's Driver Utility determined '{0}' is not persistent and the device is rejected as a usable device.")]
        void DeviceNotPersistent(string deviceName)
        {
            // Casts with int, which is the same type as Int32 used elsewhere, so the id matches
            // the attribute.
            WriteEvent((int)InstrumentFrameworkTraceEventId.DeviceNotPersistent, deviceName);
        }

        [NonEvent]
        public void NoDriverFactoryClaimedDevice(NationalInstruments.SourceModel.ISystemModelContent systemModelContent)
        {
            if (IsEnabled())
            {
                // The device is identified by the system model content's Name.
                NoDriverFactoryClaimedDevice(systemModelContent.Name);
            }
        }

        /// <summary>
        /// Pairs with DriverFactoryFoundUsableDevice (id 5) in the DeviceDiscovery keyword:
        /// together they show whether some factory claimed a device or none did.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.NoDriverFactoryClaimedDevice,
            Level = EventLevel.Informational,
            Keywords = Keywords.DeviceDiscovery,
            Message = "No Driver Factory claims to support device '{0}' and the device is rejected as a usable device.")]
        void NoDriverFactoryClaimedDevice(string deviceName)
        {
            WriteEvent((int)InstrumentFrameworkTraceEventId.NoDriverFactoryClaimedDevice, deviceName);
        }

        /// <summary>
        /// An Error level event under the WorkSequencer keyword, value 16. It is the only event
        /// using that keyword.
        /// </summary>
        [Event((Int32)InstrumentFrameworkTraceEventId.TaskScheduledAfterWorkQueueCompletedAdding,
            Level = EventLevel.Error,
            Keywords = Keywords.WorkSequencer,
            Message = "You're trying to schedule a task after the WorkQueue has been marked as complete for adding.")]
        public void TaskScheduledAfterWorkQueueCompletedAdding()
        {
            // Uses the id-only overload; the trace records that the scheduling was attempted but
            // nothing about the task.
            WriteEvent((int)InstrumentFrameworkTraceEventId.TaskScheduledAfterWorkQueueCompletedAdding);
        }
    }

    /// <summary>
    /// Exports an event source for the device manager.
    /// </summary>
    [Export(typeof(IEventSourceProvider))]
    [PartMetadata("RootContainer", "")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal sealed class InstrumentFrameworkEventSourceProvider : IEventSourceProvider
    {
        /// <summary>
        /// Name of the Event Source.
        /// </summary>
        public string EventSourceName { get { return InstrumentFrameworkEventSource.EventSourceName; } }
    }
}
