/*
 * Keeps one double-array attribute per configured column, each holding one value per step, and
 * mirrors them into a DynamicDataGridViewModel whose rows are steps: grid column 0 shows the step
 * number and grid column k+1 shows attribute k. The constructor creates the attributes, registers
 * their action lists with the instrument view model, and then builds the grid rows. Cell edits
 * come back through OnDynamicDataGridCellUpdated, which writes the whole edited column into its
 * attribute. Step-count changes, resets, imports and pastes all rewrite the attribute arrays and
 * end in RefreshListItems. UnregisterAttributeNotificationLists removes what the constructor
 * registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;
using DebugStatus = NationalInstruments.InstrumentFramework.Converters.DebugStatus;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Class for the list mode control to be placed in a panel.
    /// </summary>
    public sealed class ListModeControlViewModel : BaseViewModel, IDynamicDataGridObserver
    {
        private const int DefaultMinimumStepCount = 1;
        /// <summary>
        /// Shown in every value cell while the instrument is not stopped; out-of-range highlighting
        /// is also turned off in that state.
        /// </summary>
        private const double DisabledListModeControlValue = double.NaN;
        private const double ListModeControlStepColumnWidth = 20;

        private readonly IInstrumentViewModel instrumentViewModel;
        /// <summary>
        /// Kept so that UnregisterAttributeNotificationLists can remove exactly the lists that
        /// RegisterAttributeNotificationLists added.
        /// </summary>
        private readonly IList<IViewModelAttributeActionList> viewModelAttributeActionLists = new List<IViewModelAttributeActionList>();
        /// <summary>
        /// Index k matches listModeControlColumnParameters[k] and grid column k+1;
        /// ResetListModeDataGrid and ResizeListModeDataGrid rely on this pairing.
        /// </summary>
        private readonly IList<DoubleArrayViewModelAttribute> listModeControlViewModelAttributes = new List<DoubleArrayViewModelAttribute>();
        private readonly IList<ListModeControlColumnParameters> listModeControlColumnParameters;
        private IReadOnlyDictionary<DoubleArrayViewModelAttribute, double> viewModelAttributeToColumnMinWidth;
        /// <summary>
        /// Cached step count; the ListModeControlStepCount getter overwrites it with the grid's row
        /// count, and RefreshListItems sets it without resizing.
        /// </summary>
        private int stepCount;
        private bool isCollapsed;

        /// <summary>
        /// Initializes a new instance of ListModeControlViewModel.
        /// </summary>
        /// <param name="instrumentViewModel">The instrument view model.</param>
        /// <param name="listModeControlStepCountMaximum">The maximum number of steps that are available.</param>
        /// <param name="listModeControlViewModelParameters">A list of list mode control view model parameters to be used.</param>
        public ListModeControlViewModel(
            IInstrumentViewModel instrumentViewModel,
            int listModeControlStepCountMaximum,
            IList<ListModeControlColumnParameters> listModeControlViewModelParameters)
        {
            this.instrumentViewModel = instrumentViewModel;
            listModeControlColumnParameters = listModeControlViewModelParameters;

            ListModeControlStepCountMaximum = listModeControlStepCountMaximum;

            // Order matters: attributes must exist before their action lists are registered, and
            // the grid view model must exist before RefreshListItems fills it. RefreshListItems
            // calls First() on the attributes, so an empty parameter list makes construction throw
            // InvalidOperationException.
            CreateListModeControlViewModelAttributes();
            RegisterAttributeNotificationLists();

            DynamicDataGridViewModel = new DynamicDataGridViewModel(this);
            RefreshListItems();
        }

        /// <summary>
        /// Executes the ResetListModeControlCommandHandler on the list mode control.
        /// </summary>
        public ICommand ResetListModeControlCommand
        {
            get
            {
                // Each read of this property returns a new RelayCommand instance.
                return new RelayCommand(param =>
                {
                    ResetListModeControlCommandHandler();
                });
            }
        }

        /// <summary>
        /// Executes the ExpandCollapseListModemode control.
        /// </summary>
        public ICommand ExpandCollapseListModeControlCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    ExpandCollapseListModeControlCommandHandler();
                });
            }
        }

        /// <summary>
        /// Executes ImportDataFromFile on the list mode control.
        /// </summary>
        public ICommand ImportDataFromFileCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    ImportDataFromFileCommandHandler();
                });
            }
        }

        /// <summary>
        /// Executes PasteFromClipBoard on the list mode control.
        /// </summary>
        public ICommand PasteFromClipBoardCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    PasteFromClipBoardCommandHandler();
                });
            }
        }

        /// <summary>
        /// A delegate that collects data from a file path.
        /// </summary>
        public CollectListDataDelegate ImportDataFromFileDelegate { get; set; }

        /// <summary>
        /// A delegate that collects data from a clip board.
        /// </summary>
        public CollectListDataDelegate PasteFromClipBoardDelegate { get; set; }

        /// <summary>
        /// Gets the dynamic List Mode control view model.
        /// </summary>
        public DynamicDataGridViewModel DynamicDataGridViewModel { get; }

        /// <summary>
        /// Gets/sets the number of steps to be displayed on the List Mode Control.
        /// </summary>
        public int ListModeControlStepCount
        {
            get
            {
                // Re-syncs the cached count from the grid on every read, so the setter compares
                // against the value last read or refreshed.
                stepCount = DynamicDataGridViewModel.DynamicDataGridRowItems.Count;
                return stepCount;
            }

            set
            {
                // Setting the current count does nothing. Otherwise each attribute array is
                // resized and the grid is rebuilt. For example, 3 to 5 appends two default values
                // per column.
                if (stepCount != value)
                {
                    stepCount = value;
                    OnListModeControlStepCountChanged();
                    NotifyPropertyChanged(nameof(ListModeControlStepCount));
                }
            }
        }

        /// <summary>
        /// Gets the minimum steps available.
        /// </summary>
        public int ListModeControlStepCountMinimum
        {
            get { return DefaultMinimumStepCount; }
        }

        /// <summary>
        /// Gets the maximum steps available.
        /// </summary>
        public int ListModeControlStepCountMaximum { get; }

        /// <summary>
        /// Gets a value indicating wether the List Mode Control is collapsed.
        /// </summary>
        public bool IsListModeControlCollapsed
        {
            get
            {
                return isCollapsed;
            }

            private set
            {
                isCollapsed = value;
                NotifyPropertyChanged(nameof(IsListModeControlCollapsed));
            }
        }

        /// <summary>
        /// Gets a value indicating wether the List Mode Control is enabled.
        /// </summary>
        public bool IsListModeControlEnabled
        {
            // Editing is enabled only while the instrument's debug status is Stopped; any other
            // status disables the control.
            get { return instrumentViewModel.Instrument.Memento.DebugStatus.CurrentValue == DebugStatus.Stopped; }
        }

        /// <summary>
        /// Removes event handlers registered on the list mode attributes when the control is unloaded.
        /// </summary>
        public void UnregisterAttributeNotificationLists()
        {
            foreach (var observer in viewModelAttributeActionLists)
            {
                instrumentViewModel.RemoveAttributeActionList(observer);
            }

            // Also clears the grid rows, so the control shows nothing until RefreshListItems runs
            // again.
            DynamicDataGridViewModel.ClearDynamicDataGrid();
        }

        /// <summary>
        /// DataGridCellValue changed notification event handler.
        /// </summary>
        /// <param name="rowIndex">The row index in the data grid.</param>
        /// <param name="columnIndex">The column index in the data grid.</param>
        public void OnDynamicDataGridCellUpdated(int rowIndex, int columnIndex)
        {
            // Grid column 0 is the step number, so attribute index is columnIndex - 1. Every row
            // of the edited column is read back and written as one array. For example, an edit at
            // row 1, column 2 with three rows writes three values to attribute 1. Only the edited
            // cell's invalid flag is recomputed.
            var viewModelAttributeCurrentValues = DynamicDataGridViewModel.DynamicDataGridRowItems.Select(listModeControlRow => (double)listModeControlRow.DynamicDataGridCellContents[columnIndex].CurrentValue).ToArray();
            listModeControlViewModelAttributes[columnIndex - 1].CurrentValue = viewModelAttributeCurrentValues;

            var viewModelAttribute = listModeControlViewModelAttributes[columnIndex - 1];
            DynamicDataGridViewModel.DynamicDataGridRowItems[rowIndex].DynamicDataGridCellContents[columnIndex].IsCurrentValueInvalid = IsValueOutOfRange(viewModelAttributeCurrentValues[rowIndex], viewModelAttribute.Minimum, viewModelAttribute.Maximum);
        }

        /// <summary>
        /// Refreshes the list of list values from the view model attributes.
        /// </summary>
        public void RefreshListItems()
        {
            // The row count comes from the first attribute alone, and the other attributes are
            // indexed by rowIndex. Each of them must therefore hold at least that many values, or
            // the indexer throws.
            var numberOfSteps = listModeControlViewModelAttributes.First().CurrentValue.Length;
            var dynamicDataGridCellParameters = new List<DynamicDataGridCellParameters>();

            for (var rowIndex = 0; rowIndex < numberOfSteps; rowIndex++)
            {
                var columnIndex = 0;
                // The step column shows a 1-based step number. The post-increment leaves
                // columnIndex at 1 for the first attribute.
                dynamicDataGridCellParameters.Add(new DynamicDataGridCellParameters(Strings.Step, rowIndex + 1, ListModeControlStepColumnWidth, columnIndex++, rowIndex, DataGridCellControlType.TextBlock));
                // Select is enumerated in order by AddRange, so columnIndex++ inside the lambda
                // gives the attributes grid columns 1 through n. The && keeps the NaN placeholder
                // from being range-checked while the control is disabled.
                dynamicDataGridCellParameters.AddRange(listModeControlViewModelAttributes.Select(viewModelAttribute =>
                    new DynamicDataGridCellParameters(
                        viewModelAttribute.Name,
                        IsListModeControlEnabled ? viewModelAttribute.CurrentValue[rowIndex] : DisabledListModeControlValue,
                        viewModelAttributeToColumnMinWidth[viewModelAttribute],
                        columnIndex++,
                        rowIndex,
                        viewModelAttribute.Access == AttributeAccess.ReadWrite ? DataGridCellControlType.ReadWriteDoubleNumericTextBox : DataGridCellControlType.ReadOnlyDoubleNumericTextBox,
                        (NumericValueFormatter)viewModelAttribute.ValueFormatter,
                        viewModelAttribute.RawUnit,
                        IsListModeControlEnabled && IsValueOutOfRange(viewModelAttribute.CurrentValue[rowIndex], viewModelAttribute.Minimum, viewModelAttribute.Maximum))));
            }

            DynamicDataGridViewModel.UpdateDynamicDataGridRowItems(dynamicDataGridCellParameters);
            // Assigned to the field directly so that refreshing never triggers the setter's
            // resize.
            stepCount = numberOfSteps;

            NotifyPropertyChanged(nameof(ListModeControlStepCount));
            // Notified on every refresh because the debug-status action list calls
            // RefreshListItems, and that is how the enabled state reaches the view.
            NotifyPropertyChanged(nameof(IsListModeControlEnabled));
        }

        /// <summary>
        /// A value is flagged when it is below the minimum or above the maximum, using
        /// EqualityUtility's tolerance comparisons instead of plain &lt; and &gt;.
        /// </summary>
        private static bool IsValueOutOfRange(double value, double minimum, double maximum)
        {
            var isLesserMinimum = EqualityUtility.LesserThanWithTolerance(value, minimum);
            var isGreaterMaximum = EqualityUtility.GreaterThanWithTolerance(value, maximum);
            return isLesserMinimum || isGreaterMaximum;
        }

        private void CreateListModeControlViewModelAttributes()
        {
            var tempViewModelAttributeToColumnMinWidth = new Dictionary<DoubleArrayViewModelAttribute, double>(listModeControlColumnParameters.Count);

            foreach (var listModeColParameter in listModeControlColumnParameters)
            {
                // The cast requires each parameter's attribute to create a
                // DoubleArrayViewModelAttribute; any other type throws InvalidCastException.
                var attribute = (DoubleArrayViewModelAttribute)listModeColParameter.DoubleArrayAttribute.CreateViewModelAttribute(instrumentViewModel.Instrument, null);
                listModeControlViewModelAttributes.Add(attribute);
                // Dictionary.Add throws ArgumentException if the same attribute instance would be
                // added twice.
                tempViewModelAttributeToColumnMinWidth.Add(attribute, listModeColParameter.ColumnMinWidth);
            }

            viewModelAttributeToColumnMinWidth = tempViewModelAttributeToColumnMinWidth;
        }

        private void RegisterAttributeNotificationLists()
        {
            var attributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            // A DebugStatus change rebuilds the grid, which swaps the values and the NaN
            // placeholder as the instrument stops or runs.
            attributeActionList.Add(instrumentViewModel.Instrument.Memento.DebugStatus, RefreshListItems);
            viewModelAttributeActionLists.Add(attributeActionList);

            foreach (var viewModelAttributeActionList in listModeControlViewModelAttributes)
            {
                viewModelAttributeActionLists.AddRange(viewModelAttributeActionList.CreateViewModelAttributeActionLists());
            }

            foreach (var observer in viewModelAttributeActionLists)
            {
                // Every collected list is registered here and stays registered until
                // UnregisterAttributeNotificationLists removes it.
                instrumentViewModel.AddAttributeActionList(observer);
            }
        }

        private void ResetListModeControlCommandHandler()
        {
            // After a reset the row count follows the length of the first column's default array,
            // not the previous step count.
            ResetListModeDataGrid();
            RefreshListItems();
        }

        private void OnListModeControlStepCountChanged()
        {
            ResizeListModeDataGrid();
            RefreshListItems();
        }

        private void ExpandCollapseListModeControlCommandHandler()
        {
            // Only flips the flag; the view reacts through the property-change notification.
            IsListModeControlCollapsed = !IsListModeControlCollapsed;
        }

        private void ImportDataFromFileCommandHandler()
        {
            if (ImportDataFromFileDelegate != null)
            {
                // The delegate receives the maximum step count and runs inside the instrument's
                // hardware update. RefreshListItems is passed to UpdateAction as its second
                // action, so the grid is rebuilt from the attribute arrays.
                instrumentViewModel.Instrument.UpdateHardwareWithAction(new UpdateAction(() => { ImportDataFromFileDelegate(ListModeControlStepCountMaximum); }, RefreshListItems, UpdateBehavior.ClearAndUpdateThenResume));
            }
        }

        private void PasteFromClipBoardCommandHandler()
        {
            if (PasteFromClipBoardDelegate != null)
            {
                // Runs the same flow as import, but with the clipboard delegate.
                instrumentViewModel.Instrument.UpdateHardwareWithAction(new UpdateAction(() => { PasteFromClipBoardDelegate(ListModeControlStepCountMaximum); }, RefreshListItems, UpdateBehavior.ClearAndUpdateThenResume));
            }
        }

        private void ResetListModeDataGrid()
        {
            for (var columnIndex = 0; columnIndex < listModeControlViewModelAttributes.Count; columnIndex++)
            {
                var defaultValues = listModeControlColumnParameters[columnIndex].DefaultValues;
                var viewModelAttribute = listModeControlViewModelAttributes[columnIndex];
                // Each column gets its own default array from the parameter at the same index, so
                // the arrays can differ in length.
                viewModelAttribute.CurrentValue = defaultValues;
            }
        }

        private void ResizeListModeDataGrid()
        {
            for (var columnIndex = 0; columnIndex < listModeControlViewModelAttributes.Count; columnIndex++)
            {
                var viewModelAttribute = listModeControlViewModelAttributes[columnIndex];

                // Prepare new list
                var newStepCount = stepCount;
                var actualList = viewModelAttribute.CurrentValue.ToList();

                // Pads with the column's first default value or truncates from the end. For
                // example, [1,2,3] with stepCount 5 becomes [1,2,3,d,d], and with stepCount 2
                // becomes [1,2]. Equal lengths remove nothing. Growing needs a non-empty
                // DefaultValues, and a negative stepCount makes RemoveRange throw.
                if (newStepCount > actualList.Count)
                {
                    // Add to end of the wanted list
                    var multiplier = newStepCount - actualList.Count;
                    var additionalData = Enumerable.Repeat(listModeControlColumnParameters[columnIndex].DefaultValues[0], multiplier).ToArray();
                    actualList.AddRange(additionalData);
                }
                else
                {
                    // Remove from end of the list
                    actualList.RemoveRange(newStepCount, actualList.Count - newStepCount);
                }

                // Writes the resized array back to the attribute; the caller then runs
                // RefreshListItems to rebuild the rows.
                viewModelAttribute.CurrentValue = actualList.ToArray();
            }
        }

        /// <summary>
        /// Specifies receiving and setting a list of numerical data.
        /// </summary>
        /// <param name="maximumStepCount">The maximum step count associated with the list.</param>
        public delegate void CollectListDataDelegate(int maximumStepCount);
    }
}
