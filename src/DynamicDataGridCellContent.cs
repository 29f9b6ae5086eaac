using System;
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a single data cell for the <see cref="Controls.DynamicDataGridControl"/>>.
    /// </summary>
    public sealed class DynamicDataGridCellContent : BaseViewModel
    {
        private static readonly SolidColorBrush _defaultBorderBrush = Brushes.Transparent;
        /// <summary>
        /// Looked up once per type from the shared resource dictionary, so a missing key would fail
        /// when the type is first used.
        /// </summary>
        private static readonly SolidColorBrush _borderBrushForCurrentValueInvalid = (SolidColorBrush)Controls.InstrumentPanelsResources.Instance["ErrorHatBorderBrush"];

        private object _currentValue;
        private bool _isCurrentValueInvalid;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicDataGridCellContent"/> class.
        /// </summary>
        public DynamicDataGridCellContent(string name, object currentValue, double columnMinWidth, int columnIndex,
                                          int rowIndex, DataGridCellControlType controlType, NumericValueFormatter valueFormatter,
                                          string rawUnit)
        {
            Name = name;
            _currentValue = currentValue;
            ColumnMinWidth = columnMinWidth;
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
            ControlType = controlType;
            ValueFormatter = valueFormatter;
            RawUnit = rawUnit;
            IsCurrentValueInvalid = false;
        }

        /// <summary>
        /// Delegate to help listen for value changing events.
        /// </summary>
        public delegate void OnCellContentChangedDelegate(int rowIndex, int columnIndex);

        /// <summary>
        /// Gets the name of the dynamic DataGrid cell.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets or sets the current value of the dynamic DataGrid cell.
        /// </summary>
        public object CurrentValue
        {
            get => _currentValue;
            set
            {
                // Uses reference comparison on object, so boxed values that are equal still count
                // as a change.
                if (_currentValue != value)
                {
                    _currentValue = value;
                    NotifyPropertyChanged();
                    // The observer is told only after the property-changed notification, and only
                    // for real changes; setting the same reference does nothing.
                    OnCellContentChanged?.Invoke(RowIndex, ColumnIndex);
                }
            }
        }

        /// <summary>
        /// Gets the minimum width of a cell in the dynamic DataGrid column to which this instance belongs.
        /// </summary>
        public double ColumnMinWidth { get; }

        /// <summary>
        /// Gets the dynamic DataGrid column index.
        /// </summary>
        public int ColumnIndex { get; }

        /// <summary>
        /// Gets the dynamic DataGrid row index.
        /// </summary>
        public int RowIndex { get; }

        /// <summary>
        /// Gets the formatter for the <see cref="CurrentValue"/> of the dynamic DataGrid cell.
        /// </summary>
        public NumericValueFormatter ValueFormatter { get; }

        /// <summary>
        /// Gets the raw (or default) units of the <see cref="CurrentValue"/> of the dynamic DataGrid cell.
        /// </summary>
        public string RawUnit { get; }

        /// <summary>
        /// Gets the control type of the dynamic DataGrid cell.
        /// </summary>
        public DataGridCellControlType ControlType { get; }

        /// <summary>
        /// Gets the border brush for the dynamic DataGrid cell.
        /// </summary>
        public SolidColorBrush BorderBrush => IsCurrentValueInvalid ? _borderBrushForCurrentValueInvalid : _defaultBorderBrush;

        /// <summary>
        /// Gets or sets the value representing if a cell has an invalid <see cref="CurrentValue"/>.
        /// </summary>
        public bool IsCurrentValueInvalid
        {
            get => _isCurrentValueInvalid;
            set
            {
                // BorderBrush depends on this flag, so it gets its own change notification.
                if (IsCurrentValueInvalid != value)
                {
                    _isCurrentValueInvalid = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(BorderBrush));
                }
            }
        }

        /// <summary>
        /// Gets or sets the event handler of type <see cref="OnCellContentChangedDelegate"/>
        /// to handle value changing events for the dyanmic DataGrid cell.
        /// </summary>
        public OnCellContentChangedDelegate OnCellContentChanged { get; set; }
    }
}
