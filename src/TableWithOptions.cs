using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Exposes a ShowTableOptions dependency property which shows the child's Popup when set to true.
    /// <remarks>TableWithOptions derived classes are required to contain a Popup whose editable regions are contained
    /// in a Grid within the Popup's Child property.</remarks>
    /// </summary>
    public abstract class TableWithOptions : UserControl
    {
        /// <summary>
        /// The placement target is an ICommandSource, but only a ButtonBase gets wired up in the
        /// change handler.
        /// </summary>
        private static readonly DependencyProperty _tableOptionsPlacementTargetProperty
            = DependencyProperty.Register(
                "TableOptionsPlacementTarget",
                typeof(ICommandSource),
                typeof(TableWithOptions),
                new PropertyMetadata(null, OnTableOptionsPlacementTargetChanged));

        private static readonly DependencyProperty _showTableOptionsProperty
            = DependencyProperty.Register("ShowTableOptions", typeof(bool), typeof(TableWithOptions), new PropertyMetadata(false));

        protected abstract Popup GetPopup();
        public ICommandSource TableOptionsPlacementTarget
        {
            get
            {
                return (ICommandSource)GetValue(_tableOptionsPlacementTargetProperty);
            }
            set
            {
                SetValue(_tableOptionsPlacementTargetProperty, value);
            }
        }

        protected bool ShowTableOptions
        {
            get
            {
                return (bool)GetValue(_showTableOptionsProperty);
            }
            set
            {
                SetValue(_showTableOptionsProperty, value);
            }
        }

        /// <summary>
        /// Must pair with PopupOpened so the main window handler is removed once per open.
        /// </summary>
        protected void PopupClosed(object sender, EventArgs e)
        {
            // Stop listening for the escape key.
            Application.Current.MainWindow.PreviewKeyDown -= OnPreviewKeyDown;
        }

        protected virtual void PopupOpened(object sender, EventArgs e)
        {
            // Start listening for the escape key since Popup.StaysOpen == false does not close the popup reliably when the user clicks on another control.
            Application.Current.MainWindow.PreviewKeyDown += OnPreviewKeyDown;
        }

        private static void OnTableOptionsPlacementTargetChanged(DependencyObject depencencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            if (eventArgs.NewValue is ButtonBase button)
            {
                TableWithOptions table = (TableWithOptions)depencencyObject;

                // A plain button only opens the options; it does not close them.
                button.Command = new RelayCommand(o => { table.ShowTableOptions = true; });
                if (button is ToggleButton toggleButton)
                {
                    var toggleIsCheckedToPopupIsOpen = new Binding()
                    {
                        Path = new PropertyPath(nameof(ToggleButton.IsChecked)),
                        Source = toggleButton
                    };
                    var popup = table.GetPopup();
                    // For a toggle button the popup's IsOpen follows IsChecked, so GetPopup must
                    // already return the popup when the target is set.
                    popup.SetBinding(Popup.IsOpenProperty, toggleIsCheckedToPopupIsOpen);

                    var popupIsOpenToToggleIsHitTestVisible = new Binding()
                    {
                        Path = new PropertyPath(nameof(Popup.IsOpen)),
                        Source = popup,
                        Mode = BindingMode.OneWay,
                        // Disable the ToggleButton while the Popup is open so that the Popup behaves like a combo box.
                        // When the Popup is not constrained to the table the user must click the ToggleButton to close the Popup
                        // and required a second click. We make this one transaction by disabling the ToggleButton when the Popup is open.
                        Converter = new NationalInstruments.Controls.BooleanToNotBooleanConverter()
                    };
                    // While open, the toggle ignores clicks, so a click outside closes the popup
                    // in one step.
                    toggleButton.SetBinding(IsHitTestVisibleProperty, popupIsOpenToToggleIsHitTestVisible);
                }
            }
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Setting IsOpen false goes through the binding to IsChecked, so the toggle also
                // unchecks.
                GetPopup().IsOpen = false;
            }
        }
    }
}
