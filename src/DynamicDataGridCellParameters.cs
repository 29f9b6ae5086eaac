using System.Windows;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the parameters required to create a <see cref="DynamicDataGridCellContent"/>.
    /// </summary>
    public sealed class DynamicDataGridCellParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicDataGridCellParameters"/> class.
        /// </summary>
        public DynamicDataGridCellParameters(string name, object currentValue, double columnMinWidth, int columnIndex,
                                             int rowIndex, DataGridCellControlType controlType, NumericValueFormatter valueFormatter = null,
                                             string rawUnits = null, bool isCurrentValueInvalid = false)
        {
            Name = name;
            CurrentValue = currentValue;
            ColumnMinWidth = columnMinWidth;
            ColumnIndex = columnIndex;
            ControlType = controlType;
            RowIndex = rowIndex;
            ValueFormatter = valueFormatter;
            // RawUnit stays null when no units are given.
            RawUnit = rawUnits;
            IsCurrentValueInvalid = isCurrentValueInvalid;
        }

        /// <summary>
        /// Gets the name identifier of a <see cref="DynamicDataGridCellContent"/>.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets current value of the a <see cref="DynamicDataGridCellContent"/>.
        /// </summary>
        public object CurrentValue { get; }

        /// <summary>
        /// Gets the minimum width of a <see cref="DynamicDataGridCellContent"/>'s column.
        /// </summary>
        public double ColumnMinWidth { get; }

        /// <summary>
        /// Gets the control type of a <see cref="DynamicDataGridCellContent"/>.
        /// </summary>
        public DataGridCellControlType ControlType { get; }

        /// <summary>
        /// Gets the column index of a <see cref="DynamicDataGridCellContent"/>.
        /// </summary>
        public int ColumnIndex { get; }

        /// <summary>
        /// Gets the row index of a <see cref="DynamicDataGridCellContent"/>.
        /// </summary>
        public int RowIndex { get; }

        /// <summary>
        /// Gets the value formatter of the current value  of a <see cref="DynamicDataGridCellContent"/>.
        /// </summary>
        public NumericValueFormatter ValueFormatter { get; }

        /// <summary>
        /// Gets the raw (default) units of the current value of a <see cref="DynamicDataGridCellContent"/>.
        /// </summary>
        public string RawUnit { get; }

        /// <summary>
        /// Gets value representing if current value of a <see cref="DynamicDataGridCellContent"/> is valid.
        /// </summary>
        public bool IsCurrentValueInvalid { get; }
    }
}
