using System;
using System.Collections.Generic;
using System.Windows;
using NationalInstruments.InstrumentFramework.Controls;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the properties and behavior of a <see cref="ListControl"/>'s view model.
    /// </summary>
    public sealed class ListControlViewModel : BaseViewModel, IDynamicDataGridObserver
    {
        // The disabled list mode control treats NaN values as being in range of the min max values
        private const double DisabledListModeControlValue = double.NaN;

        /// <summary>
        /// Holds one DoubleArrayViewModelAttribute per column, in the same order as
        /// _listModeControlColumnParameters; reset and resize rely on the two lists sharing an
        /// index.
        /// </summary>
        private readonly IInstrumentViewModel _instrumentViewModel;
        private readonly IList<IViewModelAttributeActionList> _viewModelAttributeActionLists = new List<IViewModelAttributeActionList>();
        private readonly IList<ListModeControlColumnParameters> _listModeControlColumnParameters;
        private readonly IList<DoubleArrayViewModelAttribute> _listModeControlViewModelAttributes = new List<DoubleArrayViewModelAttribute>();
        private readonly string _itemName;
        private readonly bool _showItemIndexColumn;
        /// <summary>
        /// Filled once by CreateListModeControlViewModelAttributes and read when building cells, so
        /// it has to be set before RefreshListItems runs.
        /// </summary>
        private IReadOnlyDictionary<DoubleArrayViewModelAttribute, double> _viewModelAttributeToColumnMinWidth;

        private int _itemCount;
        private bool _isCollapsed;

        /// <summary>
        /// The delegate used to get an import path from the user and upload the data form the file path to the 
        /// viewmodel attributes
        /// </summary>
        /// <param name="maximumItemCount"> The maximum item count </param>
        public delegate void CollectListDataDelegate(int maximumItemCount);

        /// <summary>
        /// Constructor for the <see cref="ListControl"/> view model.
        /// </summary>
        /// <param name="instrumentViewModel"> The view model of the instrument this list control is for. </param>
        /// <param name="maximumItemCount"> The amount of items the attribute lists can show. </param>
        /// <param name="minimumItemCount"> The minimum amount of items the attribute lists can show. </param>
        /// <param name="showItemIndexColumn"> Specifies whether an extra column showing the index of the item should be shown. </param>
        /// <param name="itemName"> The name of the item the attribute lists show. </param>
        /// <param name="itemCountLabel"> The label for the item count. </param>
        /// <param name="itemCountHelpIdentifier"> A unique identifier for a help topic. The topic can be navigated to from the "Help" instrument panel menu. </param>
        /// <param name="listModeControlViewModelParameters"> Attributes this list control should show in a row. The attributes will be shown in the supplied order, from left to right. </param>
        public ListControlViewModel(IInstrumentViewModel instrumentViewModel, int maximumItemCount, int minimumItemCount, bool showItemIndexColumn, string itemName, string itemCountLabel, string itemCountHelpIdentifier, IList<ListModeControlColumnParameters> listModeControlViewModelParameters)
        {
            // The construction steps below depend on their order: the attributes must exist before
            // they are registered and before the grid view model is built, and RefreshListItems
            // needs both the attributes and the grid view model.
            _instrumentViewModel = instrumentViewModel;
            _listModeControlColumnParameters = listModeControlViewModelParameters;
            _itemName = itemName;
            _showItemIndexColumn = showItemIndexColumn;

            MaximumItemCount = maximumItemCount;
            // A negative minimum is clamped to 0; the maximum is kept as given.
            MinimumItemCount = minimumItemCount < 0 ? 0 : minimumItemCount;
            ItemCountLabel = itemCountLabel;
            ItemCountHelpIdentifier = itemCountHelpIdentifier;

            CreateListModeControlViewModelAttributes();
            RegisterAttributeNotificationLists();
            DynamicDataGridViewModel = new DynamicDataGridViewModel(this);
            // RefreshListItems reads the first attribute, so at least one column parameter has to
            // be supplied.
            RefreshListItems();
        }

        /// <summary>
        /// Gets the command that gets invoked when the <see cref="ListControlToolbar"/>'s reset button
        /// got pressed.
        /// </summary>
        public ICommand ResetListModeControlCommand => new RelayCommand(_ => ResetListModeControlCommandHandler());

        /// <summary>
        /// Gets the command that gets invoked when the <see cref="ListControlToolbar"/>'s collapse/expand button
        /// got pressed.
        /// </summary>
        public ICommand ExpandCollapseListModeControlCommand => new RelayCommand(_ => ExpandCollapseListModeControlCommandHandler());

        /// <summary>
        /// Gets the command to be invoked with the import from file button is pressed 
        /// in the list control
        /// </summary>
        public ICommand ImportDataFromFileCommand => new RelayCommand(_ => ImportDataFromFileCommandHandler());

        /// <summary>
        /// Gets the command to be invoked with the paste from clipboard button is pressed 
        /// in the list control
        /// </summary>
        public ICommand PasteFromClipBoardCommand => new RelayCommand(_ => PasteFromClipBoardCommandHandler());

        /// <summary>
        /// Gets or sets the delegate used to get an import path from the user and upload the data
        /// form the file path to the viewmodel attributes
        /// </summary>
        public CollectListDataDelegate ImportDataFromFileDelegate { get; set; }

        /// <summary>
        /// Gets or sets the delegate used to get an import path from the user and upload the data
        /// form the file path to the viewmodel attributes
        /// </summary>
        public CollectListDataDelegate PasteFromClipBoardDelegate { get; set; }

        /// <summary>
        /// Gets the <see cref="DynamicDataGridViewModel"/> for the list mode control
        /// </summary>
        public DynamicDataGridViewModel DynamicDataGridViewModel { get; }

        /// <summary>
        /// Gets or sets the amount of items the attribute lists to show.
        /// </summary>
        public int ItemCount
        {
            get
            {
                // The getter re-syncs the backing field from the grid's row count, so the setter's
                // equality check compares against the rows actually shown.
                _itemCount = DynamicDataGridViewModel.DynamicDataGridRowItems.Count;
                return _itemCount;
            }
            set
            {
                if (_itemCount == value)
                {
                    return;
                }

                // The field must be updated before OnListModeControlItemCountChanged, because
                // resizing reads _itemCount as the target length.
                _itemCount = value;
                OnListModeControlItemCountChanged();
                NotifyPropertyChanged(nameof(ItemCount));
            }
        }

        /// <summary>
        /// Gets the minimum amount of items that can be selected by the item count combo box.
        /// </summary>
        public int MinimumItemCount { get; }

        /// <summary>
        /// Gets the maximum amount of items that can be selected by the item count combo box.
        /// </summary>
        public int MaximumItemCount { get; }

        /// <summary>
        /// Indicates whether the list mode control is collapsed.
        /// </summary>
        public bool IsListModeControlCollapsed
        {
            get => _isCollapsed;
            private set
            {
                _isCollapsed = value;
                NotifyPropertyChanged(nameof(IsListModeControlCollapsed));
            }
        }

        /// <summary>
        /// Indicates whether the list mode control is enabled i.e. its contents are displayed.
        /// </summary>
        public bool IsListModeControlEnabled => _instrumentViewModel.Instrument.Memento.DebugStatus.CurrentValue == DebugStatus.Disabled;

        /// <summary>
        /// Gets the label for the item count.
        /// </summary>
        public string ItemCountLabel { get; }

        /// <summary>
        /// Gets the identifier that is passed to Show() for UITask.Root.SystemManagement.UserManual.Show(), so that sends the user to the directly
        /// related topic in the user manual..
        /// </summary>
        public string ItemCountHelpIdentifier { get; }

        /// <summary>
        /// Unregisters the attribute notification lists that have been created for the attributes this view model is
        /// responsible for.
        /// </summary>
        public void UnregisterAttributeNotificationLists()
        {
            // Removes every list added by RegisterAttributeNotificationLists and then empties the
            // grid; call this once the view model is no longer in use.
            foreach (IViewModelAttributeActionList viewModelAttributeActionList in _viewModelAttributeActionLists)
            {
                _instrumentViewModel.RemoveAttributeActionList(viewModelAttributeActionList);
            }

            DynamicDataGridViewModel.ClearDynamicDataGrid();
        }

        /// <summary>
        /// Invoked when a cell content has been updated in the DynamicDataGrid
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        public void OnDynamicDataGridCellUpdated(int rowIndex, int columnIndex)
        {
            // Rebuilds the whole column from the grid, so the attribute receives a complete new
            // array, not a single changed element.
            double[] newColumnValues =
                DynamicDataGridViewModel.DynamicDataGridRowItems.Select(listModeControlRow =>
                    (double)listModeControlRow.DynamicDataGridCellContents[columnIndex].CurrentValue).ToArray();

            // With an index column, grid column 1 maps to attribute 0.
            if (_showItemIndexColumn)
            {
                _listModeControlViewModelAttributes[columnIndex - 1].CurrentValue = newColumnValues;
            }
            else
            {
                _listModeControlViewModelAttributes[columnIndex].CurrentValue = newColumnValues;
            }

            var attributeIndex = _showItemIndexColumn ? columnIndex - 1 : columnIndex;
            // Only the edited cell's range flag is recomputed; other cells keep the flags they
            // had.
            DynamicDataGridViewModel.DynamicDataGridRowItems[rowIndex].DynamicDataGridCellContents[columnIndex].IsCurrentValueInvalid =
                IsValueOutOfRange(
                    newColumnValues[rowIndex],
                    _listModeControlViewModelAttributes[attributeIndex].Minimum,
                    _listModeControlViewModelAttributes[attributeIndex].Maximum);
        }

        /// <summary>
        /// Refreshes the items shown in the list mode control datagrid.
        /// </summary>
        public void RefreshListItems()
        {
            // The row count comes from the first attribute's array length. The other attributes
            // are indexed by the same row, so they have to be at least that long.
            var itemCount = _listModeControlViewModelAttributes.First().CurrentValue.Length;
            var listItems = new List<DynamicDataGridCellParameters>();

            for (var currentRow = 0; currentRow < itemCount; currentRow++)
            {
                var currentColumn = 0;
                if (_showItemIndexColumn)
                {
                    // The index column is one-based and uses the fixed width 20, e.g. row 0 is
                    // shown as 1.
                    listItems.Add(new DynamicDataGridCellParameters(_itemName, currentRow + 1, 20d, currentColumn++, currentRow, DataGridCellControlType.TextBlock));
                }

                // currentColumn++ runs inside Select in the order of the attributes, giving them
                // column indices that follow the optional index column.
                listItems.AddRange(_listModeControlViewModelAttributes.Select(viewModelAttribute =>
                    new DynamicDataGridCellParameters(viewModelAttribute.Name,
                        IsListModeControlEnabled ? viewModelAttribute.CurrentValue[currentRow] : DisabledListModeControlValue,
                        _viewModelAttributeToColumnMinWidth[viewModelAttribute], currentColumn++, currentRow,
                        viewModelAttribute.Access == AttributeAccess.ReadWrite ?
                            DataGridCellControlType.ReadWriteDoubleNumericTextBoxWithAutoWidth :
                            DataGridCellControlType.ReadOnlyDoubleNumericTextBox,
                        (NumericValueFormatter)viewModelAttribute.ValueFormatter, viewModelAttribute.RawUnit,
                        IsListModeControlEnabled && IsValueOutOfRange(
                            viewModelAttribute.CurrentValue[currentRow], viewModelAttribute.Minimum, viewModelAttribute.Maximum))));
            }

            DynamicDataGridViewModel.UpdateDynamicDataGridRowItems(listItems);
            // The field is set directly instead of through the setter, so a refresh never triggers
            // another resize.
            _itemCount = itemCount;
            NotifyPropertyChanged(nameof(ItemCount));
            NotifyPropertyChanged(nameof(IsListModeControlEnabled));
        }

        private static bool IsValueOutOfRange(double value, double minimum, double maximum)
        {
            // Both bounds use tolerant comparisons, so values just outside a bound within the
            // tolerance still count as in range.
            bool minOutOfRange = EqualityUtility.LesserThanWithTolerance(value, minimum);
            bool maxOutOfRange = EqualityUtility.GreaterThanWithTolerance(value, maximum);
            return minOutOfRange || maxOutOfRange;
        }

        private void CreateListModeControlViewModelAttributes()
        {
            var viewModelAttributeToColumnMinWidth = new Dictionary<DoubleArrayViewModelAttribute, double>(_listModeControlColumnParameters.Count);
            foreach (var listModeControlColumnParameter in _listModeControlColumnParameters)
            {
                var viewModelAttribute = (DoubleArrayViewModelAttribute)listModeControlColumnParameter.DoubleArrayAttribute.CreateViewModelAttribute(_instrumentViewModel.Instrument, null);
                _listModeControlViewModelAttributes.Add(viewModelAttribute);
                viewModelAttributeToColumnMinWidth.Add(viewModelAttribute, listModeControlColumnParameter.ColumnMinWidth);
            }
            _viewModelAttributeToColumnMinWidth = viewModelAttributeToColumnMinWidth;
        }

        private void RegisterAttributeNotificationLists()
        {
            // A change of the debug status rebuilds the rows, because it switches the cells
            // between showing values and showing NaN.
            IViewModelAttributeActionList viewModelAttributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            viewModelAttributeActionList.Add(_instrumentViewModel.Instrument.Memento.DebugStatus, () =>
            {
                RefreshListItems();
            });
            _viewModelAttributeActionLists.Add(viewModelAttributeActionList);

            foreach (DoubleArrayViewModelAttribute viewModelAttribute in _listModeControlViewModelAttributes)
            {
                _viewModelAttributeActionLists.AddRange(viewModelAttribute.CreateViewModelAttributeActionLists());
            }

            foreach (IViewModelAttributeActionList actionList in _viewModelAttributeActionLists)
            {
                _instrumentViewModel.AddAttributeActionList(actionList);
            }
        }

        /// <summary>
        /// Restores every column to its DefaultValues array, and the row count follows that array's
        /// length.
        /// </summary>
        private void ResetListModeControlCommandHandler()
        {
            ResetListModeDataGrid();
            RefreshListItems();
        }

        private void OnListModeControlItemCountChanged()
        {
            ResizeListModeDataGrid();
            RefreshListItems();
        }

        private void ExpandCollapseListModeControlCommandHandler()
        {
            IsListModeControlCollapsed = !IsListModeControlCollapsed;
        }

        private void ImportDataFromFileCommandHandler()
        {
            if (ImportDataFromFileDelegate != null)
            {
                // The import runs as a hardware update action, and RefreshListItems is passed as
                // its follow-up so the grid reloads the imported values.
                _instrumentViewModel.Instrument.UpdateHardwareWithAction(new UpdateAction(
                    () =>
                        {
                            ImportDataFromFileDelegate(MaximumItemCount);
                        },
                    RefreshListItems,
                    UpdateBehavior.ClearAndUpdateThenResume));
            }
        }

        private void PasteFromClipBoardCommandHandler()
        {
            if (PasteFromClipBoardDelegate != null)
            {
                _instrumentViewModel.Instrument.UpdateHardwareWithAction(new UpdateAction(
                    () =>
                        {
                            PasteFromClipBoardDelegate(MaximumItemCount);
                        },
                    RefreshListItems,
                    UpdateBehavior.ClearAndUpdateThenResume));
            }
        }

        /// <summary>
        /// Columns are paired with their parameters by index. A column whose DefaultValues is
        /// shorter or longer than the others gives mismatched lengths.
        /// </summary>
        private void ResetListModeDataGrid()
        {
            for (int index = 0; index < _listModeControlViewModelAttributes.Count; index++)
            {
                var listModeControlViewModelAttribute = _listModeControlViewModelAttributes[index];
                double[] defaultValues = _listModeControlColumnParameters[index].DefaultValues;
                listModeControlViewModelAttribute.CurrentValue = defaultValues;
            }
        }

        private void ResizeListModeDataGrid()
        {
            for (int index = 0; index < _listModeControlViewModelAttributes.Count; index++)
            {
                var listModeControlViewModelAttribute = _listModeControlViewModelAttributes[index];
                var newItemCount = _itemCount;
                var listModeControlValues = listModeControlViewModelAttribute.CurrentValue.ToList();

                if (newItemCount > listModeControlValues.Count)
                {
                    var defaultValues = _listModeControlColumnParameters[index].DefaultValues;
                    // New rows take the first default value, or 0 coerced into the attribute's
                    // range when there is none; with range 5..10 this gives 5.
                    var newDefaultValue = defaultValues.Length != 0
                        ? defaultValues[0]
                        : MathUtility.CoerceIntoRange(
                            _listModeControlViewModelAttributes[index].Minimum,
                            _listModeControlViewModelAttributes[index].Maximum,
                            0d);

                    var valuesToAdd = Enumerable.Repeat(newDefaultValue, newItemCount - listModeControlValues.Count).ToArray();
                    listModeControlValues.AddRange(valuesToAdd);
                }
                else
                {
                    // Shrinking truncates from the end; when the count is unchanged this removes
                    // zero items.
                    listModeControlValues.RemoveRange(newItemCount, listModeControlValues.Count - newItemCount);
                }

                listModeControlViewModelAttribute.CurrentValue = listModeControlValues.ToArray();
            }
        }
    }
}
