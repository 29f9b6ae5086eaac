using NationalInstruments.Controls;
using NationalInstruments.DataManagement.Design;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The interface model for being able to plot channel information.
    /// </summary>
    public interface IChannelViewModel : IFinalizeViewModelObserver
    {
        #region Methods

        /// <summary>
        /// Adds an IGraphPlotBinderObserver value.
        /// </summary>
        /// <param name="observer">The observer added to the GraphPlotBinder.</param>
        void AddGraphPlotBinderObserver(IGraphPlotBinderObserver observer);

        /// <summary>
        /// Removes an IGraphPlotBinderObserver.
        /// </summary>
        /// <param name="observer">The observer removed from the GraphPlotBinder./></param>
        void RemoveGraphPlotBinderObserver(IGraphPlotBinderObserver observer);

        /// <summary>
        /// Creates the Minimum and Maximum range.
        /// </summary>
        /// <returns>a Range of double</returns>
        Range<double>? CreateRange();

        /// <summary>
        /// Collects a list of attributes to show in a notification.
        /// </summary>
        /// <returns>The list of attributes to show in a notification.</returns>
        IEnumerable<IViewModelAttributeActionList> CollectViewModelAttributeActionList();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value indicating if the Plot is displayed or not.
        /// </summary>
        bool IsPlotVisible { get; set; }

        /// <summary>
        /// Gets or sets GraphPlotBinder value.
        /// </summary>
        GraphPlotBinder GraphPlotBinder { get; set; }

        /// <summary>
        /// Gets the value indicating if the Plot is Bound to the Graph.
        /// </summary>
        bool IsGraphBound { get; }

        /// <summary>
        /// Gets the IChannel.
        /// </summary>
        IChannel Channel { get; }

        /// <summary>
        /// Gets the StringViewModelAttribute name.
        /// </summary>
        IStringViewModelAttribute Name { get; }

        /// <summary>
        /// Gets the IViewModelAttribute value.
        /// </summary>
        IViewModelAttribute Value { get; }

        /// <summary>
        /// Gets the EnumAttributeViewModel source.
        /// </summary>
        IEnumViewModelAttribute Source { get; }

        /// <summary>
        /// Gets or sets the value indicating if the item is selected.
        /// </summary>
        bool Selected { get; set; }

        /// <summary>
        /// Gets PlotColor.
        /// </summary>
        IStringViewModelAttribute PlotColor { get; }

        /// <summary>
        /// Gets PlotThickness.
        /// </summary>
        IPlotThicknessViewModelAttribute PlotThickness { get; }

        /// <summary>
        /// Gets Minimum.
        /// </summary>
        IDoubleViewModelAttribute Minimum { get; }

        /// <summary>
        /// Gets Maximum.
        /// </summary>
        IDoubleViewModelAttribute Maximum { get; }

        #endregion

        /// <summary>
        /// Triggered when the plot visibility changes.
        /// </summary>
        event System.EventHandler PlotVisibilityChanged;
    }
}
