using System.Collections.Generic;
using System.Linq;
using System.Windows.Shapes;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Controls.Menu;

namespace NationalInstruments.InstrumentFramework.Cursors
{
    /// <summary>
    /// This class is the ViewModel for the instrument plugin that controls the measurement cursors
    /// on a graph.
    /// </summary>
    public sealed class CursorCollectionViewModel : BaseViewModel
    {
        #region Public Delegates

        /// <summary>
        /// Delegate that allows moving a particular cursor on a plot.
        /// </summary>
        /// <param name="cursorViewModel">The cursor on a plot to move.</param>
        /// <param name="channelName">The name of the channel plot on which to move the cursor.</param>
        /// <param name="contextMenuRoutedEventArgs">The context menu routed event args.</param>
        public delegate void PlaceCursorDelegate(CursorViewModel cursorViewModel, string channelName, CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs);

        #endregion // Public Delegates

        #region Public Properties

        /// <summary>
        /// Gets the View Model for the first cursor.
        /// </summary>
        public CursorViewModel CursorOne
        {
            get;
        }

        /// <summary>
        /// Gets the View Model for the second cursor.
        /// </summary>
        public CursorViewModel CursorTwo
        {
            get;
        }

        /// <summary>
        /// Gets the Enabled attribute.
        /// </summary>
        public IBooleanViewModelAttribute Enabled
        {
            get;
        }

        /// <summary>
        /// Gets the Enabled attribute using an enum representation.
        /// </summary>
        public IEnumViewModelAttribute EnabledEnum
        {
            get;
        }

        /// <summary>
        /// Gets the Mode attribute.
        /// </summary>
        public IEnumViewModelAttribute Mode
        {
            get;
        }

        /// <summary>
        /// Gets a value representing the delta attribute for the x-axis.
        /// </summary>
        public IDoubleViewModelAttribute DeltaX
        {
            get;
        }

        /// <summary>
        /// Gets a value representing the delta attribute for the y-axis.
        /// </summary>
        public IDoubleViewModelAttribute DeltaY
        {
            get;
        }

        /// <summary>
        /// Gets a value representing the inverse of the delta attribute for the x-axis.
        /// </summary>
        public IDoubleViewModelAttribute InverseOfDeltaX
        {
            get;
        }

        /// <summary>
        /// Gets a string that indicates if the first cursor's absolute x-value should be displayed.
        /// </summary>
        public string CursorOneLabel 
            => ShowTimeValues
            ? InstrumentFramework.Resources.Strings.CursorOne + " (" + CursorOne.XValue.FormattedValueWithUnits + ")"
            : InstrumentFramework.Resources.Strings.CursorOne;

        /// <summary>
        /// Gets a string that indicates if the second cursor's absolute x-value should be displayed.
        /// </summary>
        public string CursorTwoLabel 
            => ShowTimeValues
            ? InstrumentFramework.Resources.Strings.CursorTwo + " (" + CursorTwo.XValue.FormattedValueWithUnits + ")"
            : InstrumentFramework.Resources.Strings.CursorTwo;

        /// <summary>
        /// Gets a whether or not the time fields should be displayed, like the delta and origin times.
        /// </summary>
        public bool ShowTimeValues
        {
            get 
            { 
                return _cursors.Enabled.CurrentValue && _cursors.Mode.CurrentValue != Cursors.Mode.MovesOnYAxis;
            }
        }

        /// <summary>
        /// Gets a whether or not the voltage values should be displayed.
        /// </summary>
        public bool ShowYValueInputs
        {
            get
            {
                return _cursors.Enabled.CurrentValue && (_cursors.Mode.CurrentValue == Cursors.Mode.MovesOnYAxis || _cursors.Mode.CurrentValue == Cursors.Mode.MovesOnXAndYAxes);
            }
        }

