using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Axis;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Charting
{
    /// <summary>
    /// Base view model for a chart
    /// </summary>
    public abstract class BaseChartViewModel : BaseViewModel, IChartViewModel
    {
        /// <summary>
        /// If the plots are different measurement types they can occur on separate charts as a result of FuseCharting.  This property returns the 
        /// plots associated with this specific chart.
        /// </summary>
        public IEnumerable<IPlotViewModel> ChartPlotViewModels { get { return GetChartPlotViewModels(); } }
        
        /// <summary>
        /// Determines if there are plots currently bound to the chart in the UI.
        /// </summary>
        public bool IsInUse { get { return GetIsInUse(); } }

        /// <summary>
        /// The Label associated with the Y Axis.  This is the annotation that will appear on the left on vertical charts,
        /// or the bottom on horizontal charts.
        /// </summary>
        public string AxisLabel { get; }
        
        /// <summary>
        /// This is the y-axis configuration for this chart that will appear on all ribbon control panels.
        /// </summary>
        public DoubleAxisConfigurationViewModel YAxisConfigurationViewModel
        {
            get
            {
                // Looked up once and cached, so axes added later are not picked up.
                // SingleOrDefault throws if two axes share the identifier, and it returns null if
                // none does.
                return _yAxisConfigurationViewModel ?? (_yAxisConfigurationViewModel = _compositeChartViewModel.AxisConfigurationViewModels
                    .OfType<DoubleAxisConfigurationViewModel>()
                    .SingleOrDefault(x => x.DoubleAxisConfiguration.Identifier.CurrentValue == _axisIdentifier));
            }
        }
        
        /// <summary>
        /// The single and synchronized XAxis configuration
        /// </summary>
        public TimeAxisConfigurationViewModel XAxisConfigurationViewModel => _compositeChartViewModel.SynchronizedTimeAxisConfigurationViewModel;

        /// <summary>
        /// The relevant YAxisConfigurationViewModel from the CompositeChart is added to the provided builder using the provided group header
        /// </summary>
        /// <param name="builder">TierTwoViewModelAttributeBuilder that the <see cref="IAttributeViewModel"/> will be added</param>
        public void AddAxisConfigurationViewModelAttributesForTierTwo(TierTwoViewModelAttributeBuilder builder)
        {
            // Header is built from the axis label. This throws if no y-axis configuration matches
            // this chart's identifier.
            using (builder.AddGroup(string.Format(Strings.HeaderForYAxisConfiguration, YAxisConfigurationViewModel.Label.CurrentValue)))
            {
                builder.AddItem(YAxisConfigurationViewModel.AutoScale);
                builder.AddItem(YAxisConfigurationViewModel.Minimum);
                builder.AddItem(YAxisConfigurationViewModel.Maximum);
                builder.AddItem(YAxisConfigurationViewModel.ScaleKind);
            }
        }

        /// <summary>
        /// Indicates if the provided measurement label matches this chart`s Y axis label.
        /// </summary>
        /// <param name="baseMeasurementTypeWithUnits">The measurement type to compare to AxisLabel</param>
        public bool DoesMeasurementTypeMatchAxisLabel(string baseMeasurementTypeWithUnits)
        {
            // An exact, case-sensitive string comparison.
            return AxisLabel == baseMeasurementTypeWithUnits;
        }

        /// <summary>
        /// Indicates whether there is data in the chart
        /// </summary>
        /// <returns>True if there is data to be displayed, false otherwise.</returns>
        public abstract bool DoesChartContainData();

        /// <summary>
        /// Gets the latest x-value in the chart as a raw double
        /// </summary>
        /// <returns>A double representing latest chart data x-value</returns>
        public abstract double GetLatestChartDataTimeAsDouble();
        
        /// <summary>
        /// Gets the earliest x-value in the chart as a raw double
        /// </summary>
        /// <returns>A double representing the earliest x-value in the chart</returns>
        public abstract double GetEarliestChartDataTimeAsDouble();

        /// <summary>
        /// Gets the plots used in this chart
        /// </summary>
        /// <returns>An enumeration of IPlotViewModels</returns>
        protected abstract IEnumerable<IPlotViewModel> GetChartPlotViewModels();

        /// <summary>
        /// Determines if there are plots in use in the chart.
        /// </summary>
        /// <returns>True if there are plots on this chart</returns>
        protected abstract bool GetIsInUse();
        
        /// <summary>
        /// Constructor for the BaseChartViewModel.  This takes in the chart, the axis label (vertical ylabel), and an identifier prefix.
        /// </summary>
        /// <param name="compositeChartViewModel">The container CompositeChart for this chart.</param>
        /// <param name="axisLabel">The annotation for the vertical axis.</param>
        /// <param name="axisIdentifierPrefix">This should be unique for each instrument.  If this is not supplied, the axis Guids will be identical to 
        /// the axis Guids of the other charts with the same vertical axis label.</param>
        protected BaseChartViewModel(BaseCompositeChartViewModel compositeChartViewModel, string axisLabel, string axisIdentifierPrefix = "")
        {
            _compositeChartViewModel = compositeChartViewModel;
            AxisLabel = axisLabel;
            // The identifier is the prefix followed by the label. For example, prefix "Scope" and
            // label "Voltage (V)" give "ScopeVoltage (V)". With the default empty prefix, charts
            // with the same label share one axis.
            _axisIdentifier = axisIdentifierPrefix + axisLabel;
        }

        private readonly string _axisIdentifier;
        private readonly BaseCompositeChartViewModel _compositeChartViewModel;
        private DoubleAxisConfigurationViewModel _yAxisConfigurationViewModel;
    }
}
