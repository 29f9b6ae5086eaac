using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Cursors.Internal;

namespace NationalInstruments.InstrumentFramework.Cursors
{
    /// <summary>
    /// Single cursor view model.
    /// </summary>
    public sealed class CursorViewModel : BaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CursorViewModel"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">Instrument view model.</param>
        /// <param name="cursor">View Model for the individual cursor.</param>
        /// <param name="isCursorOne">Bool where true is cursor one and false is cursor two.</param>
        public CursorViewModel(IInstrumentViewModel instrumentViewModel, ICursor cursor, bool isCursorOne)
        {
            _cursor = cursor;

            Source = _cursor.Source.CreateKeyedEnumViewModelAttribute(instrumentViewModel.Instrument);
            XValue = _cursor.XValue.CreateDoubleViewModelAttribute(instrumentViewModel.Instrument);
            YValue = _cursor.YValue.CreateDoubleViewModelAttribute(instrumentViewModel.Instrument);
            SourceMeasurementAtX = _cursor.SourceMeasurementAtX.CreateReadOnlyDoubleViewModelAttribute(instrumentViewModel.Instrument);
            VerticalPositionOfSourceMeasurementAtX = _cursor.VerticalPositionOfSourceMeasurementAtX.CreateReadOnlyDoubleViewModelAttribute(instrumentViewModel.Instrument);

            // The two conversion lambdas are identity maps, because handle positions are already
            // in axis units and need no scaling.
            HorizontalHandle = new HandleViewModel(
                instrumentViewModel,
                cursor.HorizontalPosition,
                () => cursor.DefaultPosition,
                backingValue => backingValue,
                position => position)
            {
                Text = isCursorOne ? InstrumentFramework.Resources.Strings.C1 : InstrumentFramework.Resources.Strings.C2
            };

            VerticalHandle = new HandleViewModel(
                instrumentViewModel,
                cursor.VerticalPosition,
                () => cursor.DefaultPosition,
                backingValue => backingValue,
                position => position)
            {
                Text = isCursorOne ? InstrumentFramework.Resources.Strings.C1 : InstrumentFramework.Resources.Strings.C2
            };

            RegisterAttributeNotificationLists(instrumentViewModel);
            // The initial fill is set here because the Source listener only fires on later
            // changes.
            UpdateHandleFill();
        }

        #region Public Properties

        /// <summary>
        /// Gets the source of a cursor.
        /// </summary>
        public IKeyedEnumViewModelAttribute Source
        {
            get;
        }

        /// <summary>
        /// Gets the X Value of a cursor.
        /// </summary>
        public IDoubleViewModelAttribute XValue
        {
            get;
        }

        /// <summary>
        /// Gets the Y Value of a cursor.
        /// </summary>
        public IDoubleViewModelAttribute YValue
        {
            get;
        }

        /// <summary>
        /// Gets the value of the source measurement at the horizontal position of a cursor.
        /// </summary>
        public IDoubleViewModelAttribute SourceMeasurementAtX
        {
            get;
        }

        /// <summary>
        /// Gets the vertical position of the source measurement at the horizontal position of a cursor.
        /// </summary>
        public IDoubleViewModelAttribute VerticalPositionOfSourceMeasurementAtX
        {
            get;
        }

        /// <summary>
        /// Gets the horizontal Handle view model of a cursor.
        /// </summary>
        public HandleViewModel HorizontalHandle
        {
            get;
        }

        /// <summary>
        /// Gets the vertical Handle view model of a cursor.
        /// </summary>
        public HandleViewModel VerticalHandle
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the track lines should appear on this cursor’s plot.
        /// </summary>
        public bool ShowTrackLine
        {
            get => _showTrackLine;

            private set
            {
                // The notification is raised only when the value really changes, so repeated
                // visibility updates do not cause redundant UI refreshes.
                if (_showTrackLine != value)
                {
                    _showTrackLine = value;
                    NotifyPropertyChanged(nameof(ShowTrackLine));
                }
            }
        }

        #endregion // Public Properties

        #region Public Methods

        /// <summary>
        /// Updates the handle and track lines' fill colors.
        /// </summary>
        public void UpdateHandleFill()
        {
            HorizontalHandle.Fill = _cursor.Color;
            VerticalHandle.Fill = _cursor.Color;
        }

        /// <summary>
        /// Updates the visibility of the handle depending on how the cursors move.
        /// </summary>
        /// <param name="mode">The direction in which the cursors move.</param>
        public void UpdateHandleVisibility(Mode mode)
        {
            // A handle is enabled only while its backing attribute is available, whatever the
            // current mode.
            HorizontalHandle.IsEnabled = _cursor.XValue.Available;
            VerticalHandle.IsEnabled = _cursor.YValue.Available;
            // Track lines need both the tracking mode and a measurement available at x.
            ShowTrackLine = _cursor.SourceMeasurementAtX.Available && mode == Mode.MovesOnXAxisAndTracksPlot;
        }

        #endregion // Public Methods

        #region Private Methods

        private void RegisterAttributeNotificationLists(IInstrumentViewModel instrumentViewModel)
        {
            var attributeActionLists = new List<IViewModelAttributeActionList>();

            attributeActionLists.AddRange(Source.CreateViewModelAttributeActionLists());
            attributeActionLists.AddRange(XValue.CreateViewModelAttributeActionLists());
            attributeActionLists.AddRange(YValue.CreateViewModelAttributeActionLists());
            attributeActionLists.AddRange(SourceMeasurementAtX.CreateThrottledViewModelAttributeActionLists());
            attributeActionLists.AddRange(VerticalPositionOfSourceMeasurementAtX.CreateThrottledViewModelAttributeActionLists());

            foreach (IViewModelAttributeActionList attributeActionList in attributeActionLists)
            {
                instrumentViewModel.AddAttributeActionList(attributeActionList);
            }

            IViewModelAttributeActionList coreCursorsViewModelActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            // When the source channel changes the plot colour can change, so the handle fill is
            // refreshed.
            coreCursorsViewModelActionList.Add(_cursor.Source, UpdateHandleFill);
            instrumentViewModel.AddAttributeActionList(coreCursorsViewModelActionList);
        }

        #endregion // Private Methods

        #region Private Fields

        private readonly ICursor _cursor;
        private bool _showTrackLine;

        #endregion // Private Fields
    }
}
