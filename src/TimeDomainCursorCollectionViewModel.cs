using System.Collections.Generic;
using System.Linq.Expressions;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a collection of <see cref="TimeDomainCursorViewModel"/> cursors.
    /// </summary>
    public sealed class TimeDomainCursorCollectionViewModel : BaseViewModel
    {
        private readonly ITimeDomainCursorCollection cursors;
        /// <summary>
        /// Stays false until the view first reports its size.
        /// </summary>
        private bool showCompactDisplay = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeDomainCursorCollectionViewModel"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">The model that defines when to update the attributes in the view model cursor collection.</param>
        /// <param name="cursors">Live data defined by <see cref="ITimeDomainCursorCollection"/>.</param>
        public TimeDomainCursorCollectionViewModel(IInstrumentViewModel instrumentViewModel, ITimeDomainCursorCollection cursors)
        {
            this.cursors = cursors;
            Enabled = this.cursors.Enabled.CreateReadOnlyBooleanViewModelAttribute(instrumentViewModel.Instrument);
            EnabledEnum = this.cursors.Enabled.CreateEnumViewModelAttribute(instrumentViewModel.Instrument);
            CursorType = this.cursors.CursorType.CreateEnumViewModelAttribute(instrumentViewModel.Instrument);
            DeltaX = this.cursors.DeltaX.CreateReadOnlyDoubleViewModelAttribute(instrumentViewModel.Instrument);
            InverseOfDeltaX = this.cursors.InverseOfDeltaX.CreateReadOnlyDoubleViewModelAttribute(instrumentViewModel.Instrument);
            DeltaY = this.cursors.DeltaY.CreateReadOnlyDoubleViewModelAttribute(instrumentViewModel.Instrument);

            // Registered before the cursor view models exist, so the ShowTimeValues and
            // ShowYValueInputs notifications come ahead of the cursors' own action lists.
            RegisterAttributeNotificationListBeforeCursors(instrumentViewModel);

            CursorOne = new TimeDomainCursorViewModel(instrumentViewModel, this.cursors.CursorOne, true);
            CursorTwo = new TimeDomainCursorViewModel(instrumentViewModel, this.cursors.CursorTwo, false);

            // Comes after the cursor view models are built, because these lists use
            // CursorOne.Source and the Time attributes of both cursors.
            RegisterAttributeNotificationLists(instrumentViewModel);

            // Sets the starting handle state, since the action lists only react to later changes.
            UpdateCursorVisibility();
        }

        /// <summary>
        /// Gets the first cursor within this <see cref="TimeDomainCursorCollectionViewModel"/>.
        /// </summary>
        public TimeDomainCursorViewModel CursorOne { get; }

        /// <summary>
        /// Gets the second cursor within this <see cref="TimeDomainCursorCollectionViewModel"/>.
        /// </summary>
        public TimeDomainCursorViewModel CursorTwo { get; }

        /// <summary>
        /// Gets an instance of <see cref="IBooleanViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursorCollection.Enabled"/>.
        /// </summary>
        public IBooleanViewModelAttribute Enabled { get; }

        /// <summary>
        /// Gets an instance of <see cref="IEnumViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursorCollection.Enabled"/>.
        /// </summary>
        /// <remarks>For numeric editor labels.</remarks>
        public IEnumViewModelAttribute EnabledEnum { get; }

        /// <summary>
        /// Gets an instance of <see cref="IEnumViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursorCollection.CursorType"/>.
        /// </summary>
        public IEnumViewModelAttribute CursorType { get; }

        /// <summary>
        /// Gets an instance of <see cref="IDoubleViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursorCollection.DeltaX"/>.
        /// </summary>
        public IDoubleViewModelAttribute DeltaX { get; }

        /// <summary>
        /// Gets an instance of <see cref="IDoubleViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursorCollection.DeltaY"/>.
        /// </summary>
        public IDoubleViewModelAttribute DeltaY { get; }

        /// <summary>
        /// Gets an instance of <see cref="IDoubleViewModelAttribute"/> which provides view model support for <see cref="ITimeDomainCursorCollection.InverseOfDeltaX"/>.
        /// </summary>
        public IDoubleViewModelAttribute InverseOfDeltaX { get; }

        /// <summary>
        /// Gets the <see cref="string"/> related to the label for the cursor display of <see cref="CursorOne"/>.
        /// </summary>
        public string CursorOneLabel =>
            ShowTimeValues
            ? Resources.Strings.CursorOne + " (" + CursorOne.Time.FormattedValueWithUnits + ")"
            : Resources.Strings.CursorOne;

        /// <summary>
        /// Gets the <see cref="string"/> related to the label for the cursor display of <see cref="CursorTwo"/>.
        /// </summary>
        public string CursorTwoLabel =>
            ShowTimeValues
            ? Resources.Strings.CursorTwo + " (" + CursorTwo.Time.FormattedValueWithUnits + ")"
            : Resources.Strings.CursorTwo;

        /// <summary>
        /// Gets a bool indicating whether to display the time for each cursor.
        /// </summary>
        public bool ShowTimeValues =>
            cursors.Enabled.CurrentValue && cursors.CursorType.CurrentValue != NationalInstruments.InstrumentFramework.CursorType.MovesOnYAxis;

        /// <summary>
        /// Gets a bool indicating whether to display the Y value for each cursor.
        /// </summary>
        public bool ShowYValueInputs =>
            cursors.Enabled.CurrentValue
            && (cursors.CursorType.CurrentValue == NationalInstruments.InstrumentFramework.CursorType.MovesOnYAxis
            || cursors.CursorType.CurrentValue == NationalInstruments.InstrumentFramework.CursorType.MovesOnXAndYAxes);

        /// <summary>
        /// Gets a bool indicating whether to display X axis position values for each cursor.
        /// </summary>
        public bool CursorsMoveOnTimeAxis
        {
            get
            {
                switch (cursors.CursorType.CurrentValue)
                {
                    case NationalInstruments.InstrumentFramework.CursorType.MovesOnXAxis:
                    case NationalInstruments.InstrumentFramework.CursorType.MovesOnXAxisAndTracksPlot:
                    case NationalInstruments.InstrumentFramework.CursorType.MovesOnXAndYAxes:
                        return true;
                    // Y-axis-only cursors have no position on the time axis.
                    case NationalInstruments.InstrumentFramework.CursorType.MovesOnYAxis:
                        return false;
                    default:
                        // Any type outside the four cases hides the time-axis values.
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets a bool indicating whether to display Y axis position values for each cursor.
        /// </summary>
        public bool CursorsMoveOnYAxis
        {
            get
            {
                switch (cursors.CursorType.CurrentValue)
                {
                    case NationalInstruments.InstrumentFramework.CursorType.MovesOnXAxis:
                    case NationalInstruments.InstrumentFramework.CursorType.MovesOnXAxisAndTracksPlot:
                        return false;
                    case NationalInstruments.InstrumentFramework.CursorType.MovesOnYAxis:
                    case NationalInstruments.InstrumentFramework.CursorType.MovesOnXAndYAxes:
                        return true;
                    default:
                        // Any type outside the four cases hides the y-axis values.
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a bool indicating whether to display the cursors in compact mode.
        /// </summary>
        public bool ShowCompactDisplay
        {
            get
            {
                return showCompactDisplay;
            }

            set
            {
                showCompactDisplay = value;
                // Raised on every set, even with the same value, because each width change in the
                // view sets this.
                NotifyPropertyChanged(nameof(ShowCompactDisplay));
            }
        }

        private void UpdateCursorVisibility()
        {
            CursorOne.UpdateHandleVisibility(cursors.CursorType.CurrentValue);
            CursorTwo.UpdateHandleVisibility(cursors.CursorType.CurrentValue);
        }

        private void RegisterAttributeNotificationListBeforeCursors(IInstrumentViewModel instrumentViewModel)
        {
            var actionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            actionList.Add(cursors.CursorType, () =>
            {
                NotifyPropertyChanged(nameof(ShowTimeValues));
                NotifyPropertyChanged(nameof(ShowYValueInputs));
            });
            actionList.Add(cursors.Enabled, () =>
            {
                NotifyPropertyChanged(nameof(ShowTimeValues));
                NotifyPropertyChanged(nameof(ShowYValueInputs));
            });
            instrumentViewModel.AddAttributeActionList(actionList);
        }

        private void RegisterAttributeNotificationLists(IInstrumentViewModel instrumentViewModel)
        {
            var actionLists = new List<IViewModelAttributeActionList>();
            actionLists.AddRange(Enabled.CreateViewModelAttributeActionLists());
            actionLists.AddRange(EnabledEnum.CreateViewModelAttributeActionLists());
            actionLists.AddRange(CursorType.CreateViewModelAttributeActionLists());
            // Measurement values are throttled, unlike the settings above, so they can change
            // often without flooding the display.
            actionLists.AddRange(DeltaX.CreateThrottledViewModelAttributeActionLists());
            actionLists.AddRange(InverseOfDeltaX.CreateThrottledViewModelAttributeActionLists());
            actionLists.AddRange(DeltaY.CreateThrottledViewModelAttributeActionLists());

            var actionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            // Switching cursors on or off can change which handles are available, so their state
            // is refreshed.
            actionList.Add(cursors.Enabled, () => UpdateCursorVisibility());
            actionList.Add(cursors.CursorType, () =>
            {
                // These labels only need to change for the non compact mode, but it wouldn't help to check the value of how the model is
                // being displayed because compactMode may not have been set yet, and showCompactDisplay's value could be null. The
                // NotifyPropertyChanged(CursorLabel) will also not hurt in the compactMode.
                NotifyPropertyChanged(nameof(CursorOneLabel));
                NotifyPropertyChanged(nameof(CursorTwoLabel));
                UpdateCursorVisibility();
            });
            // Changing cursor one's source repaints cursor two's handles, since cursor two's
            // colour can depend on cursor one's source.
            actionList.Add(CursorOne.Source, () => CursorTwo.UpdateHandleFill());
            // Moving a cursor changes the time in its label.
            actionList.Add(CursorOne.Time, () => CursorOneLabel);
            actionList.Add(CursorTwo.Time, () => CursorTwoLabel);
            actionLists.Add(actionList);

            foreach (IViewModelAttributeActionList viewModelAttributeActionList in actionLists)
            {
                instrumentViewModel.AddAttributeActionList(viewModelAttributeActionList);
            }
        }
    }
}
