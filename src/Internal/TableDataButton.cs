/*
 * Adapts a boolean view model attribute to a table button cell: the cell's value reads the
 * attribute, and a click writes true to it.
 */
using System;
using System.Windows;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Tables.Model;
using NationalInstruments.Controls.Tables.ViewModel;
using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class TableDataButton : ICellButtonViewModel
    {
        private readonly BooleanViewModelAttribute _viewModelAttribute;

        public TableDataButton(IBooleanViewModelAttribute viewModelAttribute, string buttonLabel)
        {
            // The cast to the concrete type throws InvalidCastException for any other
            // IBooleanViewModelAttribute implementation.
            _viewModelAttribute = (BooleanViewModelAttribute)viewModelAttribute;
            Text = buttonLabel;
        }

        public object TableDataButtonValue
        {
            // Null signals an unavailable attribute; the setter accepts only a boxed bool or null.
            get => _viewModelAttribute.Available ? _viewModelAttribute.CurrentValue : null;
            set => _viewModelAttribute.CurrentValue = (bool?)value;
        }

        public string Text { get; }

        public double MinWidth => 0;

        public HorizontalAlignment HorizontalAlignment => HorizontalAlignment.Stretch;

        public void Clicked(SctRowViewModel row, IDataColumn column)
        {
            // Row and column are ignored; every click sets the attribute to true.
            _viewModelAttribute.CurrentValue = true;
        }

        public int CompareTo(object obj)
        {
            // Against anything that is not a TableDataButton, this cell reports -1 and so ranks
            // itself first.
            var returnValue = -1;
            if (obj is TableDataButton viewModelAttribute)
            {
                // Only button cells compare. Both casts throw if either value is null, which
                // happens when an attribute is unavailable.
                returnValue = ((bool)TableDataButtonValue).CompareTo((bool)viewModelAttribute.TableDataButtonValue);
            }
            return returnValue;
        }
    }
}
