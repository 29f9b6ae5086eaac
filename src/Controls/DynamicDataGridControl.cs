using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// A data grid whose rows and columns come from the DynamicDataGridViewModel of the view model it is placed on.
    /// </summary>
    public class DynamicDataGridControl : DataGrid
    {
        /// <summary>
        /// Identifies the <see cref="DynamicColumns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DynamicColumnsProperty = DependencyProperty.Register(
            nameof(DynamicColumns), typeof(IList<DataGridColumn>), typeof(DynamicDataGridControl),
            new PropertyMetadata(null, OnDynamicColumnsChanged));

        /// <summary>
        /// Constructs the grid, bound to the DynamicDataGridViewModel property of its data context.
        /// </summary>
        public DynamicDataGridControl()
        {
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            CanUserDeleteRows = false;
            // The hosting views size the grid in whole rows of this height.
            RowHeight = (double)InstrumentPanelsResources.Instance["DynamicDataGridRowHeight"];
            SetBinding(ItemsSourceProperty, new Binding("DynamicDataGridViewModel.DynamicDataGridRowItems"));
            SetBinding(DynamicColumnsProperty, new Binding("DynamicDataGridViewModel.DynamicDataGridColumns"));
        }

        /// <summary>
        /// Gets or sets the columns the grid shows, in place of the ones it had.
        /// </summary>
        public IList<DataGridColumn> DynamicColumns
        {
            get => (IList<DataGridColumn>)GetValue(DynamicColumnsProperty);
            set => SetValue(DynamicColumnsProperty, value);
        }

        private static void OnDynamicColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (DynamicDataGridControl)d;
            grid.Columns.Clear();
            if (e.NewValue is IList<DataGridColumn> columns)
            {
                foreach (var column in columns)
                {
                    grid.Columns.Add(column);
                }
            }
        }
    }
}
