using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NationalInstruments.InstrumentFramework.Axis;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Charting
{
   /// <summary>
   /// Holds chart view models for one instrument and keeps a single time axis shared by all of
   /// them; it listens both for axis configuration changes and for the instrument view model being
   /// finalized.
   /// </summary>
   public abstract class BaseCompositeChartViewModel : BaseViewModel, ICompositeChartViewModel, IChartInformation, IAxisConfigurationObserver, IFinalizeViewModelObserver
   {
      private readonly IInstrumentViewModel _instrumentViewModel;
      private readonly IList<AxisConfigurationViewModel> _axisConfigurationViewModels;
      private readonly IAxisConfigurationProvider _axisConfigurationProvider;

      /// <summary>
      /// The current implementation supports a minimum of one chart view model.
      /// </summary>
      protected const int MinimumNumberOfChartViewModels = 1;

      /// <summary>
      /// The current implementation supports a maximum of three chart view models.
      /// </summary>
      protected const int MaximumNumberOfChartViewModels = 3;

      /// <summary>
      /// The start time for a new axis is zero.
      /// </summary>
      protected const double ZeroAxisStartTime = 0.0;

      /// <summary>
      /// Clears the current time axis notification list and registers a new time axis notification list.
      /// </summary>
      protected abstract void RegisterTimeAxisClientNotificationList();

      /// <summary>
      /// Gets the set of chart view models.
      /// </summary>
      public ObservableCollection<object> ChartViewModels { get; } = new ObservableCollection<object>();

      /// <summary>
      /// Gets or sets a Boolean indicating whether or not the chart has been cleared. 
      /// </summary>
      public bool ChartCleared { get; protected set; } = true;
      
      /// <summary>
      /// Initializes a new instance of the <see cref="BaseCompositeChartViewModel"/> class.
      /// </summary>
      /// <param name="instrumentViewModel">The instrument view model this class belongs to.</param>
      /// <param name="axisConfigurationProvider">The axis configuration provider.</param>
      protected BaseCompositeChartViewModel(IInstrumentViewModel instrumentViewModel, IAxisConfigurationProvider axisConfigurationProvider)
      {
         _instrumentViewModel = instrumentViewModel;
         // Registers before any axis work so the instrument can finalize this view model;
         // FinalizeViewModel undoes the observer registration made below.
         _instrumentViewModel.AddFinalizeObserver(this);
         _axisConfigurationProvider = axisConfigurationProvider;

         _axisConfigurationViewModels = new List<AxisConfigurationViewModel>();
         // Registering returns the configurations that already exist, so view models for them are
         // built here rather than waiting for a later add notification.
         var axisConfigurations = axisConfigurationProvider.AddAxisConfigurationObserver(this);

         if (axisConfigurations.Any())
         {
            UpdateAxisConfigurations(axisConfigurations);
         }
      }

      /// <summary>
      /// Gets the axis configuration view model.
      /// </summary>
      public IEnumerable<AxisConfigurationViewModel> AxisConfigurationViewModels => _axisConfigurationViewModels;

      /// <summary>
      /// Gets the primary time axis configuration view model for the instrument.
      /// </summary>
      public TimeAxisConfigurationViewModel SynchronizedTimeAxisConfigurationViewModel =>
         _axisConfigurationViewModels.OfType<TimeAxisConfigurationViewModel>().Single();

      /// <summary>
      /// Gets the most recent time, in seconds, of any data contained in any channel graph view model. This value is 
      /// used to determine the endpoint of the time axis. 
      /// </summary>
      public double MostRecentTimestamp => GetAxisLatestTimeAsDouble();

      /// <inheritdoc/>
      public void FinalizeViewModel()
      {
         // Unregisters first so no axis notification reaches this object while subclasses tear
         // down their state.
         _axisConfigurationProvider.RemoveAxisConfigurationObserver(this);
         FinalizeCompositeChartViewModel();
      }

      /// <summary>
      /// Sub-classes can override to perform operations when <see cref="FinalizeViewModel"/> is invoked.
      /// </summary>
      protected virtual void FinalizeCompositeChartViewModel()
      {
      }

      /// <summary>
      /// Indicates whether or not a chart consisting of line graphs has filled the
      /// viewable area for all of the plots on all the charts it contains.
      /// </summary>
      /// <param name="chartLength">The amount of data, in seconds, that is contained within the graph.</param>
      public bool IsChartFilledForChartLength(double chartLength)
      {
         // Start and latest times both come from in-use charts with data; with no data both are
         // zero, so the chart counts as filled only for a negative length.
         var axisStartTimeDouble = GetAxisStartTimeAsDouble();

         // Each graph will expand maximally after the length of the graph is reached. 
         return GetAxisLatestTimeAsDouble() - axisStartTimeDouble > chartLength;
      }

      /// <summary>
      /// Gets the x axis tier two view model attributes.
      /// </summary>
      /// <returns>The tier two IAttributeViewModels for the x axis.</returns>
      public IEnumerable<IViewModelAttribute> GetXAxisConfigurationViewModelAttributesForTierTwo()
      {
         var tierTwoViewModelAttributesBuilder = new TierTwoViewModelAttributeBuilder(_instrumentViewModel.Instrument);
         // With no charts there is nothing to configure, and
         // SynchronizedTimeAxisConfigurationViewModel is not touched, so no time axis is required
         // in that case.
         if (!ChartViewModels.Any())
         {
            return tierTwoViewModelAttributesBuilder.ViewModelAttributes;
         }

         using (tierTwoViewModelAttributesBuilder.AddGroup(Strings.HeaderForXAxisConfiguration))
         {
            // Single throws unless exactly one time axis view model exists, so this group needs
            // exactly one time axis configuration to have been added.
            tierTwoViewModelAttributesBuilder.AddItem(SynchronizedTimeAxisConfigurationViewModel.ChartLengthInSeconds);
            tierTwoViewModelAttributesBuilder.AddItem(SynchronizedTimeAxisConfigurationViewModel.TimeFormat);
         }

         return tierTwoViewModelAttributesBuilder.ViewModelAttributes;
      }

      /// <summary>
      /// Gets the y axis tier two view model attributes.
      /// </summary>
      /// <returns>The tier two IAttributeViewModels for the y axis.</returns>
      public IEnumerable<IViewModelAttribute> GetYAxisConfigurationViewModelAttributesForTierTwo()
      {
         var tierTwoViewModelAttributesBuilder = new TierTwoViewModelAttributeBuilder(_instrumentViewModel.Instrument);
         if (!ChartViewModels.Any())
         {
            return tierTwoViewModelAttributesBuilder.ViewModelAttributes;
         }

         // Every chart view model must implement IChartViewModel or the cast throws; charts not in
         // use, such as the placeholder chart, add no attributes.
         foreach (var sortedChartViewModel in ChartViewModels.Cast<IChartViewModel>().Where(sortedChartViewModel => sortedChartViewModel.IsInUse))
         {
            sortedChartViewModel.AddAxisConfigurationViewModelAttributesForTierTwo(tierTwoViewModelAttributesBuilder);
         }

         return tierTwoViewModelAttributesBuilder.ViewModelAttributes;
      }

      /// <summary>
      /// Adds an axis configuration.
      /// </summary>
      /// <param name="addedAxisConfigurations">The axis configuration to add.</param>
      public void OnAddAxisConfigurations(IEnumerable<AxisConfiguration> addedAxisConfigurations)
      {
         UpdateAxisConfigurationViewModels(addedAxisConfigurations);
      }

      /// <summary>
      /// Removes an axis configuration.
      /// </summary>
      /// <param name="removedAxisConfigurations">The axis configuration to remove.</param>
      public void OnRemoveAxisConfigurations(IEnumerable<AxisConfiguration> removedAxisConfigurations)
      {
         // ToList is used to not modify the collection as we iterate
         var axisConfigurationViewModelsToRemove =
            _axisConfigurationViewModels.Where(x => removedAxisConfigurations.Contains(x.AxisConfiguration)).ToList();
         // Each removed view model is finalized before it leaves the list so its attribute action
         // lists are unregistered from the instrument view model.
         foreach (var axisConfigurationViewModel in axisConfigurationViewModelsToRemove)
         {
            axisConfigurationViewModel.FinalizeViewModel();
            _axisConfigurationViewModels.Remove(axisConfigurationViewModel);
         }
      }

      /// <summary>
      /// Updates an axis configuration.
      /// </summary>
      /// <param name="axisConfigurations">The updated axis configuration.</param>
      public void UpdateAxisConfigurations(IEnumerable<AxisConfiguration> axisConfigurations)
      {
         UpdateAxisConfigurationViewModels(axisConfigurations);
      }

      /// <summary>
      /// Updates the IAxisConfigurationViewModels. Derived classes should create chart 
      /// specific logic for creating the specific IAxisConfigurationViewModels.
      /// </summary>
      /// <param name="axisConfigurations">The axis configurations.</param>
      private void UpdateAxisConfigurationViewModels(IEnumerable<AxisConfiguration> axisConfigurations)
      {
         foreach (var axisConfiguration in axisConfigurations)
         {
            // Duplicates are not checked, so passing the same configuration twice through update
            // and add gives two view models for it.
            _axisConfigurationViewModels.Add(axisConfiguration.CreateAxisConfigurationViewModel(axisConfiguration, _instrumentViewModel, this));
            if (axisConfiguration is TimeAxisConfiguration)
            {
               // Called once for each time axis in the batch; the abstract contract clears the old
               // list first, so repeated calls do not stack registrations.
               RegisterTimeAxisClientNotificationList();
            }
         }
      }

      /// <summary>
      /// Gets the most recent time, in seconds, of any data contained in any graph. This value is 
      /// used to determine the endpoint of the time axis. In order to do this well, the start time is 
      /// also used in the calculation. The time axis is shared between all line graphs in the instrument. 
      /// </summary>
      protected double GetAxisLatestTimeAsDouble()
      {
         // Starting from the shared start time means the result is never earlier than it; with no
         // data the result is zero.
         var axisStartTimeDouble = GetAxisStartTimeAsDouble();
         foreach (var chart in ChartViewModels.Cast<IChartViewModel>().Where(chart => chart.IsInUse))
         {
            if (chart.DoesChartContainData())
            {
               // Example: the start is 2.0 and charts report latest times of 5.0 and 7.5, so the
               // result is 7.5.
               axisStartTimeDouble = Math.Max(axisStartTimeDouble, chart.GetLatestChartDataTimeAsDouble());
            }
         }

         return axisStartTimeDouble;
      }

      /// <summary>
      /// Gets the earliest time, in seconds, of any data contained in any graph. This value is 
      /// used to determine the start time of the time axis. The time axis is shared between all line 
      /// graphs in the instrument. 
      /// </summary>
      protected double GetAxisStartTimeAsDouble()
      {
         var axisStartTimeAsDouble = ZeroAxisStartTime;
         var axisStartTimeSet = false;

         foreach (var chart in ChartViewModels.Cast<IChartViewModel>().Where(chart => chart.IsInUse))
         {
            if (chart.DoesChartContainData())
            {
               var chartStartTimeAsDouble = chart.GetEarliestChartDataTimeAsDouble();
               // The first chart with data seeds the minimum; if a chart starts at 0 and a later
               // one at 3, the result is 0.
               axisStartTimeAsDouble = axisStartTimeSet ? axisStartTimeAsDouble : chartStartTimeAsDouble;
               axisStartTimeSet = true;
               // Example: charts starting at 4.0 and 2.5 give 4.0 and then min(4.0, 2.5) = 2.5.
               axisStartTimeAsDouble = Math.Min(axisStartTimeAsDouble, chartStartTimeAsDouble);
            }
         }

         return axisStartTimeAsDouble;
      }

      /// <summary>
      /// Gets the chart view model that stores the given base measurement type including units.
      /// </summary>
      /// <param name="baseMeasurementTypeWithUnits">The base measurement type (with units) to find a chart for.</param>
      /// <returns>
      /// The chart view model that stores the given base measurement type including units.
      /// Returns null if no view model contains the base measurement type.
      /// </returns>
      protected IChartViewModel GetChartViewModelForBaseMeasurementTypeWithUnitsOrDefault(
         string baseMeasurementTypeWithUnits)
      {
         // Returns the first match only, so when several charts match the same label the earlier
         // one in the collection wins.
         return ChartViewModels
             .Cast<IChartViewModel>()
             .FirstOrDefault(chartViewModel => chartViewModel.DoesMeasurementTypeMatchAxisLabel(baseMeasurementTypeWithUnits));
      }

      /// <summary>
      /// Remove all the chart view models that are not currently in use.
      /// </summary>
      protected void RemoveUnusedChartViewModels()
      {
         var chartViewModelsToRemove = new List<IChartViewModel>();
         // The candidates are copied to a separate list first because the observable collection
         // cannot be changed while it is being enumerated.
         chartViewModelsToRemove.AddRange(ChartViewModels.Cast<IChartViewModel>().Where(chart => chart.IsInUse == false));
         foreach (IChartViewModel chartViewModel in chartViewModelsToRemove)
         {
            ChartViewModels.Remove(chartViewModel);
         }
      }

      /// <summary>
      /// When there are no visible charts, add a dummy (empty) chart. This is needed to allow
      /// the user to access the chart configuration if everything is currently empty.
      /// </summary>
      protected void AddDummyChartIfNeeded()
      {
         // With a minimum of 1, this adds a placeholder only when the collection is empty; the
         // placeholder is never in use, so the next RemoveUnusedChartViewModels call removes it
         // again.
         if (ChartViewModels.Count < MinimumNumberOfChartViewModels)
         {
            ChartViewModels.Add(new NullChartViewModel(this));
         }
      }
   }
}
