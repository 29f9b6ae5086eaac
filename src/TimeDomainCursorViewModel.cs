using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a cursor.
    /// </summary>
    public sealed class TimeDomainCursorViewModel : BaseViewModel
    {
        private readonly ITimeDomainCursor cursor;
        /// <summary>
        /// Starts false; UpdateHandleVisibility turns it on only for tracking cursors.
        /// </summary>
        private bool showTrackLine;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeDomainCursorViewModel"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">The model that defines when to update the attributes in the view model cursor.</param>
        /// <param name="cursor">Live data defined by <see cref="ITimeDomainCursor"/>.</param>
        /// <param name="isCursorOne">A boolean value which indicates if the cursor is Cursor 1 or not.</param>
        public TimeDomainCursorViewModel(IInstrumentViewModel instrumentViewModel, ITimeDomainCursor cursor, bool isCursorOne)
        {
            this.cursor = cursor;
            Source = this.cursor.Source.CreateKeyedEnumViewModelAttribute(instrumentViewModel.Instrument);
            Time = this.cursor.Time.CreateDoubleViewModelAttribute(instrumentViewModel.Instrument);
            YValue = this.cursor.YValue.CreateDoubleViewModelAttribute(instrumentViewModel.Instrument);
            SourceMeasurementAtTime = this.cursor.SourceMeasurementAtTime.CreateReadOnlyDoubleViewModelAttribute(instrumentViewModel.Instrument);
            VerticalPositionOfSourceMeasurementAtTime = this.cursor.VerticalPositionOfSourceMeasurementAtTime.CreateReadOnlyDoubleViewModelAttribute(instrumentViewModel.Instrument);

            // Values pass through unchanged both ways, so handle positions equal the cursor's
            // stored positions.
            HorizontalHandle = new HandleViewModel(
                instrumentViewModel,
                cursor.HorizontalPosition,
                () => this.cursor.DefaultPosition,
                (double backingValue) => backingValue,
                (double position) => position)
            {
                Text = isCursorOne ? Resources.Strings.C1 : Resources.Strings.C2,
            };

            VerticalHandle = new HandleViewModel(
                instrumentViewModel,
                cursor.VerticalPosition,
                () => this.cursor.DefaultPosition,
                (double backingValue) => backingValue,
                (double position) => position)
            {
                Text = isCursorOne ? Resources.Strings.C1 : Resources.Strings.C2,
            };

            RegisterAttributeNotificationLists(instrumentViewModel);
            UpdateHandleFill();
        }

        /// <summary>
        /// Gets an instance of <see cref="IKeyedEnumViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursor.Source"/>.
        /// </summary>
        /// <remarks>For editing and display cursors.</remarks>
        public IKeyedEnumViewModelAttribute Source { get; }

        /// <summary>
        /// Gets an instance of <see cref="IDoubleViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursor.Time"/>.
        /// </summary>
        /// <remarks>For editing and display cursors.</remarks>
        public IDoubleViewModelAttribute Time { get; }

        /// <summary>
        /// Gets an instance of <see cref="IDoubleViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursor.YValue"/>.
        /// </summary>
        /// <remarks>For editing and display cursors.</remarks>
        public IDoubleViewModelAttribute YValue { get; }

        /// <summary>
        /// Gets an instance of <see cref="IDoubleViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursor.SourceMeasurementAtTime"/>.
        /// </summary>
        /// <remarks>For editing and display cursors.</remarks>
        public IDoubleViewModelAttribute SourceMeasurementAtTime { get; }

        /// <summary>
        /// Gets an instance of <see cref="IDoubleViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursor.VerticalPositionOfSourceMeasurementAtTime"/>.
        /// </summary>
        /// <remarks>For editing and display cursors.</remarks>
        public IDoubleViewModelAttribute VerticalPositionOfSourceMeasurementAtTime { get; }

        /// <summary>
        /// Gets an instance of <see cref="HandleViewModel"/> for the horizontal handle of the cursor.
        /// </summary>
        public HandleViewModel HorizontalHandle { get; }

        /// <summary>
        /// Gets an instance of <see cref="HandleViewModel"/> for the vertical handle of the cursor.
        /// </summary>
        public HandleViewModel VerticalHandle { get; }

        /// <summary>
        /// Gets a bool indicating whether to display the track line for this cursor.
        /// </summary>
        public bool ShowTrackLine
        {
            get { return showTrackLine; }
            private set
            {
                // Notifies only on a real change, since visibility updates run for many unrelated
                // attribute changes.
                if (showTrackLine != value)
                {
                    showTrackLine = value;
                    NotifyPropertyChanged(nameof(ShowTrackLine));
                }
            }
        }

        /// <summary>
        /// Updates the fill associated with the <see cref="HorizontalHandle"/> and <see cref="VerticalHandle"/>.
        /// </summary>
        public void UpdateHandleFill()
        {
            HorizontalHandle.Fill = cursor.Color;
            VerticalHandle.Fill = cursor.Color;
        }

        /// <summary>
        /// Updates the visibility of this cursor based on the cursor type.
        /// </summary>
        /// <param name="cursorType">The cursor type related to the visibility which is being updated.</param>
        public void UpdateHandleVisibility(CursorType cursorType)
        {
            // Each handle can be dragged only while its attribute is available for the current
            // cursor type.
            HorizontalHandle.IsEnabled = cursor.Time.Available;
            VerticalHandle.IsEnabled = cursor.YValue.Available;
            // The track line needs a measured value to follow, so it shows only for tracking
            // cursors with that value available.
            ShowTrackLine = cursor.SourceMeasurementAtTime.Available && cursorType == CursorType.MovesOnXAxisAndTracksPlot;
        }

        private void RegisterAttributeNotificationLists(IInstrumentViewModel instrumentViewModel)
        {
            var attributeActionLists = new List<IViewModelAttributeActionList>();
            attributeActionLists.AddRange(Source.CreateViewModelAttributeActionLists());
            attributeActionLists.AddRange(Time.CreateViewModelAttributeActionLists());
            attributeActionLists.AddRange(YValue.CreateViewModelAttributeActionLists());
            attributeActionLists.AddRange(SourceMeasurementAtTime.CreateThrottledViewModelAttributeActionLists());
            attributeActionLists.AddRange(VerticalPositionOfSourceMeasurementAtTime.CreateThrottledViewModelAttributeActionLists());

            // Need to add non-throttled attribute action lists before throttled attribute action lists.
            foreach (IViewModelAttributeActionList attributeAction in attributeActionLists)
            {
                instrumentViewModel.AddAttributeActionList(attributeAction);
            }

            var actionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            // The handle colour follows the source channel, so it is refreshed when the source
            // changes.
            actionList.Add(cursor.Source, () => UpdateHandleFill());
            instrumentViewModel.AddAttributeActionList(actionList);
        }
    }
}
