/*
 * Supplies an empty placeholder chart with no plots and no data, which the composite chart adds
 * when it has no charts so chart configuration stays reachable.
 */
using System.Collections.Generic;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework.Charting
{
   internal sealed class NullChartViewModel : BaseChartViewModel
   {
      public NullChartViewModel(BaseCompositeChartViewModel compositeChartViewModel) : base(compositeChartViewModel, "", "")
      {
      }

      public override bool DoesChartContainData()
      {
         return false;
      }

      /// <summary>
      /// BaseCompositeChartViewModel reads chart times only after DoesChartContainData returns
      /// true, so these zeros do not reach its time calculations.
      /// </summary>
      public override double GetEarliestChartDataTimeAsDouble()
      {
         return 0; 
      }

      public override double GetLatestChartDataTimeAsDouble()
      {
         return 0; 
      }

      protected override IEnumerable<IPlotViewModel> GetChartPlotViewModels()
      {
         return new List<IPlotViewModel>();
      }

      protected override bool GetIsInUse()
      {
         return false;
      }
   }
}
