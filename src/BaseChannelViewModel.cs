using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls;
using NationalInstruments.DataManagement.Design;
using NationalInstruments.InstrumentFramework.Internal;
using BrushConverter = System.Windows.Media.BrushConverter;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Base class for instrument channel view models.
    /// </summary>
    public abstract class BaseChannelViewModel : BaseViewModel, IChannelViewModel, IFinalizeViewModelObserver
    {
        /// <summary>
        /// One converter is shared by all channel view models; it turns the colour string from
        /// PlotColor into a brush for the plot.
        /// </summary>
        private static readonly BrushConverter BrushConverter = new BrushConverter();
        private GraphPlotBinder graphPlotBinder;
        private readonly HashSet<IGraphPlotBinderObserver> graphPlotBinderObservers = new HashSet<IGraphPlotBinderObserver>();

        /// <summary>
        /// Occurs when there is a change in the plot visibility status.
        /// </summary>
        public event System.EventHandler PlotVisibilityChanged;

        /// <summary>
        /// Gets the channel.
        /// </summary>
        public IChannel Channel { get; }

        /// <summary>
        /// Gets the name attribute.
        /// </summary>
        public IStringViewModelAttribute Name { get; }

        /// <summary>
        /// Gets the value attribute.
        /// </summary>
        public IViewModelAttribute Value { get; }

        /// <summary>
        /// Gets the source attribute.
        /// </summary>
        public IEnumViewModelAttribute Source { get; }

        /// <summary>
        /// Gets a value indicating whether the channel is selected.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Gets the plot color attribute.
        /// </summary>
        public IStringViewModelAttribute PlotColor { get; }

        /// <summary>
        /// Gets the plot thickness attribute.
        /// </summary>
        public IPlotThicknessViewModelAttribute PlotThickness { get; }

        /// <summary>
        /// Gets the plot visibility attribute.
        /// </summary>
        public IBooleanViewModelAttribute PlotVisible { get; }

        /// <summary>
        /// Gets the maximum attribute.
        /// </summary>
        public IDoubleViewModelAttribute Maximum { get; }

        /// <summary>
        /// Gets the minimum attribute.
        /// </summary>
        public IDoubleViewModelAttribute Minimum { get; }

        /// <summary>
        /// Gets the graph plot binder.
        /// </summary>
        public GraphPlotBinder GraphPlotBinder
        {
            get { return graphPlotBinder; }
            set
            {
                // Reassigning the same binder is a no-op, so observers are not told again and the
                // attributes are not pushed a second time.
                if (ReferenceEquals(graphPlotBinder, value))
                {
                    return;
                }

                graphPlotBinder = value;
                // The new binder gets the current label, colour, thickness, visibility and
                // formatter first, so observers told next see a plot that already matches the
                // attributes.
                ReflectVisualizationAttributesToGraphPlotBinder();
                NotifyGraphPlotBinderObservers(value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the view model is bound to a graph plot.
        /// </summary>
        public bool IsGraphBound => GraphPlotBinder != null;

        /// <summary>
        /// Gets a value indicating whether the channel is plotted.
        /// </summary>
        public bool IsPlotVisible
        {
            get
            {
                if (PlotVisible == null)
                {
                    return false;
                }

                // A present attribute with no value counts as visible; a missing attribute counts
                // as hidden.
                return PlotVisible.CurrentValue ?? true;
            }

            set
            {
                if (PlotVisible == null)
                {
                    // Without a visibility attribute the setter does nothing, so the getter keeps
                    // returning false.
                    return;
                }

                PlotVisible.CurrentValue = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseChannelViewModel" /> class.
        /// </summary>
        /// <param name="channel">The associated IChannel.</param>
        /// <param name="name">The name view model attribute.</param>
        /// <param name="value">The value view model attribute.</param>
        /// <param name="source">The source view model attribute.</param>
        /// <param name="plotColor">The measure color view model attribute.</param>
        /// <param name="plotThickness">The measure plot thickness view model attribute.</param>
        /// <param name="plotVisible">The plot visible view model attribute.</param>
        /// <param name="minimum">The minimum view model attribute.</param>
        /// <param name="maximum">The maximum view model attribute.</param>
        /// <param name="selected">Initial state of the Selected property.</param>
        protected BaseChannelViewModel(IChannel channel, IStringViewModelAttribute name, IViewModelAttribute value, IEnumViewModelAttribute source, IStringViewModelAttribute plotColor, IPlotThicknessViewModelAttribute plotThickness, IBooleanViewModelAttribute plotVisible, IDoubleViewModelAttribute minimum, IDoubleViewModelAttribute maximum, bool selected)
        {
            Channel = channel;
            Name = name;
            Value = value;
            Source = source;
            PlotColor = plotColor;
            PlotThickness = plotThickness;
            PlotVisible = plotVisible;
            Minimum = minimum;
            Maximum = maximum;
            Selected = selected;
        }

        /// <summary>
        /// Adds graph plot binder observer.
        /// </summary>
        /// <param name="observer">The observer.</param>
        public void AddGraphPlotBinderObserver(IGraphPlotBinderObserver observer)
        {
            graphPlotBinderObservers.Add(observer);
        }

        /// <summary>
        /// Removes graph plot binder observer.
        /// </summary>
        /// <param name="observer">The observer.</param>
        public void RemoveGraphPlotBinderObserver(IGraphPlotBinderObserver observer)
        {
            graphPlotBinderObservers.Remove(observer);
        }

        /// <summary>
        /// Collects action lists from viewmodel attributes.
        /// </summary>
        /// <returns>An enumerable of IViewModelAttributeActionList.</returns>
        public IEnumerable<IViewModelAttributeActionList> CollectViewModelAttributeActionList()
        {
            var viewModelAttributeActionLists = new List<IViewModelAttributeActionList>();

            // Attributes passed as null to the constructor are skipped, so derived classes may
            // leave out any of them.
            foreach (var attribute in new IViewModelAttribute[] { Name, Value, Source, Maximum, Minimum, PlotColor, PlotThickness, PlotVisible }.Where(attr => attr != null))
            {
                viewModelAttributeActionLists.AddRange(attribute.CreateViewModelAttributeActionLists());
            }

            // The graph panel list comes after the attribute lists and before the derived class
            // adds its own.
            viewModelAttributeActionLists.Add(CreateGraphPanelActionList());

            CollectViewModelAttributeActionList(viewModelAttributeActionLists);
            return viewModelAttributeActionLists;
        }

        /// <summary>
        /// Finalizes view model.
        /// </summary>
        public void FinalizeViewModel()
        {
            // Observers are told the binder is gone, but the binder field itself stays set.
            NotifyGraphPlotBinderObservers(null);
        }

        /// <summary>
        /// Creates a range from view model attributes (if enabled).
        /// </summary>
        /// <returns>An optional range.</returns>
        public Range<double>? CreateRange()
        {
            // Returns null when either bound is missing or when minimum is not below maximum; for
            // example 5 and 5 give no range, while 0 and 10 give one.
            if (Minimum == null || Minimum.CurrentValue == null || Maximum == null || Maximum.CurrentValue == null || Minimum.CurrentValue >= Maximum.CurrentValue)
            {
                return null;
            }

            return Channel.CreateRange(Minimum.CurrentValue.Value, Maximum.CurrentValue.Value);
        }

        /// <summary>
        /// Collects the action lists of derived view models.
        /// </summary>
        /// <param name="viewModelAttributeActionLists">The list to add the action lists to.</param>
        protected abstract void CollectViewModelAttributeActionList(List<IViewModelAttributeActionList> viewModelAttributeActionLists);

        private IViewModelAttributeActionList CreateGraphPanelActionList()
        {
            var actionList = new ViewModelAttributeActionList();
            var keyValuesAttributeToActionMap = new[]
            {
                new KeyValuePair<IViewModelAttribute, System.Action>(Name, UpdateGraphPlotLabel),
                new KeyValuePair<IViewModelAttribute, System.Action>(Value, UpdateGraphPlotYValueFormatter),
                new KeyValuePair<IViewModelAttribute, System.Action>(PlotColor, UpdateGraphPlotColor),
                new KeyValuePair<IViewModelAttribute, System.Action>(PlotThickness, UpdateGraphPlotThickness),
                new KeyValuePair<IViewModelAttribute, System.Action>(PlotVisible, UpdateGraphPlotVisibility),
            };

            // Only attributes that exist get an action, so a null attribute never registers a
            // handler.
            foreach (var kvp in keyValuesAttributeToActionMap.Where(kvp => kvp.Key != null))
            {
                actionList.Add(kvp.Key, kvp.Value);
            }

            return actionList;
        }

        private void NotifyGraphPlotBinderObservers(GraphPlotBinder value)
        {
            foreach (var observer in graphPlotBinderObservers)
            {
                observer.OnBinderChanged(value);
            }
        }

        private void ReflectVisualizationAttributesToGraphPlotBinder()
        {
            UpdateGraphPlotLabel();
            UpdateGraphPlotColor();
            UpdateGraphPlotThickness();
            // Uses the variant that raises no PlotVisibilityChanged, because only the binder
            // changed, not the attribute.
            UpdateGraphPlotBinderVisibility();
            UpdateGraphPlotYValueFormatter();
        }

        private void UpdateGraphPlotYValueFormatter()
        {
            if (GraphPlotBinder == null)
            {
                return;
            }

            IMeasurementValueFormatter measurementValueFormatter = null;

            // Only double and integer attributes give a formatter; any other Value type clears the
            // custom formatter to null.
            var viewModelAttributeDouble = Value as IDoubleViewModelAttribute;
            var viewModelAttributeInt = Value as IIntegerViewModelAttribute;

            if (viewModelAttributeDouble != null)
            {
                measurementValueFormatter = viewModelAttributeDouble.ValueFormatter;
            }
            else if (viewModelAttributeInt != null)
            {
                measurementValueFormatter = viewModelAttributeInt.ValueFormatter;
            }

            GraphPlotBinder.CustomYValueFormatter = measurementValueFormatter;
        }

        private void UpdateGraphPlotLabel()
        {
            if (GraphPlotBinder == null)
            {
                return;
            }

            // Name is read without a null check, unlike the other attributes.
            GraphPlotBinder.Label = Name.CurrentValue;
        }

        private void UpdateGraphPlotColor()
        {
            if (GraphPlotBinder == null || PlotColor == null)
            {
                return;
            }

            object color;
            try
            {
                color = BrushConverter.ConvertFromString(PlotColor.CurrentValue);
            }
            catch (System.Exception exception) when (exception is System.FormatException || exception is System.NotSupportedException)
            {
                // The converter throws for a null or unreadable string.
                color = null;
            }

            // A string the converter can't read leaves the previous colour on the plot.
            if (color == null)
            {
                return;
            }

            GraphPlotBinder.Color = (System.Windows.Media.SolidColorBrush)color;
        }

        private void UpdateGraphPlotVisibility()
        {
            UpdateGraphPlotBinderVisibility();
            // The event is raised even when no binder is attached, so listeners learn of changes
            // to the attribute itself.
            PlotVisibilityChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void UpdateGraphPlotBinderVisibility()
        {
            if (GraphPlotBinder != null)
            {
                GraphPlotBinder.IsVisible = IsPlotVisible;
            }
        }

        private void UpdateGraphPlotThickness()
        {
            if (GraphPlotBinder == null || PlotThickness == null)
            {
                return;
            }

            GraphPlotBinder.Thickness = (double)PlotThickness.CurrentValue;
        }
    }
}
