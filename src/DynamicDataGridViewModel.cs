/*
 * Turns a flat list of cell parameters into ordered grid rows and tells the view when columns must
 * be rebuilt. UpdateDynamicDataGridRowItems compares the incoming row-0 layout with the current
 * first row, clears the old cells, builds new ones and replaces the row list. Each new cell's
 * change callback points back to this view model, which forwards the row and column indices to the
 * observer. Clearing detaches those callbacks, so cells from an earlier update stop reporting
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the ViewModel for <see cref="Controls.DynamicDataGridControl"/>
    /// </summary>
    public class DynamicDataGridViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives a call for every cell value change that reaches OnCellContentChanged.
        /// </summary>
        private readonly IDynamicDataGridObserver _dynamicDataGridObserver;
        private IList<DynamicDataGridRow> _dynamicDataGridRowItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicDataGridViewModel"/> class.
        /// </summary>
        public DynamicDataGridViewModel(IDynamicDataGridObserver dynamicDataGridObserver)
        {
            _dynamicDataGridObserver = dynamicDataGridObserver;
            _dynamicDataGridRowItems = new List<DynamicDataGridRow>();
        }

        /// <summary>
        /// Represents a list of <see cref="DynamicDataGridRow"/> instances in a DynamicDataGrid, responsible
        /// for providing a list of content to render in the DynamicDataGrid.
        /// </summary>
        public IList<DynamicDataGridRow> DynamicDataGridRowItems
        {
            // Starts as an empty list, so the first update always finds no first row and requests
            // columns.
            get => _dynamicDataGridRowItems;
            private set
            {
                _dynamicDataGridRowItems = value;
                // Raised on every assignment, unlike the column notification, which depends on a
                // layout change.
                NotifyPropertyChanged(nameof(DynamicDataGridRowItems));
            }
        }

        /// <summary>
        /// Represents a list of <see cref="DataGridColumn"/> instances in a DynamicDataGrid. These columns
        /// are dynamically created according to the input provided through <see cref="DynamicDataGridRowItems"/>.
        /// </summary>
        public IList<DataGridColumn> DynamicDataGridColumns => DynamicDataGridColumnGenerator.GenerateDataGridColumns(DynamicDataGridRowItems);

        /// <summary>
        /// Invokes an observer method when a single dynamic DataGrid cell's content has been updated.
        /// </summary>
        public void OnCellContentChanged(int rowIndex, int columnIndex)
        {
            // Cells created by this view model call this through their OnCellContentChanged
            // delegate.
            _dynamicDataGridObserver.OnDynamicDataGridCellUpdated(rowIndex, columnIndex);
        }

        /// <summary>
        /// Updates DynamicDataGrid to include dynamically generated rows of content.
        /// </summary>
        public void UpdateDynamicDataGridRowItems(IList<DynamicDataGridCellParameters> cellParametersForDynamicDataGrid)
        {
            // Must run before clearing, because it compares against the current first row; after
            // ClearDynamicDataGrid there would be no row left to compare.
            bool shouldGenerateNewDataGridColumns = IsDynamicDataGridColumnGenerationRequired(cellParametersForDynamicDataGrid);
            ClearDynamicDataGrid();
            DynamicDataGridRowItems = CreateDynamicDataGridRowItems(cellParametersForDynamicDataGrid);

            if (shouldGenerateNewDataGridColumns)
            {
                // The columns getter regenerates columns on every read, so notifying only when the
                // layout differs avoids rebuilding them for value-only updates.
                NotifyPropertyChanged(nameof(DynamicDataGridColumns));
            }
        }

        /// <summary>
        /// Clears all content of the DynamicDataGrid.
        /// </summary>
        public void ClearDynamicDataGrid()
        {
            foreach (var dataGridRow in DynamicDataGridRowItems)
            {
                foreach (var cellContent in dataGridRow.DynamicDataGridCellContents)
                {
                    // Detaching the callback keeps cells from the old grid from notifying the
                    // observer after they are replaced.
                    cellContent.OnCellContentChanged = null;
                }
            }
            DynamicDataGridRowItems.Clear();
        }

        private DynamicDataGridCellContent CreateDynamicDataGridCellContent(DynamicDataGridCellParameters cellParameters)
        {
            // The callback and the invalid flag are set in the initializer, after the constructor
            // has already reset the flag to false.
            return new DynamicDataGridCellContent(cellParameters.Name,
                                                  cellParameters.CurrentValue,
                                                  cellParameters.ColumnMinWidth,
                                                  cellParameters.ColumnIndex,
                                                  cellParameters.RowIndex,
                                                  cellParameters.ControlType,
                                                  cellParameters.ValueFormatter,
                                                  cellParameters.RawUnit)
            {
                IsCurrentValueInvalid = cellParameters.IsCurrentValueInvalid,
                OnCellContentChanged = OnCellContentChanged
            };
        }

        private bool IsDynamicDataGridColumnGenerationRequired(IList<DynamicDataGridCellParameters> cellParametersForDynamicDataGrid)
        {
            var firstRowParameters = cellParametersForDynamicDataGrid.Where(cellParameters => cellParameters.RowIndex == 0);
            var firstRow = DynamicDataGridRowItems.FirstOrDefault();

            // With no existing rows, Count is null and never equals an int, so this returns true;
            // for example, 3 row-0 parameters against an empty grid gives 3 != null.
            if (firstRowParameters.Count() != firstRow?.DynamicDataGridCellContents.Count)
            {
                return true;
            }

            int columnIndex = 0;
            foreach (var parameter in firstRowParameters)
            {
                var content = firstRow?.DynamicDataGridCellContents[columnIndex];
                // Compares in input order, so the same columns given in a different order still
                // count as a change.
                if (parameter.Name == content?.Name &&
                    parameter.ControlType == content?.ControlType)
                {
                    columnIndex++;
                    continue;
                }
                return true;
            }

            return false;
        }

        private IList<DynamicDataGridRow> CreateDynamicDataGridRowItems(IList<DynamicDataGridCellParameters> cellParametersForDataGrid)
        {
            Dictionary<int, DynamicDataGridRow> dynamicDataGridRowItems = new Dictionary<int, DynamicDataGridRow>();
            foreach (var cellParameters in cellParametersForDataGrid)
            {
                // Cells are grouped per RowIndex and keep their input order within a row; they are
                // not sorted by ColumnIndex.
                if (dynamicDataGridRowItems.TryGetValue(cellParameters.RowIndex, out DynamicDataGridRow dynamicDataGridRow))
                {
                    dynamicDataGridRow.DynamicDataGridCellContents.Add(CreateDynamicDataGridCellContent(cellParameters));
                    continue;
                }
                dynamicDataGridRowItems.Add(cellParameters.RowIndex,
                                            new DynamicDataGridRow(new List<DynamicDataGridCellContent>()
                                            {
                                                    CreateDynamicDataGridCellContent(cellParameters),
                                            }, cellParameters.RowIndex));
            }

            // Rows come out sorted by index, and gaps are not filled; for example, row indices 2,
            // 0, 2 give a row 0 with one cell, then a row 2 with two cells.
            return dynamicDataGridRowItems.OrderBy(dataGridRow => dataGridRow.Key).Select(dataGridRow => dataGridRow.Value).ToList();
        }
    }
}
