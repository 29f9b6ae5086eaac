using System;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Helps notify the UX of when an animation should be shown during lengthy state transitions.
    /// </summary>
    /// <remarks>
    /// Animation will not show until <see cref="ShowAnimationDelayMilliseconds"/> and will always be shown 
    /// for a minimum of <see cref="MinimumAnimationVisibleTimeMilliseconds"/>
    /// </remarks>
    public class ProgressAnimationNotifier : IInstrumentStateObserver, IFinalizeViewModelObserver
    {
        /// <summary>
        /// Shows a busy animation only when instrument state changes keep running past a delay, and
        /// keeps it up for a minimum time.
        /// </summary>
        private readonly ICompositionHost _host;
        private readonly Action _showAnimation;
        private readonly Action _hideAnimation;

        private NITaskCompletionSource<bool> _stateTransitionInProgress;
        private DateTime _stateTransitionStartTime;
        private DateTime _mostRecentStateTransitionCompletedTime;

        private double _accumulatedTimeMilliseconds;
        private int _showAnimationCount;

        /// <summary>
        /// Gets how many milliseconds after a state transition that the animation should be shown.
        /// </summary>
        internal int ShowAnimationDelayMilliseconds { get; init; } = 2000;

        /// <summary>
        /// Gets the total milliseconds that an animation should be show after <see cref="ShowAnimationDelayMilliseconds"/>
        /// has been met.
        /// </summary>
        internal int MinimumAnimationVisibleTimeMilliseconds { get; init; } = 500;

        /// <summary>
        /// Gets the time to wait after a state transition has completed to check for another one in progress.
        /// </summary>
        internal int StateTransitionBufferMilliseconds { get; init; } = 250;

        /// <summary>
        /// Gets how long to wait between state transition starts before considering them consecutive.
        /// </summary>
        internal int ResetDataBetweenStateChangeDelayMilliseconds { get; init; } = 2000;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressAnimationNotifier"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">The <see cref="IInstrumentViewModel"/> to watch state transitions on.</param>
        /// <param name="showAnimation">The animation to show during state transitions.</param>
        /// <param name="hideAnimation">The action to when state transition has completed.</param>
        public ProgressAnimationNotifier(IInstrumentViewModel instrumentViewModel, Action showAnimation, Action hideAnimation)
        {
            Verifier.VerifyArgumentIsNotNull(showAnimation, nameof(showAnimation));
            Verifier.VerifyArgumentIsNotNull(hideAnimation, nameof(hideAnimation));

            _showAnimation = showAnimation;
            _hideAnimation = hideAnimation;
            instrumentViewModel.AddStateObserver(this);
            instrumentViewModel.AddFinalizeObserver(this);
            _host = instrumentViewModel.Host;
        }

        private void HandleStateTransitionStarted()
        {
            _stateTransitionStartTime = DateTime.UtcNow;
            // Transitions that start within ResetDataBetweenStateChangeDelayMilliseconds of the
            // last completion add to the same accumulated time, so a burst of short transitions
            // can still trigger the animation.
            if ((_stateTransitionStartTime - _mostRecentStateTransitionCompletedTime).TotalMilliseconds > ResetDataBetweenStateChangeDelayMilliseconds)
            {
                ResetData();
            }

            // Each transition gets its own completion source; the show/hide task waits on it.
            _stateTransitionInProgress = new NITaskCompletionSource<bool>(nameof(ShowHideAnimationAsync));
            ShowHideAnimationAsync(_stateTransitionInProgress).IgnoreAwait();
        }

        private void HandleStateTransitionComplete()
        {
            // A completion with no started transition is ignored; the finalize observer may call
            // this when nothing is in progress.
            if (_stateTransitionInProgress is null)
            {
                return;
            }

            _mostRecentStateTransitionCompletedTime = DateTime.UtcNow;
            // Only time spent inside transitions is added, not the gaps between them.
            _accumulatedTimeMilliseconds += (_mostRecentStateTransitionCompletedTime - _stateTransitionStartTime).TotalMilliseconds;
            _stateTransitionInProgress.SetResult(true);
            _stateTransitionInProgress = null;
        }

        private void ResetData()
        {
            _accumulatedTimeMilliseconds = 0;
            // Making the completion time equal to the start time means the next start is measured
            // from this transition's start.
            _mostRecentStateTransitionCompletedTime = _stateTransitionStartTime;
        }

        private async Task ShowHideAnimationAsync(NITaskCompletionSource<bool> stateTransitionInProgress)
        {
            // Once the accumulated time reaches the delay, later transitions show the animation
            // straight away.
            if (_accumulatedTimeMilliseconds < ShowAnimationDelayMilliseconds)
            {
                // Wait until showAnimationDelayMilliseconds since the start of the first transition
                await Task.WhenAny(Task.Delay(ShowAnimationDelayMilliseconds - (int)_accumulatedTimeMilliseconds), stateTransitionInProgress.Task);
                if (stateTransitionInProgress.Task.IsCompleted)
                {
                    return;
                }
            }

            await ShowAnimationAsync();
            await stateTransitionInProgress.Task;
            await HideAnimationAsync();
        }

        private async Task ShowAnimationAsync()
        {
            // The count tracks overlapping show/hide tasks. Only the first shows the animation and
            // waits the minimum visible time.
            _showAnimationCount++;
            if (_showAnimationCount == 1)
            {
                _showAnimation();
                await Task.Delay(MinimumAnimationVisibleTimeMilliseconds);
            }
        }

        private async Task HideAnimationAsync()
        {
            // The last holder waits a buffer time so a transition that follows right away can take
            // the count first, which keeps the animation from flickering.
            if (_showAnimationCount == 1)
            {
                await Task.Delay(StateTransitionBufferMilliseconds);
            }

            _showAnimationCount--;
            if (_showAnimationCount == 0)
            {
                _hideAnimation();
                // Accumulated time starts from zero again once the animation has been hidden.
                ResetData();
            }
        }

        void IInstrumentStateObserver.OnStateTransitionStarted(IInstrument instrument, InstrumentState state)
        {
            HandleStateTransitionStarted();
        }

        void IInstrumentStateObserver.OnStateTransitionComplete(IInstrument instrument, InstrumentState state)
        {
            HandleStateTransitionComplete();
        }

        void IInstrumentStateObserver.OnInitialize(IInstrument instrument)
        {
        }

        void IInstrumentStateObserver.OnClose(IInstrument instrument)
        {
        }

        void IInstrumentStateObserver.OnStart(IInstrument instrument)
        {
        }

        void IInstrumentStateObserver.OnStop(IInstrument instrument, bool goalStateIsStarted, bool previousStateIsStarted)
        {
        }

        void IInstrumentStateObserver.OnQueryConfiguration(IInstrument instrument)
        {
        }

        void IInstrumentStateObserver.OnUpdateConfiguration(IInstrument instrument)
        {
        }

        void IInstrumentStateObserver.OnChangeMonitorMode(IInstrument instrument, MonitorMode newMonitorMode)
        {
        }

        void IInstrumentStateObserver.OnError(IInstrument instrument)
        {
        }

        void IInstrumentStateObserver.OnShutdown(IInstrument instrument)
        {
        }

        void IFinalizeViewModelObserver.FinalizeViewModel()
        {
            HandleStateTransitionComplete();
        }
    }
}
