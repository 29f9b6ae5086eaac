/*
 * Builds WPF DataGrid columns from the first row's cell contents, making one template column per
 * cell. Each column gets a header, a minimum width and a cell template looked up by its control
 * type. The column class then binds each generated cell, by index, into the row item's cell list,
 * and binds the cell's border brush to that cell's BorderBrush. Every later row is bound with the
 * same indexes, so each row should hold its cells in the first row's order.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework
{
    internal static class DynamicDataGridColumnGenerator
    {
        /// <summary>
        /// Maps each control type to a resource key; a type missing from this map makes the indexer
        /// in the column builder throw KeyNotFoundException.
        /// </summary>
        public static readonly IDictionary<DataGridCellControlType, string> ResourceKeyForCellControlType =
            new Dictionary<DataGridCellControlType, string>
                {{DataGridCellControlType.TextBlock, "DynamicDataGridTextBlockColumnTemplate"},
                 {DataGridCellControlType.ReadWriteDoubleNumericTextBox, "DynamicDataGridReadWriteNumericTextBoxColumnTemplate"},
                 {DataGridCellControlType.ReadOnlyDoubleNumericTextBox, "DynamicDataGridReadOnlyNumericTextBoxColumnTemplate"},
                 {DataGridCellControlType.ReadWriteDoubleNumericTextBoxWithAutoWidth, "DynamicDataGridReadWriteNumericTextBoxWithAutoWidthColumnTemplate"}
                };

        public static IList<DataGridColumn> GenerateDataGridColumns(IList<DynamicDataGridRow> dynamicDataGridRowItems)
        {
            var dataGridColumns = new List<DataGridColumn>();

            // An empty row list yields an empty column list rather than an error.
            if (dynamicDataGridRowItems.Any())
            {
                var dynamicDataGridCellContents = dynamicDataGridRowItems.First().DynamicDataGridCellContents.ToList();

                foreach (var dynamicDataGridCellContent in dynamicDataGridCellContents)
                {
                    // For the third cell this gives the path DynamicDataGridCellContents[2], which
                    // each row item resolves against its own cell list.
                    var cellContentBindingPath = $"{nameof(NationalInstruments.InstrumentFramework.DynamicDataGridRow.DynamicDataGridCellContents)}[{dynamicDataGridCellContents.IndexOf(dynamicDataGridCellContent)}]";

                    dataGridColumns.Add(new DynamicDataGridTemplateColumn
                    {
                        Header = dynamicDataGridCellContent.Name,
                        CellTemplate = (DataTemplate) InstrumentPanelsResources.Instance[ResourceKeyForCellControlType[dynamicDataGridCellContent.ControlType]],
                        MinWidth = dynamicDataGridCellContent.ColumnMinWidth,
                        IsReadOnly = true,
                        CellContentBindingPath = cellContentBindingPath,
                        BorderBrushBindingPath = $"{cellContentBindingPath}.{nameof(DynamicDataGridCellContent.BorderBrush)}"
                    });
                }
            }

            return dataGridColumns;
        }
    }

    internal sealed class DynamicDataGridTemplateColumn : DataGridTemplateColumn
    {
        public string CellContentBindingPath { get; set; }
        public string BorderBrushBindingPath { get; set; }

        /// <summary>
        /// Builds the cell's element per row item: the ContentControl's content is bound to the
        /// indexed cell, and its template renders that cell.
        /// </summary>
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var bindingToCellContent = new Binding(CellContentBindingPath) {Source = dataItem};
            var contentControl = new ContentControl {ContentTemplate = CellTemplate, IsTabStop = false};
            contentControl.SetBinding(ContentControl.ContentProperty, bindingToCellContent);

            var bindingToBorderBrush = new Binding(BorderBrushBindingPath) {Source = dataItem};
            // The brush binding is set on the DataGridCell itself, so the cell's own border
            // follows the bound cell content's BorderBrush.
            cell.SetBinding(Border.BorderBrushProperty, bindingToBorderBrush);

            return contentControl;
        }
    }
}
