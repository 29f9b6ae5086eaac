using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Charting
{
   /// <summary>
   /// Static class to reorder the composite plot items source to correspond with the axis order
   /// </summary>
   public static class CompositePlotItemSortingUtility
   {
      /// <summary>
      /// Reorder the PlotVisibilityItemsSource to correspond with the axis order
      /// </summary>
      /// <param name="PlotVisibilityItemsSource">The unsorted plot item sources</param>
      /// <param name="compositeChartViewModel">The composite chart view model that contains the axes configuration</param>
      public static void ReorderPlotVisibilityItemsSource
      (List<IPlotVisibilityItemViewModel> PlotVisibilityItemsSource, ICompositeChartViewModel compositeChartViewModel)
      {
         // The name sort uses culture-sensitive CompareTo and gives a stable base order; the moves
         // below then pull each chart's items to the front.
         PlotVisibilityItemsSource.Sort((x, y) => x.Name.CompareTo(y.Name));
         var chartViewModels = compositeChartViewModel.ChartViewModels.Cast<IChartViewModel>();
         // Charts are walked last to first and each item is moved to index 0, so the first chart's
         // items end at the front. Example: charts A and B with items a1, a2, b1, z give a1, a2,
         // b1, z. Items matching no chart label stay in name order at the end.
         for (var chartIndex = chartViewModels.Count() - 1; chartIndex >= 0; chartIndex--)
         {
            var chartViewModel = chartViewModels.ElementAt(chartIndex);
            var measurementType = chartViewModel.AxisLabel;
            var itemsInGivenChart = PlotVisibilityItemsSource.Where(o => o.PlotVisibilityGroupLabel == measurementType).ToList();
            // Going backward within a chart keeps the items' name order after each one is inserted
            // at the front.
            for (var plotIndex = itemsInGivenChart.Count - 1; plotIndex >= 0; plotIndex--)
            {
               var item = itemsInGivenChart[plotIndex];
               var index = PlotVisibilityItemsSource.IndexOf(item);

               PlotVisibilityItemsSource.RemoveAt(index);
               PlotVisibilityItemsSource.Insert(0, item);
            }
         }
      }
   }
}
