using JetBrains.Annotations;
namespace NationalInstruments.InstrumentFramework.Axis.Internal
{
    // Encapsulate some of the state needed to compute a time axis' min/max values.
    //
    // Goals of this code:
    //      * Provide intuitive behavior for a natural (and successful) use case
    //      * Prevent unexpected values from appearing in response to a mid-use configuration change.
    //
    // As an example, consider the "round chart" or 'scrolling' use-case, where data is plotted
    // from left-to-right and we keep track of the most-recent display duration.
    //
    // Also consider the user behavior; e.g. loading configurations, changing durations, and other event sequences.
    internal sealed class ChartRangeHandler
    {
        private readonly TimeAxisConfiguration _timeAxisConfiguration;

        /// <summary>
        /// States start Unknown so the first update always lands in Cleared, which anchors the
        /// window at the current minimum before any data decides between partially filled and
        /// scrolling.
        /// </summary>
        private ChartState _newState;
        private ChartState _currentState;

        public ChartRangeHandler(TimeAxisConfiguration timeAxisConfiguration)
        {
            _newState = ChartState.Unknown;
            _currentState = _newState;
            _timeAxisConfiguration = timeAxisConfiguration;
        }

        private double ChartLengthInSeconds => _timeAxisConfiguration.ChartLengthInSeconds.CurrentValue;

        private double Minimum
        {
            get => _timeAxisConfiguration.Minimum;
            set => _timeAxisConfiguration.Minimum = value;
        }

        private double Maximum
        {
            get => _timeAxisConfiguration.Maximum;
            set => _timeAxisConfiguration.Maximum = value;
        }

        public void UpdateMinimumAndMaximumForNewChartLength(IChartInformation chartInformation)
        {
            UpdateState(chartInformation);
            var chartLength = ChartLengthInSeconds;
            // Cleared and PartiallyFilled both keep the left edge fixed and stretch the right
            // edge, so data keeps appearing from the left. With minimum 0 and length 10, maximum
            // becomes 10.
            if (_newState == ChartState.Cleared)
            {
                Maximum = Minimum + chartLength;
            }
            else if (_newState == ChartState.PartiallyFilled)
            {
                Maximum = Minimum + chartLength;
            }
            else if (_currentState == ChartState.Scrolling && _newState == ChartState.Scrolling)
            {
                Minimum = Maximum - chartLength;
            }
            else if (_newState == ChartState.Scrolling)
            {
                Maximum = chartInformation.MostRecentTimestamp;
                Minimum = Maximum - chartLength;
            }
        }

        public void UpdateState(IChartInformation chartInformation)
        {
            // The previous state has to be saved before it is overwritten, because the caller
            // compares the two to tell a continuing scroll from a new one.
            _currentState = _newState;
            if (_newState == ChartState.Unknown || chartInformation.ChartCleared)
            {
                _newState = ChartState.Cleared;
                return;
            }

            _newState = chartInformation.IsChartFilledForChartLength(ChartLengthInSeconds)
                ? ChartState.Scrolling
                : ChartState.PartiallyFilled;
        }

        /// <summary>
        /// A new offset resets the window to start at that offset and span one chart length,
        /// whatever the current state is.
        /// </summary>
        public void OnOffsetChanged()
        {
            Minimum = _timeAxisConfiguration.Offset.CurrentValue;
            Maximum = Minimum + ChartLengthInSeconds;
        }
    }
}