        /// <summary>
        /// Gets a whether or not the cursors move in a vertical direction across a horizontal axis.
        /// </summary>
        public bool CursorsMoveOnTimeAxis
        {
            get
            {
                switch (_cursors.Mode.CurrentValue)
                {
                    case Cursors.Mode.MovesOnXAxis:
                    case Cursors.Mode.MovesOnXAxisAndTracksPlot:
                    case Cursors.Mode.MovesOnXAndYAxes:
                        return true;

                    case Cursors.Mode.MovesOnYAxis:
                        return false;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets a whether or not the cursors move in a horizontal direction across a vertical axis.
        /// </summary>
        public bool CursorsMoveOnYAxis
        {
            get
            {
                switch (_cursors.Mode.CurrentValue)
                {
                    case Cursors.Mode.MovesOnYAxis:
                    case Cursors.Mode.MovesOnXAndYAxes:
                        return true;
                    case Cursors.Mode.MovesOnXAxis:
                    case Cursors.Mode.MovesOnXAxisAndTracksPlot:
                        return false;
                    default: 
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not the compact display of the cursors information is used.
        /// </summary>
        public bool ShowCompactDisplay
        {
            get
            {
                return _showCompactDisplay;
            }

            set
            {
                _showCompactDisplay = value;
                NotifyPropertyChanged(nameof(ShowCompactDisplay));
            }
        }

        #endregion // Public Properties

        #region Public Methods

        /// <summary>
        /// Gets a tuple that contains the percentage in x-axis and the percentage in y-axis across a source visual that a context menu click occurs. (i.e. (0.3, 0.5) means the click occured at 30% of the x-axis and 50% of the y-axis).
        /// </summary>
        /// <param name="contextMenuRoutedEventArgs">Context menu arguments used to determine where the the click occured.</param>
        /// <returns>A tuple that has the percentage in x-axis and y-axis that indicates where the click occured.</returns>
        /// <remarks>The context menu arguments' source is expected to be PlatformVisual.</remarks>
        public static (double, double) PointOfRightClickAsPercentagesRelativeToSourceVisual(CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs)
        {
            // The cast throws InvalidCastException when the source is not a PlatformVisual, so
            // callers must raise the menu from a platform visual.
            var sourceVisual = (PlatformVisual)contextMenuRoutedEventArgs.Source;
            // A click that lands on a cursor line is measured against the line's parent, so the
            // percentages are relative to the plot area and not to the thin line itself.
            if (sourceVisual.Visual is Line)
            {
                sourceVisual = sourceVisual.Parent;
            }
            var clickedPoint = contextMenuRoutedEventArgs.Position.GetPosition(sourceVisual);
            // Dividing by the visual's size turns pixels into fractions, for example a click at
            // 150 of 500 pixels gives 0.3. A zero width or height gives infinity or NaN rather
            // than an exception.
            double x = clickedPoint.X / sourceVisual.Width;
            double y = clickedPoint.Y / sourceVisual.Height;

            return (x, y);
        }

        /// <summary>
        /// Places a given cursor given its desired horizontal and vertical locations and the desired channel string.
        /// </summary>
        /// <param name="cursorViewModel">The cursors' view model.</param>
        /// <param name="horizontalPosition">Desired horizontal position.</param>
        /// <param name="verticalPosition">Desired vertical position.</param>
        /// <param name="channelString">Desired source channel string.</param>
        public void PlaceCursors(CursorViewModel cursorViewModel, double horizontalPosition, double verticalPosition, string channelString)
        {
            // Placing a cursor always turns cursors on first, so a placement while cursors are off
            // both enables them and moves the chosen cursor.
            EnabledEnum.CurrentValueAsString = Enabled.TrueValueAsString;
            // The source is set before panning so that the new position is applied to the chosen
            // channel's plot.
            cursorViewModel.Source.CurrentValueKeyString = channelString;

            // In MovesOnXAndYAxes both handles move. In MovesOnYAxis only the vertical handle
            // moves, and in the two x-axis modes only the horizontal handle moves.
            if (CursorsMoveOnTimeAxis)
            {
                PanItemOnce(cursorViewModel.HorizontalHandle, horizontalPosition);
            }

            if (CursorsMoveOnYAxis)
            {
                PanItemOnce(cursorViewModel.VerticalHandle, verticalPosition);
            }
        }

        /// <summary>
        /// Adds context menu commands that when executed place the active cursors at the specified location relative to the calling visual.
        /// </summary>
        /// <param name="menuBuilder">The context menu builder.</param>
        /// <param name="contextMenuRoutedEventArgs">The context menu routed event args.</param>
        /// <param name="selectableChannelCount">The number of selectable channels when discoverable.</param>
        /// <param name="channels">The channels.</param>
        public void BuildPlaceCursorCommands(IMenuBuilder menuBuilder, CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs, int selectableChannelCount, IEnumerable<IChannel> channels)
        {
            //Don't show context menu commands if there are unselectable channels in the channel dropper.
            if(selectableChannelCount == 0)
            {
                return;
            }

            //Check to see how many channels are selectable to switch behavior for the cursor context menu items.
            bool hasMultipleChannels = selectableChannelCount > 1;
            bool cursorsEnabled = Enabled.CurrentValue.Value;
            // First throws InvalidOperationException if every source entry is hidden. The not-set
            // and automatic entries for cursor one are both hidden, so this needs at least one
            // visible channel.
            IKeyedEnumValueInformation firstAvailableSource = CursorOne.Source.SupportedKeyedValuesAndInformation.First(item => !item.Hidden);
            // When cursors are on, both cursors get their own place item. When they are off, only
            // one generic item is offered, and it places cursor one.
            if (cursorsEnabled)
            {
                // Several channels give a submenu listing each channel. A single channel gives a
                // flat item that uses the first visible source.
                if (hasMultipleChannels)
                {
                    BuildPlaceCursorMenuWithSubMenuItems(InstrumentFramework.Resources.Strings.PlaceCursorOne, CursorOne, menuBuilder, contextMenuRoutedEventArgs, channels);
                    BuildPlaceCursorMenuWithSubMenuItems(InstrumentFramework.Resources.Strings.PlaceCursorTwo, CursorTwo, menuBuilder, contextMenuRoutedEventArgs, channels);
                }
                else
                {
                    BuildPlaceCursorMenu(InstrumentFramework.Resources.Strings.PlaceCursorOne, CursorOne, firstAvailableSource.Key, menuBuilder, contextMenuRoutedEventArgs);
                    BuildPlaceCursorMenu(InstrumentFramework.Resources.Strings.PlaceCursorTwo, CursorTwo, firstAvailableSource.Key, menuBuilder, contextMenuRoutedEventArgs);
                }
            }
            else if (hasMultipleChannels)
            {
                BuildPlaceCursorMenuWithSubMenuItems(InstrumentFramework.Resources.Strings.PlaceCursor, CursorOne, menuBuilder, contextMenuRoutedEventArgs, channels);
            }
            else
            {
                BuildPlaceCursorMenu(InstrumentFramework.Resources.Strings.PlaceCursor, CursorOne, firstAvailableSource.Key, menuBuilder, contextMenuRoutedEventArgs);
            }
        }

        #endregion // Public Methods

        /// <summary>
        /// Initializes a new instance of the CursorCollectionViewModel class given an instrument plugin's view model, the operational cursors attributes,
        /// and a delegate that calculates the channel key for a specific mouse event.
        /// </summary>
        /// <param name="instrumentViewModel">The instrument's view model that uses the cursors.</param>
        /// <param name="cursors">The operational cursors.</param>
        /// <param name="placeCursorDelegate">The delegate that operates on channel string.</param>
        public CursorCollectionViewModel(IInstrumentViewModel instrumentViewModel, ICursorCollection cursors, PlaceCursorDelegate placeCursorDelegate)
        {
            _cursors = cursors;
            _placeCursorDelegate = placeCursorDelegate;

            Enabled = _cursors.Enabled.CreateReadOnlyBooleanViewModelAttribute(instrumentViewModel.Instrument);
            EnabledEnum = _cursors.Enabled.CreateEnumViewModelAttribute(instrumentViewModel.Instrument);
            Mode = _cursors.Mode.CreateEnumViewModelAttribute(instrumentViewModel.Instrument);
            DeltaX = _cursors.DeltaX.CreateReadOnlyDoubleViewModelAttribute(instrumentViewModel.Instrument);
            InverseOfDeltaX = _cursors.InverseOfDeltaX.CreateReadOnlyDoubleViewModelAttribute(instrumentViewModel.Instrument);
            DeltaY = _cursors.DeltaY.CreateReadOnlyDoubleViewModelAttribute(instrumentViewModel.Instrument);

            // These listeners go on the instrument before the cursor view models are built, so the
            // instrument sees them ahead of any listeners the cursors add.
            RegisterAttributeNotificationListBeforeCursors(instrumentViewModel);

            // Cursors are built after Enabled and Mode because RegisterAttributeNotificationLists
            // and UpdateCursorVisibility read the cursor properties.
            CursorOne = new CursorViewModel(instrumentViewModel, _cursors.CursorOne, true);
            CursorTwo = new CursorViewModel(instrumentViewModel, _cursors.CursorTwo, false);

            RegisterAttributeNotificationLists(instrumentViewModel);
            // This sets the initial handle visibility from the current mode, since no change
            // notification has fired yet.
            UpdateCursorVisibility();
        }

        #region Private Fields

        private readonly ICursorCollection _cursors;
        private readonly PlaceCursorDelegate _placeCursorDelegate;
        private bool _showCompactDisplay;

        #endregion // Private Fields

        #region Private Static Methods

        /// <summary>
        /// This raises the same start, change and complete command sequence as a user drag, so
        /// anything listening for a finished drag also reacts to a menu placement.
        /// </summary>
        private static void PanItemOnce(HandleViewModel handle, double position)
        {
            // We just set position directly here because the physical shapes that respond to mouse events already handle any calculations
            // necessary for converting from pixel coordinates into the equivalent coordinates for the X or Y scale.
            handle.PositionChangeStartedCommand.Execute(null);
            handle.Position = position;
            handle.PositionChangedCommand.Execute(null);
            handle.PositionChangeCompletedCommand.Execute(null);
        }

        #endregion // Private Static Methods

        #region Private Methods

        private void UpdateCursorVisibility()
        {
            CursorOne.UpdateHandleVisibility(_cursors.Mode.CurrentValue);
            CursorTwo.UpdateHandleVisibility(_cursors.Mode.CurrentValue);
        }

        /// <summary>
        /// Mode and Enabled both feed ShowTimeValues and ShowYValueInputs, so a change to either
        /// one re-raises both.
        /// </summary>
        private void RegisterAttributeNotificationListBeforeCursors(IInstrumentViewModel instrumentViewModel)
        {
            IViewModelAttributeActionList coreCursorsViewModelActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);

            coreCursorsViewModelActionList.Add(_cursors.Mode, () =>
            {
                NotifyPropertyChanged(nameof(ShowTimeValues));
                NotifyPropertyChanged(nameof(ShowYValueInputs));
            });

            coreCursorsViewModelActionList.Add(_cursors.Enabled, () =>
            {
                NotifyPropertyChanged(nameof(ShowTimeValues));
                NotifyPropertyChanged(nameof(ShowYValueInputs));
            });

            instrumentViewModel.AddAttributeActionList(coreCursorsViewModelActionList);
        }

        private void RegisterAttributeNotificationLists(IInstrumentViewModel instrumentViewModel)
        {
            var attributeActionLists = new List<IViewModelAttributeActionList>();

            attributeActionLists.AddRange(Enabled.CreateViewModelAttributeActionLists());
            attributeActionLists.AddRange(EnabledEnum.CreateViewModelAttributeActionLists());
            attributeActionLists.AddRange(Mode.CreateViewModelAttributeActionLists());
            // The delta values use throttled lists, which suits values that can change often while
            // a cursor is dragged.
            attributeActionLists.AddRange(DeltaX.CreateThrottledViewModelAttributeActionLists());
            attributeActionLists.AddRange(InverseOfDeltaX.CreateThrottledViewModelAttributeActionLists());
            attributeActionLists.AddRange(DeltaY.CreateThrottledViewModelAttributeActionLists());

            IViewModelAttributeActionList coreCursorsViewModelActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);

            coreCursorsViewModelActionList.Add(_cursors.Enabled, UpdateCursorVisibility);

            coreCursorsViewModelActionList.Add(_cursors.Mode, () =>
            {
                NotifyPropertyChanged(nameof(CursorOneLabel));
                NotifyPropertyChanged(nameof(CursorTwoLabel));
                UpdateCursorVisibility();
            });

            // A change to cursor one's source can affect cursor two's colour. When cursor two is
            // on the automatic source it follows cursor one's channel, so its fill is refreshed.
            coreCursorsViewModelActionList.Add(CursorOne.Source, CursorTwo.UpdateHandleFill);
            // The labels embed each cursor's x-value, so they must be re-read whenever that value
            // changes.
            coreCursorsViewModelActionList.Add(CursorOne.XValue, () => CursorOneLabel);
            coreCursorsViewModelActionList.Add(CursorTwo.XValue, () => CursorTwoLabel);

            attributeActionLists.Add(coreCursorsViewModelActionList);

            foreach (IViewModelAttributeActionList attributeActionList in attributeActionLists)
            {
                instrumentViewModel.AddAttributeActionList(attributeActionList);
            }
        }

        private void BuildPlaceCursorMenuWithSubMenuItems(string parentMenuText, CursorViewModel cursorViewModel, IMenuBuilder menuBuilder, CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs, IEnumerable<IChannel> channels)
        {
            //This method creates sub-items that belong to a context menu item that will be populated by available channel
            //names. Any "hidden" source enum items are not included in the context menu item as those are sources that the user
            //should not be able to select.
            using (menuBuilder.AddMenuGroup(MenuItemFactory.CreateMenuItem(parentMenuText, 0.1)))
            {
                foreach (IKeyedEnumValueInformation item in cursorViewModel.Source.SupportedKeyedValuesAndInformation)
                {
                    // The automatic entry is also skipped here, because placing a cursor needs one
                    // specific channel.
                    if (!item.Hidden && !item.ValueAsString.Equals(Constants.Cursors.AutomaticSource))
                    {
                        // Channels are matched by a key that ends with the channel name. If no
                        // channel matches, the icon stays empty instead of throwing.
                        IChannel channel = channels.FirstOrDefault(channel => item.Key.EndsWith(channel.Name.CurrentValue));
                        var icon = new System.Windows.Controls.Image { Source = channel?.IconSource };

                        var placeCursorCommand = MenuItemFactory.CreateMenuItem(new RelayCommand(executeParam =>
                        {
                            // Each lambda captures its own item because a C# foreach variable is
                            // new on every loop pass, so each menu entry places the cursor on its
                            // own channel.
                            _placeCursorDelegate(cursorViewModel, item.Key, contextMenuRoutedEventArgs);
                        }), icon, item.ValueAsString, 0.12);

                        menuBuilder.AddMenu(placeCursorCommand);
                    }
                }
            }
        }

        private void BuildPlaceCursorMenu(string menuText, CursorViewModel cursorViewModel, string onlyChannel, IMenuBuilder menuBuilder, CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs)
        {
            //This method holds an instantiation of a relay command that sets the movable cursor to the only source channel provided
            //so that when the command is executed through a context menu item, the cursor is moved to the channel name that is provided.
            var placeCursorCommand = new RelayCommand(executeParam =>
            {
                _placeCursorDelegate(cursorViewModel, onlyChannel, contextMenuRoutedEventArgs);
            });

            menuBuilder.AddMenu(MenuItemFactory.CreateMenuItem(placeCursorCommand, menuText, 0.1));
        }

        #endregion // Private Methods
    }
}
