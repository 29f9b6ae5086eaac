using System.Collections.Generic;

using NationalInstruments.Controls;
using NationalInstruments.ControlModel;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Axis
{
    /// <summary>
    /// View model for <see cref="TimeAxisConfiguration"/>.
    /// </summary>
    public sealed class TimeAxisConfigurationViewModel : AxisConfigurationViewModel
    {
        private readonly IChartInformation _chartInformation;
        private IList<IViewModelAttributeActionList> _attributeActionLists;
        private TimeFormat _timeFormat;
        private Range<double> _range;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeAxisConfigurationViewModel"/> class
        /// </summary>
        /// <param name="axisConfiguration">The axis configuration.</param>
        /// <param name="instrumentViewModel">The instrument view model.</param>
        /// <param name="chartInformation">The chart information.</param>
        public TimeAxisConfigurationViewModel(
            TimeAxisConfiguration axisConfiguration,
            IInstrumentViewModel instrumentViewModel,
            IChartInformation chartInformation) : base(axisConfiguration, instrumentViewModel)
        {
            _chartInformation = chartInformation;
            UpdateAxisFormat();
            UpdateRange();
        }

        /// <summary>
        /// Gets the time axis configuration.
        /// </summary>
        /// <value>The time axis configuration.</value>
        public TimeAxisConfiguration TimeAxisConfiguration
        {
            get { return (TimeAxisConfiguration)AxisConfiguration; }
        }

        /// <summary>
        /// Gets the chart length in seconds.
        /// </summary>
        /// <value>
        /// The chart length in seconds.
        /// </value>
        public IDoubleViewModelAttribute ChartLengthInSeconds { get; private set; }

        /// <summary>
        /// Gets the time format.
        /// </summary>
        /// <value>The time format.</value>
        public IEnumViewModelAttribute TimeFormat { get; private set; }

        /// <summary>
        /// Gets the Time Format of the Time Axis.
        /// </summary>
        public TimeFormat AxisFormat
        {
            get
            {
                return _timeFormat;
            }

            set
            {
                _timeFormat = value;
                NotifyPropertyChanged(nameof(AxisValueFormatter));
            }
        }

        /// <summary>
        /// Chart view model offset.
        /// </summary>
        public double Offset
        {
            get
            {
                return AxisConfiguration.Offset.CurrentValue;
            }

            set
            {
                AxisConfiguration.Offset.CurrentValue = value;
                NotifyPropertyChanged(nameof(AxisValueFormatter));
            }
        }

        /// <summary>
        /// Gets or sets the chart instance Range
        /// </summary>
        public override Range<double> Range
        {
            get
            {
                return _range;
            }

            set
            {
                if (_range == value)
                {
                    return;
                }

                _range = value;
                // The configuration's limits are updated before OnRangeChanged, because the range
                // handler reads them from the configuration.
                TimeAxisConfiguration.Minimum = value.Minimum;
                TimeAxisConfiguration.Maximum = value.Maximum;
                OnRangeChanged();
                NotifyPropertyChanged(nameof(Range));
            }
        }

        /// <summary>
        /// Gets the axis value formatter.
        /// </summary>
        public override GeneralValueFormatter AxisValueFormatter => new TimeAxisFormatter { Format = "HH:mm:ss.f", AxisFormat = AxisFormat, StartTime = new PrecisionDateTime(Offset) };

        /// <summary>
        /// This method updates the start time of the chart.
        /// </summary>
        /// <param name="startTime">This argument represents the new start time to be set to the chart.</param>
        public void UpdateStartTime(double startTime)
        {
            // The offset is stored before the handler runs, so it computes the new range from the
            // new start time.
            Offset = startTime;
            TimeAxisConfiguration.OnOffsetChanged();
            UpdateRange();
        }

        /// <summary>
        /// This method registers the external notification list.
        /// </summary>
        /// <param name="clientAttributeActionList">This argument represents the external notification list
        /// to be registered.</param>
        public void RegisterClientNotificationsList(IViewModelAttributeActionList clientAttributeActionList)
        {
            // The list is kept so UnregisterCustomNotificationList removes it too; it can only be
            // called after RegisterCustomNotificationList has made the list.
            _attributeActionLists.Add(clientAttributeActionList);
            InstrumentViewModel.AddAttributeActionList(clientAttributeActionList);
        }

        /// <inheritdoc />
        protected override void CreateCustomViewModelAttributes()
        {
            ChartLengthInSeconds = TimeAxisConfiguration.ChartLengthInSeconds.CreateDoubleViewModelAttribute(
                Instrument,
                null,
                Strings.ChartLength,
                NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.TextInput);

            TimeFormat = TimeAxisConfiguration.TimeFormat.CreateEnumViewModelAttribute(Instrument, null, Strings.AxisFormat, EnumControlType.ComboBox);
        }

        /// <inheritdoc />
        protected override void RegisterCustomNotificationList()
        {
            _attributeActionLists = new List<IViewModelAttributeActionList>();
            _attributeActionLists.AddRange(TimeFormat.CreateViewModelAttributeActionLists());

            var attributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            attributeActionList.Add(ChartLengthInSeconds, OnChartLengthChanged);
            attributeActionList.Add(TimeFormat, UpdateAxisFormat);

            _attributeActionLists.Add(attributeActionList);

            foreach (var attributeActionsList in _attributeActionLists)
            {
                InstrumentViewModel.AddAttributeActionList(attributeActionsList);
            }
        }

        /// <inheritdoc />
        protected override void UnregisterCustomNotificationList()
        {
            foreach (var attributeActionsList in _attributeActionLists)
            {
                InstrumentViewModel.RemoveAttributeActionList(attributeActionsList);
            }
        }

        // Update Time Axis Time Format
        private void UpdateAxisFormat()
        {
            AxisFormat = TimeAxisConfiguration.TimeFormat.CurrentValue;
        }

        // Updates the axis minimum and maximum for the new chart length and refreshes the range.
        private void OnChartLengthChanged()
        {
            TimeAxisConfiguration.OnChartLengthChanged(_chartInformation);
            // The handler changes the configuration's limits, and this copies them into Range for
            // the chart.
            UpdateRange();
        }

        // Updates the range from the time axis minimum and maximum values.
        private void UpdateRange()
        {
            Range = new Range<double>(TimeAxisConfiguration.Minimum, TimeAxisConfiguration.Maximum);
        }

        // This method is responsible to update the minimum and maximum value of Chart on panning and zooming operation.
        private void OnRangeChanged()
        {
            TimeAxisConfiguration.UpdateState(_chartInformation);
        }
    }
}
