// Stand-in for NationalInstruments.Controls.Tables.ViewModel.ICellButtonViewModel of the maker's controls assembly: a plain interface.
using System;
using System.Windows;
using NationalInstruments.Controls.Tables.Model;

namespace NationalInstruments.Controls.Tables.ViewModel
{
    /// <summary>
    /// A button shown in a table cell; cells sort by it.
    /// </summary>
    public interface ICellButtonViewModel : IComparable
    {
        /// <summary>
        /// Gets the button's text.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Gets the button's smallest width.
        /// </summary>
        double MinWidth { get; }

        /// <summary>
        /// Gets how the button is placed across its cell.
        /// </summary>
        HorizontalAlignment HorizontalAlignment { get; }

        /// <summary>
        /// Called when the button is clicked.
        /// </summary>
        /// <param name="row">The row of the cell.</param>
        /// <param name="column">The column of the cell.</param>
        void Clicked(SctRowViewModel row, IDataColumn column);
    }
}
